// Stands in for the Unity engine's physics (UnityEngine: Physics, Ray, RaycastHit, LayerMask, Rigidbody, Collider,
// Collision). There is no physics engine: bodies keep their settings only, a raycast hits nothing, and contacts come
// from the host (GameObject.SendMessage("OnCollisionEnter", new Collision(other))).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        Vector3 dir;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
        public Vector3 direction { get => dir; set => dir = value.normalized; }
        public Vector3 GetPoint(float distance) => origin + dir * distance;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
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

        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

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

    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    /// <summary>Settings and sleep state only; nothing moves it.</summary>
    public class Rigidbody : Component
    {
        public float mass = 1, drag = 0, angularDrag = 0.05f;
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;
        public CollisionDetectionMode collisionDetectionMode = CollisionDetectionMode.Discrete;
        public RigidbodyConstraints constraints = RigidbodyConstraints.None;
        bool sleeping;

        public void Sleep() { sleeping = true; velocity = angularVelocity = Vector3.zero; }
        public void WakeUp() => sleeping = false;
        public bool IsSleeping() => sleeping;
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;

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

    public class MeshCollider : Collider { }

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
