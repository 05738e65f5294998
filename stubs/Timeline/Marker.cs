// Stand-in for UnityEngine.Timeline (Timeline package): Marker, the base of timeline markers, with its time.
namespace UnityEngine.Timeline
{
    public interface IMarker { double time { get; set; } }

    public abstract class Marker : ScriptableObject, IMarker
    {
        [SerializeField] private double m_Time;
        public double time { get => m_Time; set => m_Time = value; }
    }
}
