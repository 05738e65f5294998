// Stand-in for UnityEngine.InputSystem's actions (InputAction and its CallbackContext, InputActionMap, InputActionAsset, InputActionReference, InputBinding, InputControlScheme, IInputActionCollection2) and Utilities.ReadOnlyArray (Unity Input System package): actions built from the asset JSON, enabled per action and map, raising started/performed/canceled with the value the host gave, a press counting in the frame of its callbacks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public interface IInputActionCollection : IEnumerable<InputAction>
    {
        void Enable();
        void Disable();
    }

    public interface IInputActionCollection2 : IInputActionCollection
    {
        IEnumerable<InputBinding> bindings { get; }
        InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false);
    }

    public struct InputBinding
    {
        public Guid id { get; set; }
        public string name { get; set; }
        public string path { get; set; }
        public string overridePath { get; set; }
        public string effectivePath => overridePath ?? path;
        public string groups { get; set; }
        public string action { get; set; }
        public bool isComposite { get; set; }
        public bool isPartOfComposite { get; set; }

        internal bool InGroup(string group)
        {
            if (string.IsNullOrEmpty(groups)) return false;
            foreach (var g in groups.Split(';'))
                if (string.Equals(g, group, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        public override string ToString() => (string.IsNullOrEmpty(action) ? "" : action + ":") + effectivePath;
    }

    public struct InputControlScheme
    {
        public string name { get; }
        public string bindingGroup { get; }

        public InputControlScheme(string name, string bindingGroup = null)
        {
            this.name = name;
            this.bindingGroup = bindingGroup ?? name;
        }
    }

    public sealed class InputAction
    {
        public struct CallbackContext
        {
            private readonly InputAction m_Action;
            internal CallbackContext(InputAction action) { m_Action = action; }

            public InputAction action => m_Action;
            public TValue ReadValue<TValue>() where TValue : struct => m_Action.ReadValue<TValue>();
            public override string ToString() => "{ action=" + m_Action + " }";
        }

        private readonly string m_Type;
        private bool m_Enabled;
        private bool m_InProgress;
        private object m_Value;
        private int m_PressedFrame = -1, m_ReleasedFrame = -1, m_PerformedFrame = -1;
        internal InputBinding[] m_Bindings = new InputBinding[0];

        internal InputAction(string name, string type, Guid id)
        {
            this.name = name;
            m_Type = type;
            this.id = id;
        }

        public string name { get; }
        public Guid id { get; }
        public InputActionMap actionMap { get; internal set; }
        public bool enabled => m_Enabled;
        public ReadOnlyArray<InputBinding> bindings => new ReadOnlyArray<InputBinding>(m_Bindings);

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void Enable() { m_Enabled = true; }

        // an action in progress is canceled when it is disabled or reset
        public void Disable()
        {
            if (!m_Enabled) return;
            CancelInProgress();
            m_Enabled = false;
        }

        public void Reset() => CancelInProgress();

        public TValue ReadValue<TValue>() where TValue : struct
        {
            // A stored value of another type is converted only when both types are IConvertible,
            // and otherwise gives default. For example, a button's 1f read as int gives 1 here,
            // while Unity's ReadValue throws InvalidOperationException on a value type mismatch.
            if (!m_Enabled || m_Value == null) return default;
            if (m_Value is TValue v) return v;
            if (m_Value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(TValue)))
                return (TValue)Convert.ChangeType(m_Value, typeof(TValue));
            return default;
        }

        /// <summary>
        /// In this stub, an action counts as pressed from a press until its release, whatever the
        /// value, so a press with Vector2.zero still counts. Unity compares the control's actuation
        /// with the press point instead.
        /// </summary>
        public bool IsPressed() => m_Enabled && m_InProgress;
        public bool WasPressedThisFrame() => m_Enabled && m_PressedFrame == InputSystem.currentFrame;
        public bool WasReleasedThisFrame() => m_Enabled && m_ReleasedFrame == InputSystem.currentFrame;
        public bool WasPerformedThisFrame() => m_Enabled && m_PerformedFrame == InputSystem.currentFrame;
        public bool triggered => WasPerformedThisFrame();

        public override string ToString() => (actionMap != null ? actionMap.name + "/" : "") + name;

        internal bool SimulatePress(object value)
        {
            if (!m_Enabled) return false;
            m_Value = value ?? (m_Type == "Button" ? (object)1f : null);
            m_PerformedFrame = InputSystem.inputFrame;
            var ctx = new CallbackContext(this);
            InputSystem.s_CallbackDepth++;
            try
            {
                if (!m_InProgress)
                {
                    m_InProgress = true;
                    m_PressedFrame = InputSystem.inputFrame;
                    started?.Invoke(ctx);
                }
                performed?.Invoke(ctx);
            }
            finally { InputSystem.s_CallbackDepth--; }
            return true;
        }

        internal bool SimulateRelease()
        {
            if (!m_Enabled || !m_InProgress) return false;
            CancelInProgress();
            return true;
        }

        private void CancelInProgress()
        {
            if (!m_InProgress) return;
            m_InProgress = false;
            m_ReleasedFrame = InputSystem.inputFrame;
            InputSystem.s_CallbackDepth++;
            try { canceled?.Invoke(new CallbackContext(this)); }
            finally { InputSystem.s_CallbackDepth--; }
            // The value is cleared only after canceled has run, so canceled handlers still read
            // the last pressed value; in Unity, a released control reads its default value in
            // canceled.
            m_Value = null;
        }
    }

    public sealed class InputActionMap : IInputActionCollection2
    {
        internal InputAction[] m_Actions;

        internal InputActionMap(string name, Guid id, InputAction[] actions)
        {
            this.name = name;
            this.id = id;
            m_Actions = actions;
            foreach (var a in actions) a.actionMap = this;
        }

        public string name { get; }
        public Guid id { get; }
        public InputActionAsset asset { get; internal set; }
        public ReadOnlyArray<InputAction> actions => new ReadOnlyArray<InputAction>(m_Actions);

        public ReadOnlyArray<InputBinding> bindings
        {
            get
            {
                var all = new List<InputBinding>();
                // This stub groups bindings by action, in action order, rather than in the map's
                // own binding order as Unity keeps them.
                foreach (var a in m_Actions) all.AddRange(a.m_Bindings);
                return new ReadOnlyArray<InputBinding>(all.ToArray());
            }
        }
        IEnumerable<InputBinding> IInputActionCollection2.bindings => bindings;

        // a map is enabled when any of its actions is
        public bool enabled
        {
            get
            {
                foreach (var a in m_Actions) if (a.enabled) return true;
                return false;
            }
        }

        public void Enable() { foreach (var a in m_Actions) a.Enable(); }
        public void Disable() { foreach (var a in m_Actions) a.Disable(); }

        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            foreach (var a in m_Actions)
                if (string.Equals(a.name, actionNameOrId, StringComparison.OrdinalIgnoreCase) || a.id.ToString() == actionNameOrId.Trim('{', '}'))
                    return a;
            if (throwIfNotFound) throw new ArgumentException("No action '" + actionNameOrId + "' in map '" + name + "'", nameof(actionNameOrId));
            return null;
        }

        public IEnumerator<InputAction> GetEnumerator() => ((IEnumerable<InputAction>)m_Actions).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public override string ToString() => (asset != null ? asset.name + ":" : "") + name;
    }

    public class InputActionAsset : ScriptableObject, IInputActionCollection2
    {
        private InputActionMap[] m_ActionMaps = new InputActionMap[0];

        public ReadOnlyArray<InputActionMap> actionMaps => new ReadOnlyArray<InputActionMap>(m_ActionMaps);
        /// <summary>
        /// In this stub the mask is only stored; in Unity, setting it limits which bindings resolve
        /// to controls.
        /// </summary>
        public InputBinding? bindingMask { get; set; }

        public IEnumerable<InputBinding> bindings
        {
            get
            {
                foreach (var m in m_ActionMaps)
                    foreach (var b in m.bindings) yield return b;
            }
        }

        public void Enable() { foreach (var m in m_ActionMaps) m.Enable(); }
        public void Disable() { foreach (var m in m_ActionMaps) m.Disable(); }

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            foreach (var m in m_ActionMaps)
                if (string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase) || m.id.ToString() == nameOrId.Trim('{', '}'))
                    return m;
            if (throwIfNotFound) throw new ArgumentException("No action map '" + nameOrId + "' in asset '" + name + "'", nameof(nameOrId));
            return null;
        }

        // "Map/Action", an action's name (first map that has it) or its id
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            InputAction found = null;
            int slash = actionNameOrId.IndexOf('/');
            if (slash >= 0)
                found = FindActionMap(actionNameOrId.Substring(0, slash))?.FindAction(actionNameOrId.Substring(slash + 1));
            else
                foreach (var m in m_ActionMaps)
                    if ((found = m.FindAction(actionNameOrId)) != null) break;
            if (found == null && throwIfNotFound) throw new ArgumentException("No action '" + actionNameOrId + "' in asset '" + name + "'", nameof(actionNameOrId));
            return found;
        }

        public IEnumerator<InputAction> GetEnumerator()
        {
            foreach (var m in m_ActionMaps)
                foreach (var a in m.m_Actions) yield return a;
        }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        // Builds an asset from the JSON that Unity's .inputactions files (and the generated classes) carry:
        // { "name", "maps": [ { "name", "id", "actions": [ { "name", "type", "id" } ], "bindings": [ { "name", "id", "path", "groups", "action", "isComposite", "isPartOfComposite" } ] } ] }
        public static InputActionAsset FromJson(string json)
        {
            var asset = CreateInstance<InputActionAsset>();
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;
            asset.name = Str(root, "name");
            var maps = new List<InputActionMap>();
            if (root.TryGetProperty("maps", out var mapsJson))
            {
                foreach (var mapJson in mapsJson.EnumerateArray())
                {
                    var actions = new List<InputAction>();
                    var bindingLists = new List<List<InputBinding>>();
                    foreach (var actionJson in mapJson.GetProperty("actions").EnumerateArray())
                    {
                        actions.Add(new InputAction(Str(actionJson, "name"), Str(actionJson, "type") ?? "Button", IdOf(actionJson)));
                        bindingLists.Add(new List<InputBinding>());
                    }
                    if (mapJson.TryGetProperty("bindings", out var bindingsJson))
                    {
                        int compositeOwner = -1;
                        foreach (var b in bindingsJson.EnumerateArray())
                        {
                            var binding = new InputBinding
                            {
                                id = IdOf(b),
                                name = Str(b, "name"),
                                path = Str(b, "path"),
                                groups = Str(b, "groups"),
                                action = Str(b, "action"),
                                isComposite = Bool(b, "isComposite"),
                                isPartOfComposite = Bool(b, "isPartOfComposite"),
                            };
                            int owner = binding.isPartOfComposite ? compositeOwner : actions.FindIndex(a => a.name == binding.action);
                            if (binding.isComposite) compositeOwner = owner;
                            // A binding that names no action of its map is dropped from the map
                            // here, whereas Unity keeps such bindings in the map's binding list.
                            if (owner < 0) continue;
                            binding.action = actions[owner].name;
                            bindingLists[owner].Add(binding);
                        }
                    }
                    for (int i = 0; i < actions.Count; i++) actions[i].m_Bindings = bindingLists[i].ToArray();
                    var map = new InputActionMap(Str(mapJson, "name"), IdOf(mapJson), actions.ToArray()) { asset = asset };
                    maps.Add(map);
                }
            }
            asset.m_ActionMaps = maps.ToArray();
            return asset;
        }

        private static string Str(JsonElement e, string key) => e.TryGetProperty(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
        private static bool Bool(JsonElement e, string key) => e.TryGetProperty(key, out var v) && v.ValueKind == JsonValueKind.True;
        private static Guid IdOf(JsonElement e) => Guid.TryParse(Str(e, "id"), out var g) ? g : Guid.NewGuid();
    }

    public class InputActionReference : ScriptableObject
    {
        private InputAction m_Action;

        public InputAction action => m_Action;

        public void Set(InputAction action)
        {
            m_Action = action;
            name = action == null ? "" : action.actionMap.name + "/" + action.name;
        }

        public static InputActionReference Create(InputAction action)
        {
            var reference = CreateInstance<InputActionReference>();
            reference.Set(action);
            return reference;
        }

        public static implicit operator InputAction(InputActionReference reference) => reference?.action;

        public override string ToString() => m_Action != null ? m_Action.ToString() : base.ToString();
    }
}

namespace UnityEngine.InputSystem.Utilities
{
    public struct ReadOnlyArray<TValue> : IReadOnlyList<TValue>
    {
        private readonly TValue[] m_Array;

        public ReadOnlyArray(TValue[] array) { m_Array = array; }

        public int Count => m_Array?.Length ?? 0;
        public TValue this[int index]
        {
            get
            {
                if (index < 0 || index >= Count) throw new ArgumentOutOfRangeException(nameof(index));
                return m_Array[index];
            }
        }

        public IEnumerator<TValue> GetEnumerator() => ((IEnumerable<TValue>)(m_Array ?? new TValue[0])).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
