// Stand-in for the namespace UnityEngine.UIElements (Unity engine): named by a `using` in the game, no type of it is used.
namespace UnityEngine.UIElements
{
    internal static class NamespaceMarker { }
}
