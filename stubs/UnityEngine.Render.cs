// Stands in for the Unity engine's rendering and audio (UnityEngine: Renderer, Material, Texture, Sprite, Canvas,
// ParticleSystem, Camera, RenderSettings fog, AudioSource, AudioClip). Nothing is drawn or heard: each keeps the state
// that is read back, and AudioSource.Play writes one line "[sound] <clip name>" to standard error.
using System;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Sprite : Object { }

    public class Material : Object
    {
        public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
        /// <summary>Nothing is drawn, and no texture is read back.</summary>
        public void SetTexture(string property, Texture texture) { }
    }

    public class Renderer : Component
    {
        Material own;
        public int sortingOrder;
        /// <summary>This renderer's own material, made on first use.</summary>
        public Material material { get => own ??= new Material(); set => own = value; }
    }

    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    /// <summary>No particles are simulated or drawn, and nothing reads whether they play.</summary>
    public class ParticleSystem : Component
    {
        public void Play(bool withChildren = true) { }
        public void Stop(bool withChildren = true) { }
        public void Clear(bool withChildren = true) { }
    }

    public class Camera : Behaviour
    {
        /// <summary>Unity's default sky-blue clear colour.</summary>
        public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0);
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1);
    }

    /// <summary>A placeholder clip: one second long.</summary>
    public class AudioClip : Object
    {
        public float length => 1f;
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float endTime;
        public AudioClip clip;
        public float volume = 1, pitch = 1, spatialBlend;
        public bool loop;

        /// <summary>Playing until Stop, or until the clip's length (at this pitch) has passed unless it loops.</summary>
        public bool isPlaying => playing && (loop || Time.time < endTime);

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            endTime = Time.time + clip.length / Mathf.Abs(pitch);
            Console.Error.WriteLine("[sound] " + clip.name);
        }

        public void Stop() => playing = false;
    }
}
