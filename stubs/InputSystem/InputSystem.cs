// Stand-in for UnityEngine.InputSystem.InputSystem, the devices (InputControl, InputDevice, Mouse, Keyboard, Gamepad, DualShockGamepad, SwitchProControllerHID) and LowLevel.InputState (Unity Input System package): a device list with change events, controls that hold the value set on them, and the stand-in-only host calls Press/Release/CompletePendingRebind.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Users;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public enum InputDeviceChange
    {
        Added,
        Removed,
        Disconnected,
    }

    public static class InputSystem
    {
        private static readonly List<InputDevice> s_Devices = new List<InputDevice>();
        private static int s_NextDeviceId = 1;

        internal static InputActionRebindingExtensions.RebindingOperation s_PendingRebind;

        public static event Action<InputDevice, InputDeviceChange> onDeviceChange;

        static InputSystem()
        {
            AddDevice<Keyboard>();
            AddDevice<Mouse>();
        }

        internal static void EnsureInitialized() { }

        public static ReadOnlyArray<InputDevice> devices => new ReadOnlyArray<InputDevice>(s_Devices.ToArray());

        public static InputDevice AddDevice(string layout, string name = null)
        {
            InputDevice device;
            if (layout.Contains("Mouse")) device = new Mouse();
            else if (layout.Contains("Keyboard")) device = new Keyboard();
            else if (layout.Contains("DualShock") || layout.Contains("DualSense")) device = new DualShock.DualShockGamepad();
            else if (layout.Contains("SwitchPro")) device = new Switch.SwitchProControllerHID();
            else if (layout.Contains("Gamepad") || layout.Contains("XInput")) device = new Gamepad();
            else throw new ArgumentException("Cannot find layout '" + layout + "'", nameof(layout));
            device.layout = layout;
            device.name = name ?? layout;
            AddDevice(device);
            return device;
        }

        public static TDevice AddDevice<TDevice>(string name = null) where TDevice : InputDevice, new()
        {
            var device = new TDevice();
            device.layout = typeof(TDevice).Name;
            device.name = name ?? device.layout;
            AddDevice(device);
            return device;
        }

        public static void AddDevice(InputDevice device)
        {
            if (device.added) return;
            if (device.deviceId == 0) device.deviceId = s_NextDeviceId++;
            s_Devices.Add(device);
            device.added = true;
            device.MakeCurrent();
            onDeviceChange?.Invoke(device, InputDeviceChange.Added);
        }

        public static void RemoveDevice(InputDevice device)
        {
            if (!device.added) return;
            s_Devices.Remove(device);
            device.added = false;
            device.OnRemoved();
            InputUser.OnDeviceRemoved(device);
            onDeviceChange?.Invoke(device, InputDeviceChange.Removed);
        }

        // Input given between frames belongs to the next frame (as Unity reads input at the start of a frame):
        // an action pressed now reports WasPressedThisFrame in its own callbacks and during that frame only.
        internal static int inputFrame => Time.frameCount + 1;
        internal static int s_CallbackDepth;
        // the frame that the input queries answer for: the input's own frame while its callbacks run
        internal static int currentFrame => s_CallbackDepth > 0 ? inputFrame : Time.frameCount;

        internal static IEnumerable<InputDevice> AllDevices => s_Devices;

        // ---- stand-in-only host API ----

        // The player presses (or moves) the control bound to the action: the value is set (a button reads 1),
        // started (on the first press) and performed are raised. Nothing happens when the action is disabled; returns whether it acted.
        public static bool Press(InputAction action, object value = null) => action.SimulatePress(value);

        // The player lets go: canceled is raised and the value goes back to its default.
        public static bool Release(InputAction action) => action.SimulateRelease();

        // The interactive rebinding that has been started (null if none).
        public static InputActionRebindingExtensions.RebindingOperation pendingRebind => s_PendingRebind;

        // The player actuates the control at this path (e.g. "<Keyboard>/q") while a rebinding waits: the rebinding
        // completes on it (or cancels, if it is the canceling control). Returns false when nothing waits or the control is excluded.
        public static bool CompletePendingRebind(string controlPath) => s_PendingRebind != null && s_PendingRebind.OnControlActuated(controlPath);
    }

    public class InputControl
    {
        public string name { get; internal set; }
        public string layout { get; internal set; }
        public InputDevice device { get; internal set; }
        public string path => device == null || device == this ? "/" + name : device.path + "/" + name;
        public override string ToString() => layout + ":" + path;
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        internal TValue m_Value;
        public TValue ReadValue() => m_Value;
    }

    public class InputDevice : InputControl
    {
        public int deviceId { get; internal set; }
        public bool added { get; internal set; }

        public InputDevice() { device = this; }

        protected TControl AddControl<TControl>(string controlName, string controlLayout) where TControl : InputControl, new()
            => new TControl { name = controlName, layout = controlLayout, device = this };

        internal virtual void MakeCurrent() { }
        internal virtual void OnRemoved() { }

        // the last added device of a type is its current one; when it goes, another one of the type takes its place
        internal static T NextCurrent<T>(T removed) where T : InputDevice
        {
            T next = null;
            foreach (var d in InputSystem.AllDevices)
                if (d is T t && d != removed) next = t;
            return next;
        }
    }

    public class Mouse : InputDevice
    {
        private static Mouse s_Current;
        public static Mouse current { get { InputSystem.EnsureInitialized(); return s_Current; } }

        public Vector2Control position { get; }
        public Vector2Control delta { get; }

        public Mouse()
        {
            position = AddControl<Vector2Control>("position", "Vector2");
            delta = AddControl<Vector2Control>("delta", "Vector2");
        }

        public void WarpCursorPosition(Vector2 position) => this.position.m_Value = position;

        internal override void MakeCurrent() => s_Current = this;
        internal override void OnRemoved() { if (s_Current == this) s_Current = NextCurrent(this); }
    }

    public class Keyboard : InputDevice
    {
        private static Keyboard s_Current;
        public static Keyboard current { get { InputSystem.EnsureInitialized(); return s_Current; } }

        internal override void MakeCurrent() => s_Current = this;
        internal override void OnRemoved() { if (s_Current == this) s_Current = NextCurrent(this); }
    }

    public class Gamepad : InputDevice
    {
        private static Gamepad s_Current;
        public static Gamepad current { get { InputSystem.EnsureInitialized(); return s_Current; } }

        internal override void MakeCurrent() => s_Current = this;
        internal override void OnRemoved() { if (s_Current == this) s_Current = NextCurrent(this); }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class Vector2Control : InputControl<Vector2> { }
}

namespace UnityEngine.InputSystem.DualShock
{
    public class DualShockGamepad : Gamepad { }
}

namespace UnityEngine.InputSystem.Switch
{
    public class SwitchProControllerHID : Gamepad { }
}

namespace UnityEngine.InputSystem.LowLevel
{
    public static class InputState
    {
        // sets the state of the control, as an input event for it would
        public static void Change<TValue>(InputControl<TValue> control, TValue value) where TValue : struct
        {
            control.m_Value = value;
        }
    }
}
