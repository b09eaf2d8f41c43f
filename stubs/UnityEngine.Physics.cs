// Stands in for the Unity engine's physics (UnityEngine: Physics, Ray, RaycastHit, LayerMask, Rigidbody, Collider,
// Collision). There is no physics engine: bodies keep their settings only, a raycast hits nothing, and contacts come
// from the host (GameObject.SendMessage("OnCollisionEnter", new Collision(other))).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Nothing is cast: no member of the ray is read.</summary>
    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) { }
    }

    /// <summary>Nothing is ever hit, so a hit holds nothing.</summary>
    public struct RaycastHit
    {
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        /// <summary>No colliders exist to hit: always false, hit left empty.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            return false;
        }
    }

    public struct LayerMask
    {
        // The project's layers: Unity's built-in Default and UI, and the game's Road.
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "UI", 5 }, { "Road", 8 } };

        public static int NameToLayer(string name) => name != null && layers.TryGetValue(name, out int l) ? l : -1;

        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (string n in names)
            {
                int l = NameToLayer(n);
                if (l >= 0) mask |= 1 << l;
            }
            return mask;
        }
    }

    public enum CollisionDetectionMode { Discrete = 0, ContinuousDynamic = 2 }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezeRotationY = 32 }

    /// <summary>Settings only; nothing moves it, so there is nothing to put to sleep or wake.</summary>
    public class Rigidbody : Component
    {
        public float mass = 1, drag = 0, angularDrag = 0.05f;
        public CollisionDetectionMode collisionDetectionMode = CollisionDetectionMode.Discrete;
        public RigidbodyConstraints constraints = RigidbodyConstraints.None;

        public void Sleep() { }
        public void WakeUp() { }
    }

    public class Collider : Component
    {
        public bool isTrigger;

        /// <summary>Half the world size of the box around the collider's centre: a unit box scaled by the transform.</summary>
        protected virtual Vector3 Extents => transform.lossyScale / 2;
        protected virtual Vector3 Center => transform.position;

        /// <summary>The point of the (axis-aligned) box nearest to position; position itself when inside.</summary>
        public Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 c = Center, e = Extents;
            e = new Vector3(Mathf.Abs(e.x), Mathf.Abs(e.y), Mathf.Abs(e.z));
            return new Vector3(Mathf.Clamp(position.x, c.x - e.x, c.x + e.x), Mathf.Clamp(position.y, c.y - e.y, c.y + e.y),
                Mathf.Clamp(position.z, c.z - e.z, c.z + e.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        protected override Vector3 Extents => Vector3.Scale(transform.lossyScale, size) / 2;
        protected override Vector3 Center => transform.position + Vector3.Scale(transform.lossyScale, center);
    }

    /// <summary>A contact the host reports: the other object, its transform and its collider (null if it has none).</summary>
    public class Collision
    {
        public Collision(GameObject other)
        {
            gameObject = other;
            transform = other.transform;
            collider = other.GetComponent<Collider>();
        }

        public GameObject gameObject { get; }
        public Transform transform { get; }
        public Collider collider { get; }
    }
}
