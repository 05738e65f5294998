// Stand-in for UnityEngine.Object (Unity engine): names, instance ids, Unity's null rule, Instantiate (serialized records copied with the object, references inside the copied hierarchy redirected)/Destroy/Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        internal bool destroyed;
        string objName;

        public virtual string name { get => objName ?? ""; set => objName = value; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => instanceId;
        internal int CreationId => instanceId;

        public override string ToString() => destroyed ? "null" : $"{name} ({GetType().FullName})";
        public override bool Equals(object other) => other is Object o ? this == o : (other == null && destroyed);
        public override int GetHashCode() => instanceId;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object => (T)CloneObject(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)CloneObject(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)CloneObject(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)CloneObject(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)CloneObject(original, parent, true, position, rotation);
        public static Object Instantiate(Object original) => CloneObject(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => CloneObject(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => CloneObject(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => CloneObject(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => CloneObject(original, parent, true, position, rotation);

        static Object CloneObject(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<object, object>());
                copy.name = so.name + "(Clone)";
                copy.Created();
                return copy;
            }
            GameObject srcGo = original is GameObject g ? g : original is Component c ? c.gameObject : null;
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var newGos = new List<GameObject>();
            var root = CloneHierarchy(srcGo, map, newGos);
            root.name = srcGo.name + "(Clone)";
            // copy component fields with references inside the hierarchy redirected
            foreach (var kv in map.ToList())
                if (kv.Key is Component sc && !(sc is Transform))
                    CopyFields(sc, (Component)kv.Value, map);
            var t = root.transform; var st0 = srcGo.transform;
            if (position != null) { if (parent != null) t.SetParent(parent, false); t.position = position.Value; t.rotation = rotation.Value; }
            else if (parent == null) { t.localPosition = st0.position; t.localRotation = st0.rotation; }
            else if (worldSpace) { t.SetParent(parent, false); t.position = st0.position; t.rotation = st0.rotation; }
            else t.SetParent(parent, false);
            root.SetSceneRecursive(parent != null ? parent.gameObject.sceneData : SceneManager.SceneForNewObjects(root));
            foreach (var go in newGos) go.RegisterCreated();
            GameObject.ActivateTree(root);
            if (original is Component oc) return (Object)map[oc];
            return root;
        }

        static GameObject CloneHierarchy(GameObject src, Dictionary<object, object> map, List<GameObject> newGos)
        {
            var go = new GameObject(src.name, true);
            newGos.Add(go);
            map[src] = go;
            go.activeSelfField = src.activeSelf;
            go.tag = src.tag; go.layer = src.layer;
            var st = src.transform;
            go.ReplaceTransform(st is RectTransform ? new RectTransform() : new Transform());
            var nt = go.transform;
            st.CopyStateTo(nt);
            map[st] = nt;
            foreach (var comp in src.components)
            {
                if (comp is Transform) continue;
                var nc = (Component)Activator.CreateInstance(comp.GetType(), true);
                nc.name = comp.name;
                if (comp is Behaviour b) ((Behaviour)nc).enabledField = b.enabledField;
                go.AttachComponent(nc);
                map[comp] = nc;
            }
            foreach (Transform child in st)
            {
                var cg = CloneHierarchy(child.gameObject, map, newGos);
                cg.transform.SetParentRaw(nt);
                cg.transform.CopyLocalFrom(child);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        internal static FieldInfo[] InstanceFields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var tt = t; tt != null && tt != typeof(Object) && tt != typeof(Component) && tt != typeof(Behaviour) && tt != typeof(MonoBehaviour) && tt != typeof(ScriptableObject); tt = tt.BaseType)
                list.AddRange(tt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            // stand-in base classes outside the game (e.g. UI components) keep their fields too
            return fieldCache[t] = list.ToArray();
        }

        /// <summary>
        /// Every instance field is copied, private and non-serialized ones too, whereas Unity's
        /// Instantiate copies only serialized fields and leaves the rest at their defaults; here
        /// only records held in serialized fields are copied deep, and other holders are shared.
        /// </summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in InstanceFields(src.GetType()))
            {
                if (f.IsInitOnly && f.FieldType.IsValueType && false) continue;
                f.SetValue(dst, Redirect(f.GetValue(src), map, Serialized(f)));
            }
        }

        static bool Serialized(FieldInfo f) => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        // a serialized record (a [Serializable] class of the game's own) is the copy's own, as Unity copies it with the object
        static bool IsRecord(Type t) => t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray
            && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System") && t.Assembly != typeof(Object).Assembly;

        static object Redirect(object v, Dictionary<object, object> map, bool serialized = false)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : v;
            if (v is Array arr && !(v is string))
            {
                var na = (Array)arr.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(RedirectElem(na.GetValue(i), map, serialized), i);
                return na;
            }
            var vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(vt);
                foreach (var e in (IList)v) nl.Add(RedirectElem(e, map, serialized));
                return nl;
            }
            // UnityEvents and other holders are shared by reference unless they are engine event objects
            if (v is Events.UnityEventBase ue) return ue.CloneFor(map);
            if (serialized && IsRecord(vt))
            {
                // A record met twice in one copy gets one shared copy here, whereas Unity
                // serializes plain records inline, so two fields holding one record come out with
                // separate copies.
                if (map.TryGetValue(v, out var copied)) return copied;
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
                map[v] = copy;
                foreach (var f in InstanceFields(vt)) f.SetValue(copy, Redirect(f.GetValue(v), map, Serialized(f)));
                return copy;
            }
            return v;
        }
        static object RedirectElem(object e, Dictionary<object, object> map, bool serialized) => e is Object ? Redirect(e, map) : serialized && e != null && IsRecord(e.GetType()) ? Redirect(e, map, true) : e;

        // ---- Destroy ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) => DestroyNow(obj);
        /// <summary>
        /// allowDestroyingAssets is ignored and any object is destroyed, whereas Unity refuses to
        /// destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyNow(obj);

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj)) return;
            switch (obj)
            {
                case GameObject go: go.DestroyGameObject(); break;
                case Transform tr: Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); break;
                case Component c: c.gameObject.DestroyComponent(c); break;
                case ScriptableObject so: so.DestroySO(); break;
                default: obj.destroyed = true; break;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is GameObject g ? g : target is Component c ? c.gameObject : null;
            if (go == null) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            SceneManager.MoveToDontDestroy(go);
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);
        public static Object FindObjectOfType(Type type) => FindObjectOfType(type, false);
        public static Object FindObjectOfType(Type type, bool includeInactive) => FindAll(type, includeInactive).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindAll(typeof(T), false).Cast<T>().ToArray();
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => FindAll(typeof(T), includeInactive).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => FindAll(type, false).ToArray();
        public static Object[] FindObjectsOfType(Type type, bool includeInactive) => FindAll(type, includeInactive).ToArray();
        public static T FindFirstObjectByType<T>() where T : Object => FindObjectOfType<T>();
        public static T FindAnyObjectByType<T>() where T : Object => FindObjectOfType<T>();

        // (read in place, not copied: its callers change nothing while they read)
        static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            bool gameObjects = type.IsAssignableFrom(typeof(GameObject));
            for (int g = 0; g < GameObject.all.Count; g++)
            {
                GameObject go = GameObject.all[g];
                if (!go.inLoadedScene || !includeInactive && !go.activeInHierarchy) continue;
                // For GameObject or a base of it such as Object, only the objects themselves are
                // yielded and their components are skipped, so a search for Object returns no
                // components, unlike Unity.
                if (gameObjects) { yield return go; continue; }
                for (int i = 0; i < go.components.Count; i++)
                    if (!go.components[i].destroyed && type.IsInstanceOfType(go.components[i])) yield return go.components[i];
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object))
                foreach (var so in ScriptableObject.live.ToArray())
                    if (!so.destroyed && type.IsInstanceOfType(so)) yield return so;
        }
    }
}
