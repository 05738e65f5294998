// Stand-in for UnityEngine animation types (Unity engine): Animator, AnimatorStateInfo, RuntimeAnimatorController, AnimatorOverrideController, StateMachineBehaviour: parameters are stored, nothing animates and animation events do not fire by themselves.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal int nameHash;
        internal string stateName;
        public int shortNameHash => nameHash;
        public bool IsName(string name) => stateName == name;
    }

    public class Animator : Behaviour
    {
        // Parameters live in a holder owned by this animator: an instantiated copy starts with its own, as parameters are not serialized.
        class Parameters
        {
            internal Animator owner;
            internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
            internal readonly Dictionary<string, int> ints = new Dictionary<string, int>();
            internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
            internal readonly HashSet<string> triggers = new HashSet<string>();
            internal readonly List<string> triggerLog = new List<string>();
            internal string currentState;
        }
        Parameters parameters;
        Parameters P => parameters != null && ReferenceEquals(parameters.owner, this) ? parameters : parameters = new Parameters { owner = this };

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        public void SetTrigger(string name) { P.triggers.Add(name); P.triggerLog.Add(name); }
        public void ResetTrigger(string name) => P.triggers.Remove(name);
        public void SetBool(string name, bool value) => P.bools[name] = value;
        public bool GetBool(string name) => P.bools.TryGetValue(name, out var v) && v;
        public void SetInteger(string name, int value) => P.ints[name] = value;
        public int GetInteger(string name) => P.ints.TryGetValue(name, out var v) ? v : 0;
        public void SetFloat(string name, float value) => P.floats[name] = value;
        public float GetFloat(string name) => P.floats.TryGetValue(name, out var v) ? v : 0f;

        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime) => P.currentState = stateName;
        public void CrossFade(string stateName, float normalizedTransitionDuration) => P.currentState = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { stateName = P.currentState, nameHash = StringToHash(P.currentState ?? "") };
        public static int StringToHash(string name) => name.GetHashCode();

        // Advances nothing: there is no state machine; triggers stay set until reset, as when no transition consumes them.
        public void Update(float deltaTime) { }
        public void Rebind() { P.bools.Clear(); P.ints.Clear(); P.floats.Clear(); P.triggers.Clear(); P.currentState = null; }

        // Stand-in only: what the game has set, for the host and the tests.
        public bool IsTriggerSet(string name) => P.triggers.Contains(name);
        public IReadOnlyList<string> GetTriggersSet() => P.triggerLog;
        public string GetCurrentStateName() => P.currentState;
        // Stand-in only: how many times it was switched on (in Unity each time starts its default clip again).
        public int TimesEnabled { get; private set; }
        internal override void OnEnableInternal() => TimesEnabled++;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
