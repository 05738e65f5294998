// Stand-in for UnityEngine.GameObject (Unity engine): component list, activation (Awake/OnEnable/OnDisable), tags, Find, destruction.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal SceneData sceneData;
        internal bool deferred;
        Transform transformField;
        string tagField = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { RegisterCreated(); }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            if (components.Contains(typeof(RectTransform))) ReplaceTransform(new RectTransform());
            RegisterCreated();
            foreach (var t in components) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }
        internal GameObject(string name, bool raw)
        {
            this.name = name;
            ReplaceTransform(new Transform());
        }

        internal void RegisterCreated()
        {
            all.Add(this);
            if (sceneData == null) sceneData = transform.parent != null ? transform.parent.gameObject.sceneData : SceneManager.SceneForNewObjects(this);
            if (transform.parent == null) sceneData?.roots.Add(this);
            if (SceneManager.building != null) { deferred = true; SceneManager.buildCreated.Add(this); }
        }

        internal void SetSceneRecursive(SceneData s)
        {
            sceneData = s;
            foreach (var c in transform.children) c.gameObject.SetSceneRecursive(s);
        }

        internal void ReplaceTransform(Transform t)
        {
            var old = transformField;
            t.gameObjectField = this;
            if (old != null) { old.CopyStateTo(t); t.TakeHierarchyFrom(old); old.destroyed = true; components[0] = t; }
            else components.Insert(0, t);
            transformField = t;
        }

        internal void AttachComponent(Component c)
        {
            c.gameObjectField = this;
            components.Add(c);
            if (c is MonoBehaviour mb) EngineLoop.behaviours.Add(mb);
        }

        public Transform transform => transformField;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && !destroyed && (transformField.parent == null || transformField.parent.gameObject.activeInHierarchy);
        public bool isStatic { get; set; }
        /// <summary>
        /// Any int is stored here; Unity reports an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// This stub stores any string as the tag; Unity throws a UnityException when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag { get => tagField; set => tagField = value; }
        public bool CompareTag(string tag) => tagField == tag;
        public Scene scene => new Scene(sceneData);

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return null;
            if (type == typeof(RectTransform))
            {
                if (transformField is RectTransform rt) return rt;
                ReplaceTransform(new RectTransform());
                return transformField;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            AttachComponent(c);
            if (!deferred && activeInHierarchy) c.Activate();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in components) if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null && (!(component is Object o) || o); }
        public bool TryGetComponent(Type type, out Component component) { component = GetComponent(type); return component != null; }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
        public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            var c = GetComponent(type);
            if (c != null) return c;
            foreach (var ch in transformField.children.ToArray())
            {
                var r = ch.gameObject.GetComponentInChildren(type, includeInactive);
                if (r != null) return r;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); CollectInChildren(typeof(T), includeInactive, l); return l.ToArray(); }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); CollectInChildren(typeof(T), includeInactive, results); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { var l = new List<Component>(); CollectInChildren(type, includeInactive, l); return l.ToArray(); }
        void CollectInChildren<T>(Type type, bool includeInactive, List<T> l)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) l.Add((T)(object)c);
            foreach (var ch in transformField.children.ToArray()) ch.gameObject.CollectInChildren(type, includeInactive, l);
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public Component GetComponentInParent(Type type) => GetComponentInParent(type, false);
        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (var t = transformField; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            for (var t = transformField; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) l.AddRange(t.gameObject.GetComponents<T>());
            return l.ToArray();
        }

        // ---- activation ----
        public void SetActive(bool value)
        {
            if (destroyed || activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            bool now = activeInHierarchy;
            if (!was && now) ActivateTree(this);
            else if (was && !now) DeactivateTree(this);
        }

        internal void ActivateOwnComponents()
        {
            foreach (var c in components.ToArray())
            {
                if (destroyed || !activeInHierarchy) return;
                if (!c.destroyed) c.Activate();
            }
        }
        internal static void ActivateTree(GameObject go)
        {
            if (go.destroyed || go.deferred || !go.activeInHierarchy) return;
            go.ActivateOwnComponents();
            foreach (var ch in go.transformField.children.ToArray()) ActivateTree(ch.gameObject);
        }
        internal static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                c.Deactivate();
                if (c is MonoBehaviour mb) EngineLoop.StopAllFor(mb, false);
            }
            foreach (var ch in go.transformField.children.ToArray()) DeactivateTree(ch.gameObject);
        }
        internal static void OnHierarchyActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (!was && now) ActivateTree(go);
            else if (was && !now) DeactivateTree(go);
        }

        // ---- destruction ----
        internal void DestroyGameObject()
        {
            if (destroyed) return;
            if (activeInHierarchy && !deferred) DeactivateTree(this);
            DestroyTree(this);
            var p = transformField.parent;
            if (p != null) p.children.Remove(transformField);
            else sceneData?.roots.Remove(this);
            transformField.parentField = null;
        }
        static void DestroyTree(GameObject go)
        {
            foreach (var ch in go.transformField.children.ToArray()) DestroyTree(ch.gameObject);
            foreach (var c in go.components.ToArray()) c.DestroyComponentState();
            go.destroyed = true;
            all.Remove(go);
        }
        internal void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            c.DestroyComponentState();
            components.Remove(c);
        }

        // ---- messages ----
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) found |= mb.InvokeMessage(methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
        /// <summary>
        /// The options argument is ignored in this stub, so a missing receiver is never reported;
        /// Unity reports it when RequireReceiver is passed and no object on the path has the
        /// method.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (var t = transformField; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }
        /// <summary>
        /// Every object here is sent DontRequireReceiver, so options never leads to an error; Unity
        /// reports a missing receiver when RequireReceiver is passed.
        /// </summary>
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            foreach (var ch in transformField.children.ToArray()) ch.gameObject.BroadcastMessage(methodName, value, options);
        }

        // ---- find ----
        internal bool inLoadedScene => !destroyed && sceneData != null && sceneData.isLoaded;
        internal static IEnumerable<GameObject> AllInLoadedScenes() => all.ToArray().Where(g => g.inLoadedScene);

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var path = name.TrimStart('/');
                int i = path.IndexOf('/');
                string rootName = i < 0 ? path : path.Substring(0, i);
                foreach (var g in AllInLoadedScenes())
                {
                    if (g.transform.parent != null || g.name != rootName || !g.activeInHierarchy) continue;
                    if (i < 0) return g;
                    var t = g.transform.Find(path.Substring(i + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return AllInLoadedScenes().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => AllInLoadedScenes().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => AllInLoadedScenes().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        /// <summary>
        /// Only a named empty object with a Transform is made here; Unity's primitives also get a
        /// MeshFilter, a MeshRenderer and a matching collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) => new GameObject(type.ToString());
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
