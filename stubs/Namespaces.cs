// Stands in for namespaces that the scripts only name in a `using` (a translation library, an extensions package and
// the engine's networking module). Plain stand-ins: an empty namespace is not emitted into the assembly, so each
// holds one internal marker class and nothing else.
namespace I18N.DotNet { internal static class NamespaceMarker { } }
namespace Ixtato.Extensions { internal static class NamespaceMarker { } }
namespace UnityEngine.Networking { internal static class NamespaceMarker { } }
