// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity engine): owner GameObject, component lookups, enabled state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectField;
        internal bool awoken, enabledCalled;

        public GameObject gameObject => gameObjectField;
        /// <summary>
        /// A component attached to no GameObject gives null here, and the lookups below that go
        /// through gameObjectField fail; in Unity every component belongs to a GameObject.
        /// </summary>
        public Transform transform => gameObjectField?.transform;
        public override string name { get => gameObjectField != null ? gameObjectField.name : base.name; set { if (gameObjectField != null) gameObjectField.name = value; else base.name = value; } }
        public string tag { get => gameObjectField.tag; set => gameObjectField.tag = value; }
        public bool CompareTag(string tag) => gameObjectField.CompareTag(tag);

        internal virtual bool EnabledState => true;

        // lifecycle hooks of the stand-in; MonoBehaviour maps them to the game's messages
        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                OnAwakeInternal();
                if (destroyed || !gameObjectField.activeInHierarchy) return;
            }
            if (EnabledState && !enabledCalled)
            {
                enabledCalled = true;
                OnEnableInternal();
            }
        }
        internal void Deactivate()
        {
            if (!enabledCalled) return;
            enabledCalled = false;
            OnDisableInternal();
        }
        internal void DestroyComponentState()
        {
            if (destroyed) return;
            if (enabledCalled) { enabledCalled = false; OnDisableInternal(); }
            if (awoken) OnDestroyInternal();
            destroyed = true;
            if (this is MonoBehaviour mb) { EngineLoop.StopAllFor(mb); EngineLoop.behaviours.Remove(mb); }
        }
        internal virtual void OnAwakeInternal() { }
        internal virtual void OnEnableInternal() { }
        internal virtual void OnDisableInternal() { }
        internal virtual void OnDestroyInternal() { }

        public T GetComponent<T>() => gameObjectField.GetComponent<T>();
        public Component GetComponent(Type type) => gameObjectField.GetComponent(type);
        public Component GetComponent(string type) => gameObjectField.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => gameObjectField.TryGetComponent(out component);
        public bool TryGetComponent(Type type, out Component component) => gameObjectField.TryGetComponent(type, out component);
        public T[] GetComponents<T>() => gameObjectField.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => gameObjectField.GetComponents(results);
        public Component[] GetComponents(Type type) => gameObjectField.GetComponents(type);
        public T GetComponentInChildren<T>() => gameObjectField.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObjectField.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => gameObjectField.GetComponentInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObjectField.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObjectField.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(List<T> results) => gameObjectField.GetComponentsInChildren(results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => gameObjectField.GetComponentsInChildren(includeInactive, results);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => gameObjectField.GetComponentsInChildren(type, includeInactive);
        public T GetComponentInParent<T>() => gameObjectField.GetComponentInParent<T>();
        public T GetComponentInParent<T>(bool includeInactive) => gameObjectField.GetComponentInParent<T>(includeInactive);
        public Component GetComponentInParent(Type type) => gameObjectField.GetComponentInParent(type);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObjectField.GetComponentsInParent<T>(includeInactive);

        public void SendMessage(string methodName) => gameObjectField.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObjectField.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObjectField.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObjectField.SendMessage(methodName, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObjectField.SendMessageUpwards(methodName, value, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObjectField.BroadcastMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal override bool EnabledState => enabledField;

        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (destroyed || gameObjectField == null || gameObjectField.deferred || !gameObjectField.activeInHierarchy) return;
                if (value) Activate(); else Deactivate();
            }
        }
        public bool isActiveAndEnabled => !destroyed && enabledCalled;
    }
}
