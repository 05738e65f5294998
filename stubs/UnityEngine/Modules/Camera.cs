// Stand-in for UnityEngine camera and canvas types (Unity engine): Camera (Camera.main, screen/world conversions about its position at the screen's centre), Canvas, CanvasGroup: state holders, nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // every camera made, in the order made (as FindObjectsOfType would find them), so that Camera.main needs no search
        static readonly List<Camera> made = new List<Camera>();
        public Camera() { made.RemoveAll(c => c.destroyed); made.Add(this); }
        public static Camera main =>
            made.FirstOrDefault(c => !c.destroyed && c.gameObject.inLoadedScene && c.isActiveAndEnabled && c.CompareTag("MainCamera"));

        public float orthographicSize { get; set; } = 5f;
        public Color backgroundColor { get; set; }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        // About the camera's position, the camera at the screen's centre, a screen pixel to a world unit (the stand-in's camera
        // follows no one, so the scene's whole layout stays on the screen); a screen point's depth is its distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + position.x - pixelWidth * 0.5f, c.y + position.y - pixelHeight * 0.5f, c.z + position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(pixelWidth * 0.5f + position.x - c.x, pixelHeight * 0.5f + position.y - c.y, position.z - c.z);
        }
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 p = ScreenToWorldPoint(pos);
            return new Ray(new Vector3(p.x, p.y, transform.position.z), Vector3.forward);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int targetDisplay { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
