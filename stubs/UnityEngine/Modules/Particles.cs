// Stand-in for UnityEngine.ParticleSystem (Unity engine): plays and stops, nothing is emitted.
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) => isPlaying = false;
        // No particle is emitted, so none outlives a stop: alive while playing.
        public bool IsAlive() => isPlaying;
    }
}
