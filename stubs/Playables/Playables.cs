// Stand-in for UnityEngine.Playables (Unity engine) and UnityEngine.PropertyName: Playable, PlayableDirector (a state holder, the timeline does not play by itself), the notification interfaces and flags.
using System;

namespace UnityEngine
{
    public struct PropertyName : IEquatable<PropertyName>
    {
        internal int id;
        public PropertyName(string name) { id = name == null ? 0 : name.GetHashCode(); }
        public static bool IsNullOrEmpty(PropertyName prop) => prop.id == 0;
        public bool Equals(PropertyName other) => id == other.id;
        public override bool Equals(object other) => other is PropertyName p && Equals(p);
        public override int GetHashCode() => id;
        public static bool operator ==(PropertyName lhs, PropertyName rhs) => lhs.id == rhs.id;
        public static bool operator !=(PropertyName lhs, PropertyName rhs) => lhs.id != rhs.id;
        public static implicit operator PropertyName(string name) => new PropertyName(name);
    }
}

namespace UnityEngine.Playables
{
    [Flags]
    public enum NotificationFlags { TriggerInEditMode = 1, Retroactive = 2, TriggerOnce = 4 }

    public interface INotification { PropertyName id { get; } }
    public interface INotificationReceiver { void OnNotify(Playable origin, INotification notification, object context); }
    public interface INotificationOptionProvider { NotificationFlags flags { get; } }

    public struct Playable { }

    public enum PlayState { Paused = 0, Playing = 1 }

    public class PlayableAsset : ScriptableObject
    {
        public virtual double duration => 0d;
    }

    public class PlayableDirector : Behaviour
    {
        public PlayableAsset playableAsset { get; set; }
        public double time { get; set; }
        public double duration => playableAsset != null ? playableAsset.duration : 0d;
        public PlayState state { get; private set; }
        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        public void Play() { state = PlayState.Playing; played?.Invoke(this); }
        public void Play(PlayableAsset asset) { playableAsset = asset; Play(); }
        public void Pause() { state = PlayState.Paused; paused?.Invoke(this); }
        public void Resume() { state = PlayState.Playing; }
        public void Stop() { state = PlayState.Paused; time = 0d; stopped?.Invoke(this); }
        /// <summary>
        /// Does nothing in this stub, whereas Unity's PlayableDirector.Evaluate evaluates the
        /// timeline's graph at the current time.
        /// </summary>
        public void Evaluate() { }
    }
}
