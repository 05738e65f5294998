// Stand-in for UnityEngine.Rendering.SortingGroup (Unity engine): holds its sorting layer and order; nothing is drawn.
namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }
}
