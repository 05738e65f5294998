// Stand-in for Cinemachine (Cinemachine package): virtual camera, noise, confiner and lens as state holders; the camera is not driven.
using System;

namespace Cinemachine
{
    using UnityEngine;

    public sealed class DocumentationSortingAttribute : Attribute
    {
        public enum Level { Undoc, API, UserRef }
        public DocumentationSortingAttribute(Level category) { }
    }

    [Serializable]
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public abstract class CinemachineComponentBase : MonoBehaviour { }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain = 1f;
        public float m_FrequencyGain = 1f;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens = new LensSettings { OrthographicSize = 5f };
        public Transform Follow { get; set; }
        public Transform LookAt { get; set; }
        // The pipeline's components sit on the camera's object or its hidden child.
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponentInChildren<T>(true);
    }

    public class CinemachineConfiner : MonoBehaviour
    {
        public Collider2D m_BoundingShape2D;
        public bool m_ConfineScreenEdges = true;
        /// <summary>
        /// The body is empty here; Cinemachine clears the confiner's cached path.
        /// </summary>
        public void InvalidatePathCache() { }
    }
}
