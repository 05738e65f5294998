// Stand-in for UnityEngine.U2D.PixelPerfectCamera (2D Pixel Perfect package): holds its reference resolution; the pixel ratio follows the screen as the package computes it.
namespace UnityEngine.U2D
{
    public class PixelPerfectCamera : Behaviour
    {
        public int refResolutionX { get; set; } = 320;
        public int refResolutionY { get; set; } = 180;
        public int pixelRatio => Mathf.Max(1, Mathf.Min(Screen.width / refResolutionX, Screen.height / refResolutionY));
    }
}
