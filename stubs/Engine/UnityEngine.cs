// Stand-in for the Unity engine's object model (UnityEngine): objects, game objects, components,
// transforms, behaviours and coroutines, with the frame loop that the engine itself would run
// (Player). Plain: no rendering, sound or physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public override string ToString() { return name; }

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj)
        {
            if (Dead(obj)) return;
            Player.destroyQueue.Add(obj);
        }

        /// <summary>Keeps the object (a component keeps its game object) when a scene is loaded.</summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.kept = true;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            // Inactive objects are included here, whereas Unity's FindObjectsOfType leaves
            // inactive objects out.
            foreach (var go in Player.AllObjects())
            {
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return GameObject.Clone(go, null);
            if (original is Component c) return GameObject.Clone(c.gameObject, null).GetComponent(c.GetType());
            // Any other object comes back itself, not copied, whereas Unity clones it (a material,
            // for instance).
            return original;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var clone = Instantiate(original);
            // Only a cloned GameObject is placed; for a component original this stub leaves the
            // copy at the source's position, whereas Unity places the copy's game object.
            if (clone is GameObject go) { go.transform.position = position; go.transform.rotation = rotation; }
            return clone;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset, kept;
        bool active = true;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Player.roots.Add(this);
        }

        internal static GameObject Asset(string name)
        {
            var go = new GameObject(name);
            go.isAsset = true;
            Player.roots.Remove(go);
            return go;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null ? !isAsset : transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
        /// <summary>
        /// Awake waits for the next Player.Frame in this stub, whereas Unity calls Awake at once
        /// when a component is added to an active game object.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            return c;
        }

        public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        /// <summary>Searches this object (active or not) and then, depth first, its children that are active themselves.</summary>
        public T GetComponentInChildren<T>()
        {
            // Unlike Unity, which only returns components from active game objects, this stub also
            // returns a component of this object when it is inactive.
            var mine = GetComponent<T>();
            if (mine != null) return mine;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.activeSelf ? child.gameObject.GetComponentInChildren<T>() : default(T);
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options are ignored: no error is logged when no component has the method,
            // whereas Unity logs one for RequireReceiver.
            foreach (var c in components.ToArray()) c.Invoke(method, value);
        }

        /// <summary>Finds an active object of the scene by name, or by a path of names ("a/b").</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            foreach (var go in Player.AllObjects())
            {
                if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                var t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match) return go;
            }
            return null;
        }

        /// <summary>Copies the object with its children and components; references inside the copied tree point at the copies.</summary>
        internal static GameObject Clone(GameObject source, Transform parent)
        {
            var map = new Dictionary<object, object>();
            var clone = CopyTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var copy in map.Values.OfType<Component>().ToList())
            {
                Remap(copy, map);
                foreach (var part in copy.Parts()) Remap(part, map);
            }
            if (parent != null) clone.transform.SetParent(parent, false);
            return clone;
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var cc = c.CloneComponent(map);
                map[c] = cc;
                copy.Attach(cc);
            }
            foreach (var child in source.transform.children.ToList())
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        internal static void Remap(object target, Dictionary<object, object> map)
        {
            for (var type = target.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(target);
                    if (value == null || f.Name == "<gameObject>k__BackingField") continue;
                    if (map.TryGetValue(value, out var mapped)) f.SetValue(target, mapped);
                    else if (value is HutongGames.PlayMaker.FsmGameObject fg && fg.Value != null && map.TryGetValue(fg.Value, out var mg))
                        f.SetValue(target, new HutongGames.PlayMaker.FsmGameObject { Value = (GameObject)mg });
                    else if (value is Array arr && !f.FieldType.GetElementType().IsValueType)
                    {
                        var copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            var e = copy.GetValue(i);
                            if (e != null && map.TryGetValue(e, out var me)) copy.SetValue(me, i);
                        }
                        f.SetValue(target, copy);
                    }
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public void SendMessage(string method, SendMessageOptions options) { gameObject.SendMessage(method, null, options); }
        public void SendMessage(string method, object value, SendMessageOptions options) { gameObject.SendMessage(method, value, options); }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        internal virtual Component CloneComponent(Dictionary<object, object> map)
        {
            var copy = (Component)MemberwiseClone();
            copy.destroyed = false;
            return copy;
        }

        internal virtual IEnumerable<object> Parts() { return new object[0]; }

        internal void Invoke(string method, object value)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            var ps = m.GetParameters();
            var result = m.Invoke(this, ps.Length == 0 ? null : new[] { value });
            if (result is IEnumerator routine && this is MonoBehaviour mb) mb.StartCoroutine(routine);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Player.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!gameObject.isAsset) Player.roots.Add(gameObject);
            // Only the position is kept; Unity with worldPositionStays also keeps world rotation
            // and scale.
            if (worldPositionStays) position = world;
        }

        public Vector3 position
        {
            // The world position adds the parents' local positions only, ignoring their rotation
            // and scale, which Unity applies; e.g. a child at (1, 0, 0) under a parent at (2, 0,
            // 0) scaled by 2 reads (3, 0, 0) here and (4, 0, 0) in Unity.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>
        /// Rotation is the local one here, whereas Unity combines it with the parents' rotations.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public void Translate(Vector3 delta) { localPosition += delta; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        /// <summary>Finds a child (active or not) by name, or by a path of names ("a/b").</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.gameObject.destroyed);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string path) { return Find(path); }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal float waitUntil;
        internal object waitFor;
        public bool done { get; internal set; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The coroutine is started here even on an inactive game object, whereas Unity logs an
            // error and starts nothing.
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            Player.coroutines.Add(co);
            Player.Step(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in Player.coroutines.Where(c => c.owner == this)) co.done = true;
        }
    }

    /// <summary>
    /// The engine's part: runs frames over the scene. Not a Unity type; hosts (the start, tests) call it.
    /// </summary>
    public static class Player
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        public static int frameCount { get; private set; }

        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (var root in roots.ToList())
                foreach (var go in Tree(root)) yield return go;
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            if (go.destroyed) yield break;
            yield return go;
            foreach (var c in go.transform.children.ToList())
                foreach (var d in Tree(c.gameObject)) yield return d;
        }

        /// <summary>Empties the scene (between tests).</summary>
        public static void Clear()
        {
            foreach (var root in roots.ToList()) Kill(root);
            roots.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            AsyncOperation.pending.Clear();
        }

        static void Message(MonoBehaviour mb, string name)
        {
            if (mb.destroyed) return;
            var m = mb.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null) return;
            var result = m.Invoke(mb, null);
            if (result is IEnumerator routine) mb.StartCoroutine(routine);
        }

        public static void Frame()
        {
            frameCount++;
            Time.Advance();
            var live = AllObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
            foreach (var mb in live.Where(m => !m.awoken).ToList()) { mb.awoken = true; Message(mb, "Awake"); }
            foreach (var mb in live.Where(m => m.enabled && !m.started).ToList()) { mb.started = true; Message(mb, "Start"); }
            var running = live.Where(m => m.enabled && m.started && !m.destroyed).ToList();
            foreach (var mb in running) Message(mb, "Update");
            // FixedUpdate runs once per frame after Update here, whereas Unity runs it zero or
            // more times per frame before Update, on the fixed time step.
            foreach (var mb in running) Message(mb, "FixedUpdate");
            foreach (var co in coroutines.ToList()) if (!co.done && co.owner.gameObject.activeInHierarchy) Step(co);
            coroutines.RemoveAll(c => c.done);
            foreach (var mb in running) Message(mb, "LateUpdate");
            foreach (var mb in running) Message(mb, "OnGUI");
            foreach (var op in AsyncOperation.pending.ToList()) op.Tick();
            Animation.Tick();
            // Destroyed objects get no OnDestroy (nor OnDisable) call here, unlike Unity.
            foreach (var obj in destroyQueue.ToList()) Kill(obj);
            destroyQueue.Clear();
            Input.EndFrame();
        }

        /// <summary>A loaded scene replaces the old one: every root object not kept by DontDestroyOnLoad goes.</summary>
        internal static void UnloadScene()
        {
            foreach (var go in roots.Where(g => !g.kept).ToList()) Object.Destroy(go);
        }

        static void Kill(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                go.transform.parent = null;
                roots.Remove(go);
                foreach (var c in go.components) c.destroyed = true;
                foreach (var t in go.transform.children.ToList()) Kill(t.gameObject);
            }
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Runs frames until done() holds; false if it still does not after maxFrames.</summary>
        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                Frame();
            }
            return done();
        }

        internal static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                if (co.waitFor != null)
                {
                    if (!Finished(co.waitFor)) return;
                    co.waitFor = null;
                }
                if (co.waitUntil > Time.time) return;
                var top = co.stack.Peek();
                if (!top.MoveNext())
                {
                    co.stack.Pop();
                    continue;
                }
                var y = top.Current;
                if (y is WaitForSeconds w) { co.waitUntil = Time.time + w.seconds; return; }
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is Coroutine || y is AsyncOperation || y is WWW) { co.waitFor = y; if (!Finished(y)) return; co.waitFor = null; continue; }
                return;
            }
            co.done = true;
        }

        static bool Finished(object y)
        {
            if (y is Coroutine c) return c.done;
            if (y is AsyncOperation op) return op.isDone;
            if (y is WWW www) return www.isDone;
            return true;
        }
    }
}
