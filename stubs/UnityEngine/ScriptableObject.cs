// Stand-in for UnityEngine.ScriptableObject (Unity engine): data assets created by CreateInstance, with Awake/OnEnable/OnDisable/OnDestroy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> live = new List<ScriptableObject>();

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(string className)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (var t in a.GetTypes())
                    if (t.Name == className && typeof(ScriptableObject).IsAssignableFrom(t)) return CreateInstance(t);
            return null;
        }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.Created();
            return so;
        }

        internal void Created()
        {
            live.Add(this);
            CallMessage("Awake");
            CallMessage("OnEnable");
        }
        internal void DestroySO()
        {
            if (destroyed) return;
            CallMessage("OnDisable");
            CallMessage("OnDestroy");
            destroyed = true;
            live.Remove(this);
        }
        void CallMessage(string name)
        {
            for (var t = GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                var m = t.GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(this, null); }
                catch (System.Reflection.TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex, this); }
                return;
            }
        }
        /// <summary>
        /// The body is empty in this stub, so nothing is marked as changed, unlike Unity, where
        /// SetDirty marks the asset dirty in the editor.
        /// </summary>
        public void SetDirty() { }
    }
}
