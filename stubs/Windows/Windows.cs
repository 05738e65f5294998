// Stand-in for the namespace UnityEngine.Windows (Unity engine): named by a `using` in the game, no type of it is used.
namespace UnityEngine.Windows
{
    internal static class NamespaceMarker { }
}
