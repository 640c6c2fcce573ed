// Stand-in for the Unity engine's UI namespace: the scripts only name it in a using line.
namespace UnityEngine.UI
{
    // The namespace needs a type to exist for other assemblies; nothing uses this one.
    internal static class NamespaceMarker
    {
    }
}
