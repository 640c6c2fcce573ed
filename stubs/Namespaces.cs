// Stand-in for the namespaces of the MasterAudio, InControl and QuickSave libraries (plain, for running the scripts without Unity): only `using` lines name them.
// A namespace with no type is not written into the library, so each holds one internal marker.
namespace DarkTonic.MasterAudio
{
    internal static class NamespaceMarker
    {
    }
}

namespace InControl
{
    internal static class NamespaceMarker
    {
    }
}

namespace CI.QuickSave
{
    internal static class NamespaceMarker
    {
    }
}
