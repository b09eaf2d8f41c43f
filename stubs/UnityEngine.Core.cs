// Stands in for the Unity engine's core (UnityEngine: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform, coroutines and the player loop). Objects live in one scene list; messages (Awake, Start,
// Update, ...) are found by name through reflection, as Unity does; EngineLoop.RunFrame is the host's frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's core scene model. Scene GameObjects sit in EngineLoop's object list and
    /// their MonoBehaviours in its behaviour list. RunFrame drives them, finding Awake, Start,
    /// Update and the other messages by name through reflection and caching each lookup per type,
    /// name and argument count. Instantiate copies a hierarchy member-wise and points references
    /// inside it at the copies. Destroy queues an object that Kill removes at the end of a later
    /// frame, sending OnDisable and OnDestroy to what was awake. Coroutines are stacks of nested
    /// enumerators that RunFrame steps until they finish.
    /// </summary>
    public enum Space { World = 0, Self = 1 }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }

    public class Object
    {
        static int lastId;
        int id = ++lastId;
        string m_name = "";
        internal bool destroyed;

        public string name
        {
            get => this is Component c && c.go is not null ? c.go.m_name : m_name;
            set { if (this is Component c && c.go is not null) c.go.m_name = value; else m_name = value; }
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => id;

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>Destroys the object at the end of the frame, or t seconds later.</summary>
        public static void Destroy(Object obj, float t = 0) { if (obj is not null) EngineLoop.destroyQueue.Add((obj, Time.time + t)); }
        public static void DestroyImmediate(Object obj) => EngineLoop.Kill(obj);

        /// <summary>Keeps the object's root across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.go;
            if (g is not null) g.transform.root.go.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        /// <summary>Components of type T on the active objects of the scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
            => EngineLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

        /// <summary>Copies the object's hierarchy (or the object itself if it has none) into the scene: each component
        /// is a member-wise copy whose references into the copied hierarchy point at the copies.</summary>
        static Object Clone(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src is null)
            {
                Object o = (Object)original.MemberwiseClone();
                o.Renew();
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (Transform t in src.transform.GetComponentsInChildren<Transform>(true))
                foreach (Object o in t.go.components.Prepend<Object>(t.go))
                {
                    Object c = (Object)o.MemberwiseClone();
                    c.Renew();
                    map[o] = c;
                }
            foreach (object c in map.Values.ToArray()) CopyFields(c, map);
            var root = (GameObject)map[src];
            root.transform.parentT = null;
            root.name = src.name + "(Clone)";
            foreach (GameObject g in map.Values.OfType<GameObject>()) g.isAsset = true;
            if (parent is not null) root.transform.SetParent(parent, false);
            foreach (GameObject g in map.Values.OfType<GameObject>()) { g.isAsset = g.keep = false; EngineLoop.objects.Add(g); }
            foreach (MonoBehaviour m in map.Values.OfType<MonoBehaviour>()) EngineLoop.behaviours.Add(m);
            if (root.activeInHierarchy) EngineLoop.Activate(root);
            return (Object)map[original];
        }

        internal virtual void Renew()
        {
            id = ++lastId;
            destroyed = false;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly MethodInfo shallow = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static void CopyFields(object obj, Dictionary<object, object> map)
        {
            Type type = obj.GetType();
            if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != null; t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.FieldType.IsValueType));
                fieldCache[type] = fields = list.ToArray();
            }
            foreach (FieldInfo f in fields)
            {
                object v = f.GetValue(obj);
                bool serialized = (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField));
                object nv = CopyValue(v, map, serialized);
                if (!ReferenceEquals(v, nv)) f.SetValue(obj, nv);
            }
        }

        /// <summary>References into the copied hierarchy map to the copies; collections are copied; serialized
        /// [Serializable] values are copied deep, as Unity's serializer does.</summary>
        static object CopyValue(object v, Dictionary<object, object> map, bool serialized)
        {
            if (v is null || v is string || v is Delegate || v is Type || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Object) return v;
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                map[v] = copy;
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, serialized), i);
                return copy;
            }
            Type t = v.GetType();
            if ((v is IList || v is IDictionary) && t.GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(t);
                map[v] = copy;
                if (v is IList l) foreach (object e in l) ((IList)copy).Add(CopyValue(e, map, serialized));
                else foreach (DictionaryEntry e in (IDictionary)v) ((IDictionary)copy)[e.Key] = CopyValue(e.Value, map, serialized);
                return copy;
            }
            if (serialized && (t.Attributes & TypeAttributes.Serializable) != 0)
            {
                object copy = shallow.Invoke(v, null);
                map[v] = copy;
                CopyFields(copy, map);
                return copy;
            }
            return v;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep, isAsset;
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            Attach(new Transform());
            if (!asset) EngineLoop.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parentT is null || transform.parentT.go.activeInHierarchy);

        /// <summary>Finds an active scene object by name.</summary>
        public static GameObject Find(string name) => EngineLoop.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            EngineLoop.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds a component; on an active scene object its Awake and OnEnable run now.</summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform r) return r;
                var rt = new RectTransform();
                rt.CopyFrom(transform);
                components[0] = rt;
                rt.go = this;
                transform = rt;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (!isAsset && c is MonoBehaviour m)
            {
                EngineLoop.behaviours.Add(m);
                if (activeInHierarchy) EngineLoop.Wake(m);
            }
            return c;
        }

        void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is Transform t) transform = t;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        /// <summary>This object's and its descendants' components of type T, depth first; inactive objects only if asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, bool inactive, List<T> list)
        {
            if (!inactive && !g.activeInHierarchy) return;
            list.AddRange(g.components.OfType<T>());
            foreach (Transform c in g.transform.children) Collect(c.go, inactive, list);
        }

        /// <summary>Calls the method on every MonoBehaviour of this (active) object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            object[] args = value == null ? Array.Empty<object>() : new[] { value };
            bool received = false;
            if (activeInHierarchy)
                foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
                    received |= EngineLoop.Call(m, methodName, args);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool on = true;
        /// <summary>Turning a MonoBehaviour on or off on an active object runs its OnEnable / OnDisable.</summary>
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour m && !go.isAsset && go.activeInHierarchy && m.awoken)
                {
                    if (value) EngineLoop.Enable(m); else EngineLoop.Disable(m);
                }
            }
        }
        public bool isActiveAndEnabled => on && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableSent;

        internal override void Renew()
        {
            base.Renew();
            awoken = started = enableSent = false;
        }

        /// <summary>Runs the routine now up to its first yield, then from the frame loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines() { foreach (Coroutine c in EngineLoop.coroutines) if (c.owner == this) c.done = true; }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running routine: a stack of nested enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, endOfFrame;
        int frame;
        float until;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready => !endOfFrame && Time.frameCount >= frame && Time.time >= until && (waitFor == null || waitFor.done);

        internal void Step()
        {
            endOfFrame = false;
            waitFor = null;
            while (!done)
            {
                if (owner == null || !owner.go.activeInHierarchy) { done = true; return; }
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator inner: stack.Push(inner); continue;
                    case WaitForSeconds w: until = Time.time + w.seconds; frame = Time.frameCount + 1; return;
                    case WaitForEndOfFrame: endOfFrame = true; return;
                    case Coroutine c: waitFor = c; return;
                    default: frame = Time.frameCount + 1; return;
                }
            }
        }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform() { }

        internal void CopyFrom(Transform t)
        {
            parentT = t.parentT;
            children.AddRange(t.children);
            localPosition = t.localPosition; localRotation = t.localRotation; localScale = t.localScale;
            if (parentT is not null) parentT.children[parentT.children.IndexOf(t)] = this;
            foreach (Transform c in children) c.parentT = this;
        }

        public Transform parent { get => parentT; set => SetParent(value); }
        public Transform root => parentT is null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent) => SetParent(parent, true);

        /// <summary>Moves under parent (null: the scene root), keeping the world pose if worldPositionStays.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentT)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = go.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                SetPositionAndRotation(pos, rot);
                Vector3 ps = parent is null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            EngineLoop.ActiveChanged(go, was);
        }

        /// <summary>A child by name, or a descendant by a path such as "a/b"; inactive ones too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) is null) return null;
            return t;
        }

        /// <summary>Moves to the end of its parent's children (drawn last, on top).</summary>
        public void SetAsLastSibling()
        {
            if (parentT is null) return;
            parentT.children.Remove(this);
            parentT.children.Add(this);
        }

        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT is null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT is null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        /// <summary>Setting it turns the transform to look along the direction with the world up (no roll).</summary>
        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set
            {
                Vector3 d = value.normalized;
                rotation = Quaternion.Euler(-MathF.Asin(d.y) * Mathf.Rad2Deg, MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
            }
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT is null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(localRotation) * ((parentT is null ? p : parentT.InverseTransformPoint(p)) - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
            => position += relativeTo == Space.World ? translation : rotation * translation;

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
            => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
    }

    /// <summary>A UI object's transform (layout objects have one); nothing is laid out.</summary>
    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }
    }

    /// <summary>The player loop the host drives, one frame per RunFrame call.</summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        internal static string sceneToLoad;
        internal static bool quit;

        /// <summary>One frame of dt seconds: Start, coroutines, Update, tweens, LateUpdate, end-of-frame
        /// coroutines, destroys, then a pending scene load.</summary>
        public static void RunFrame(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            Time.frameCount++;
            Input.NextFrame();
            foreach (MonoBehaviour m in behaviours.ToArray())
                if (!m.started && Live(m))
                {
                    m.started = true;
                    if (Invoke(m, "Start", Array.Empty<object>(), out object r) && r is IEnumerator e) m.StartCoroutine(e);
                }
            // Waiting coroutines resume here, before any Update of the frame, including those that
            // yielded null or a WaitForSeconds. Unity resumes them only after every Update call of
            // the frame.
            foreach (Coroutine c in coroutines.ToArray()) if (!c.done && c.Ready) c.Step();
            coroutines.RemoveAll(c => c.done);
            foreach (MonoBehaviour m in behaviours.ToArray()) if (m.started && Live(m)) Call(m, "Update");
            DG.Tweening.DOTween.Tick(dt);
            foreach (MonoBehaviour m in behaviours.ToArray()) if (m.started && Live(m)) Call(m, "LateUpdate");
            foreach (Coroutine c in coroutines.ToArray()) if (!c.done && c.endOfFrame) c.Step();
            coroutines.RemoveAll(c => c.done);
            var due = destroyQueue.Where(d => d.time <= Time.time).ToList();
            destroyQueue.RemoveAll(d => d.time <= Time.time);
            foreach (var d in due) Kill(d.obj);
            if (sceneToLoad != null) LoadScene();
            if (quit)
            {
                Broadcast("OnApplicationQuit");
                Environment.Exit(0);
            }
        }

        /// <summary>Calls the named method (any access) on every live, active and enabled MonoBehaviour in the scene.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour m in behaviours.ToArray()) if (Live(m)) Call(m, message, args);
        }

        static bool Live(MonoBehaviour m) => !m.destroyed && m.isActiveAndEnabled;

        static void LoadScene()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject g in objects.ToArray()) if (g.transform.parentT is null && !g.keep) Kill(g);
            SceneManagement.SceneManager.Loaded(name);
        }

        internal static void Wake(MonoBehaviour m)
        {
            if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
            if (m.enabled && !m.destroyed && m.go.activeInHierarchy) Enable(m);
        }
        internal static void Enable(MonoBehaviour m) { if (!m.enableSent) { m.enableSent = true; Call(m, "OnEnable"); } }
        internal static void Disable(MonoBehaviour m) { if (m.enableSent) { m.enableSent = false; Call(m, "OnDisable"); } }

        /// <summary>After g's activeSelf (or its parent) changed: wakes or disables the objects whose state followed.</summary>
        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (g.isAsset || was == g.activeInHierarchy) return;
            if (was) Deactivate(g); else Activate(g);
        }

        internal static void Activate(GameObject g)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray()) if (!m.destroyed) Wake(m);
            foreach (Transform c in g.transform.children.ToArray()) if (c.go.active && !c.go.destroyed) Activate(c.go);
        }

        static void Deactivate(GameObject g)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
            {
                Disable(m);
                m.StopAllCoroutines();
            }
            foreach (Transform c in g.transform.children.ToArray()) if (c.go.active) Deactivate(c.go);
        }

        /// <summary>Destroys now: OnDisable, then OnDestroy for what was awake; a GameObject takes its children along.</summary>
        internal static void Kill(Object o)
        {
            // Destroying a Transform component does nothing here and logs no message, unlike
            // Unity, which logs an error that a Transform can't be destroyed.
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                if (!g.isAsset && g.activeInHierarchy) Deactivate(g);
                g.transform.parentT?.children.Remove(g.transform);
                KillTree(g);
            }
            else if (o is Component c && c is not Transform)
            {
                if (c is MonoBehaviour m)
                {
                    Disable(m);
                    m.StopAllCoroutines();
                    if (m.awoken) Call(m, "OnDestroy");
                    behaviours.Remove(m);
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else if (o is not Component) o.destroyed = true;
        }

        static void KillTree(GameObject g)
        {
            foreach (Component c in g.components)
            {
                if (c is MonoBehaviour m)
                {
                    m.StopAllCoroutines();
                    if (m.awoken) Call(m, "OnDestroy");
                    behaviours.Remove(m);
                }
                c.destroyed = true;
            }
            objects.Remove(g);
            g.destroyed = true;
            foreach (Transform c in g.transform.children.ToArray()) KillTree(c.go);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static bool Call(MonoBehaviour m, string name, params object[] args) => Invoke(m, name, args, out _);

        /// <summary>Calls the MonoBehaviour's method of that name (any access) taking the arguments, or none;
        /// an exception is logged, as Unity does, and the loop goes on.</summary>
        static bool Invoke(MonoBehaviour m, string name, object[] args, out object result)
        {
            result = null;
            var key = (m.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo mi))
            {
                for (Type t = m.GetType(); mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && (x.GetParameters().Length == args.Length || x.GetParameters().Length == 0))
                        .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                methods[key] = mi;
            }
            if (mi == null) return false;
            try { result = mi.Invoke(m, mi.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }
    }
}
