// Stand-in for UnityEngine.InputSystem.InputActionRebindingExtensions and its RebindingOperation (Unity Input System package): binding lookups and display strings, binding overrides (applied, removed, saved and loaded as JSON), and interactive rebinding completed by the control path the host gives (InputSystem.CompletePendingRebind).
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Reads and rewrites the bindings of actions: lookups by group or path, display text taken
    /// from binding paths, and overrides kept on each binding and saved to or loaded from JSON. An
    /// interactive rebinding, once started, registers itself with InputSystem as the one pending
    /// operation. The control path the host passes then does one of three things: it cancels the
    /// rebinding, it is refused as excluded, or it becomes the override of the target binding
    /// (index 0 if none was set).
    /// </summary>
    public static class InputActionRebindingExtensions
    {
        public static int GetBindingIndex(this InputAction action, string group = null, string path = null)
        {
            var bindings = action.m_Bindings;
            for (int i = 0; i < bindings.Length; i++)
            {
                if (group != null && !bindings[i].InGroup(group)) continue;
                if (path != null && !string.Equals(bindings[i].path, path, StringComparison.OrdinalIgnoreCase)) continue;
                return i;
            }
            return -1;
        }

        // "<Keyboard>/space" reads "Space", with "Keyboard" as the device layout and "space" as the control path;
        // a composite reads as its parts joined by "/"
        public static string GetBindingDisplayString(this InputAction action, int bindingIndex, out string deviceLayoutName, out string controlPath)
        {
            var bindings = action.m_Bindings;
            var binding = bindings[bindingIndex];
            if (binding.isComposite)
            {
                deviceLayoutName = null;
                controlPath = null;
                var parts = new List<string>();
                for (int i = bindingIndex + 1; i < bindings.Length && bindings[i].isPartOfComposite; i++)
                    parts.Add(DisplayPart(bindings[i].effectivePath, out _, out _));
                return string.Join("/", parts);
            }
            return DisplayPart(binding.effectivePath, out deviceLayoutName, out controlPath);
        }

        public static string GetBindingDisplayString(this InputAction action, int bindingIndex)
            => action.GetBindingDisplayString(bindingIndex, out _, out _);

        private static string DisplayPart(string effectivePath, out string deviceLayoutName, out string controlPath)
        {
            deviceLayoutName = null;
            controlPath = null;
            if (string.IsNullOrEmpty(effectivePath)) return string.Empty;
            string p = effectivePath;
            int slash = p.IndexOf('/');
            if (p.StartsWith("<") && slash > 0)
            {
                deviceLayoutName = p.Substring(1, slash - 1).TrimEnd('>');
                controlPath = p.Substring(slash + 1);
            }
            else
            {
                controlPath = p.TrimStart('/');
            }
            // The text comes from the path alone, with each segment capitalized and joined by
            // spaces ("<Mouse>/leftButton" gives "LeftButton"), whereas Unity uses the controls'
            // display names.
            var words = controlPath.Split('/');
            for (int i = 0; i < words.Length; i++)
                if (words[i].Length > 0) words[i] = char.ToUpperInvariant(words[i][0]) + words[i].Substring(1);
            return string.Join(" ", words);
        }

        public static void ApplyBindingOverride(this InputAction action, int bindingIndex, string path)
        {
            action.m_Bindings[bindingIndex].overridePath = path;
        }

        public static void RemoveBindingOverride(this InputAction action, int bindingIndex)
        {
            action.m_Bindings[bindingIndex].overridePath = null;
        }

        public static void RemoveAllBindingOverrides(this InputAction action)
        {
            for (int i = 0; i < action.m_Bindings.Length; i++) action.m_Bindings[i].overridePath = null;
        }

        public static void RemoveAllBindingOverrides(this IInputActionCollection2 actions)
        {
            foreach (var action in actions) action.RemoveAllBindingOverrides();
        }

        // {"bindings":[{"action":"Map/Action","id":"<binding id>","path":"<override path>"}, ...]}
        public static string SaveBindingOverridesAsJson(this IInputActionCollection2 actions)
        {
            // Entries carry only action, id and path, whereas Unity's format also writes
            // interactions and processors fields.
            var list = new List<Dictionary<string, string>>();
            foreach (var action in actions)
                foreach (var b in action.m_Bindings)
                    if (b.overridePath != null)
                        list.Add(new Dictionary<string, string>
                        {
                            ["action"] = action.actionMap.name + "/" + action.name,
                            ["id"] = b.id.ToString(),
                            ["path"] = b.overridePath,
                        });
            return JsonSerializer.Serialize(new Dictionary<string, object> { ["bindings"] = list }, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
        }

        public static void LoadBindingOverridesFromJson(this IInputActionCollection2 actions, string json, bool removeExisting = true)
        {
            if (removeExisting) actions.RemoveAllBindingOverrides();
            if (string.IsNullOrEmpty(json)) return;
            using var doc = JsonDocument.Parse(json);
            if (!doc.RootElement.TryGetProperty("bindings", out var list)) return;
            foreach (var entry in list.EnumerateArray())
            {
                string actionName = entry.TryGetProperty("action", out var a) ? a.GetString() : null;
                string id = entry.TryGetProperty("id", out var i) ? i.GetString() : null;
                string path = entry.TryGetProperty("path", out var p) ? p.GetString() : null;
                var action = actionName == null ? null : actions.FindAction(actionName);
                if (action == null || !Guid.TryParse(id, out var guid)) continue;
                for (int k = 0; k < action.m_Bindings.Length; k++)
                    if (action.m_Bindings[k].id == guid) action.m_Bindings[k].overridePath = path;
            }
        }

        public static RebindingOperation PerformInteractiveRebinding(this InputAction action, int bindingIndex = -1)
        {
            var operation = new RebindingOperation().WithAction(action);
            if (bindingIndex >= 0) operation.WithTargetBinding(bindingIndex);
            return operation;
        }

        public sealed class RebindingOperation : IDisposable
        {
            private InputAction m_Action;
            private int m_TargetBinding = -1;
            private readonly List<string> m_Excluded = new List<string>();
            private string m_CancelPath;
            private Action<RebindingOperation> m_OnComplete, m_OnCancel;

            public InputAction action => m_Action;
            public bool started { get; private set; }
            public bool completed { get; private set; }
            public bool canceled { get; private set; }
            private float m_WaitForAnother;

            public RebindingOperation WithAction(InputAction action) { m_Action = action; return this; }
            public RebindingOperation WithTargetBinding(int bindingIndex) { m_TargetBinding = bindingIndex; return this; }
            public RebindingOperation WithControlsExcluding(string path) { m_Excluded.Add(path); return this; }
            public RebindingOperation WithCancelingThrough(string binding) { m_CancelPath = binding; return this; }
            /// <summary>
            /// The delay is stored but never read: the first actuated control that is not excluded
            /// completes the rebinding, whereas Unity waits this long for a better match.
            /// </summary>
            public RebindingOperation OnMatchWaitForAnother(float seconds) { m_WaitForAnother = seconds; return this; }
            public RebindingOperation OnComplete(Action<RebindingOperation> callback) { m_OnComplete = callback; return this; }
            public RebindingOperation OnCancel(Action<RebindingOperation> callback) { m_OnCancel = callback; return this; }

            // as in Unity, an action can only be rebound while it is disabled
            public RebindingOperation Start()
            {
                if (m_Action.enabled) throw new InvalidOperationException("Cannot rebind action '" + m_Action + "' while it is enabled");
                started = true;
                completed = canceled = false;
                InputSystem.s_PendingRebind = this;
                return this;
            }

            public void Cancel()
            {
                if (!started || completed || canceled) return;
                canceled = true;
                if (InputSystem.s_PendingRebind == this) InputSystem.s_PendingRebind = null;
                m_OnCancel?.Invoke(this);
            }

            public void Dispose()
            {
                if (InputSystem.s_PendingRebind == this) InputSystem.s_PendingRebind = null;
                started = false;
            }

            internal bool OnControlActuated(string controlPath)
            {
                if (!started || completed || canceled) return false;
                if (!string.IsNullOrEmpty(m_CancelPath) && PathMatches(m_CancelPath, controlPath)) { Cancel(); return true; }
                foreach (var excluded in m_Excluded)
                    if (PathMatches(excluded, controlPath)) return false;
                int index = m_TargetBinding >= 0 ? m_TargetBinding : 0;
                m_Action.ApplyBindingOverride(index, controlPath);
                completed = true;
                InputSystem.s_PendingRebind = null;
                m_OnComplete?.Invoke(this);
                return true;
            }

            // "<Gamepad>/leftStick/x" matches that control and its children; a bare "Mouse" or "<Mouse>" matches every control of that device.
            // A device part matches a layout that contains it ("<Gamepad>" matches "<DualSenseGamepadHID>").
            private static bool PathMatches(string pattern, string controlPath)
            {
                var pat = pattern.Trim('/').Split('/');
                var ctl = controlPath.Trim('/').Split('/');
                if (pat.Length > ctl.Length) return false;
                for (int i = 0; i < pat.Length; i++)
                {
                    string a = pat[i].Trim('<', '>'), b = ctl[i].Trim('<', '>');
                    // Unity matches device parts through layout inheritance; here any layout whose
                    // name contains the pattern's device part matches, related or not.
                    bool ok = i == 0 ? b.IndexOf(a, StringComparison.OrdinalIgnoreCase) >= 0 : string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
                    if (!ok) return false;
                }
                return true;
            }
        }
    }
}
