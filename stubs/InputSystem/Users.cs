// Stand-in for UnityEngine.InputSystem.Users.InputUser, UnityEngine.InputSystem.PlayerInput and UnityEngine.InputSystem.UI.InputSystemUIInputModule (Unity Input System package): a user holds its paired devices and active control scheme; PlayerInput owns one user, starting on "Keyboard&Mouse" with the keyboard and mouse, and switches scheme when the host calls SwitchCurrentControlScheme.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Users;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem.Users
{
    public struct InputUser : IEquatable<InputUser>
    {
        private sealed class UserData
        {
            public uint id;
            public readonly List<InputDevice> devices = new List<InputDevice>();
            public InputControlScheme? scheme;
        }

        private static readonly List<UserData> s_Users = new List<UserData>();
        private static uint s_NextId = 1;
        private readonly UserData m_Data;

        private InputUser(UserData data) { m_Data = data; }

        public static ReadOnlyArray<InputUser> all
        {
            get
            {
                var users = new InputUser[s_Users.Count];
                for (int i = 0; i < users.Length; i++) users[i] = new InputUser(s_Users[i]);
                return new ReadOnlyArray<InputUser>(users);
            }
        }

        public bool valid => m_Data != null && s_Users.Contains(m_Data);
        public uint id => m_Data?.id ?? 0;
        public InputControlScheme? controlScheme => m_Data?.scheme;
        public ReadOnlyArray<InputDevice> pairedDevices => new ReadOnlyArray<InputDevice>(m_Data == null ? new InputDevice[0] : m_Data.devices.ToArray());

        // pairs the device with the user; an invalid user (default) means a new user
        public static InputUser PerformPairingWithDevice(InputDevice device, InputUser user = default)
        {
            if (!user.valid)
            {
                var data = new UserData { id = s_NextId++ };
                s_Users.Add(data);
                user = new InputUser(data);
            }
            if (device != null && !user.m_Data.devices.Contains(device)) user.m_Data.devices.Add(device);
            return user;
        }

        internal void ActivateControlScheme(string schemeName) => m_Data.scheme = new InputControlScheme(schemeName);
        internal void UnpairDevices() => m_Data.devices.Clear();
        internal void UnpairDevicesAndRemoveUser() { m_Data.devices.Clear(); s_Users.Remove(m_Data); }

        internal static void OnDeviceRemoved(InputDevice device)
        {
            foreach (var u in s_Users) u.devices.Remove(device);
        }

        public bool Equals(InputUser other) => m_Data == other.m_Data;
        public override bool Equals(object obj) => obj is InputUser other && Equals(other);
        public override int GetHashCode() => m_Data?.GetHashCode() ?? 0;
        public static bool operator ==(InputUser a, InputUser b) => a.Equals(b);
        public static bool operator !=(InputUser a, InputUser b) => !a.Equals(b);
        public override string ToString() => valid ? "User #" + id : "<Invalid>";
    }
}

namespace UnityEngine.InputSystem
{
    public class PlayerInput : MonoBehaviour
    {
        private const string KeyboardMouseScheme = "Keyboard&Mouse";

        private InputUser m_User;

        public event Action<PlayerInput> onControlsChanged;

        public InputUser user { get { EnsureUser(); return m_User; } }
        public string currentControlScheme => user.controlScheme?.name;
        public ReadOnlyArray<InputDevice> devices => user.pairedDevices;

        // Switches to the scheme with these devices (the host calls it when the player picks up another device).
        public bool SwitchCurrentControlScheme(string controlScheme, params InputDevice[] devices)
        {
            var u = user;
            u.UnpairDevices();
            foreach (var d in devices) InputUser.PerformPairingWithDevice(d, u);
            u.ActivateControlScheme(controlScheme);
            onControlsChanged?.Invoke(this);
            return true;
        }

        private void Awake() => EnsureUser();

        private void OnDestroy()
        {
            if (m_User.valid) m_User.UnpairDevicesAndRemoveUser();
        }

        private void EnsureUser()
        {
            if (m_User.valid) return;
            m_User = InputUser.PerformPairingWithDevice(Keyboard.current);
            InputUser.PerformPairingWithDevice(Mouse.current, m_User);
            m_User.ActivateControlScheme(KeyboardMouseScheme);
        }
    }
}

namespace UnityEngine.InputSystem.UI
{
    // the game only names this namespace in usings; its input module is placed in scenes as a plain component
    public class InputSystemUIInputModule : MonoBehaviour { }
}
