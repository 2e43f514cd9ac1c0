// Stands in for namespaces that the scripts only name in a `using` (a translation library, an extensions package and
// the engine's networking module). Plain stand-ins, empty: nothing is used from them. An empty namespace is not
// emitted into an assembly, so this file is compiled with the scripts (src/Game.csproj) rather than into Stubs.
namespace I18N.DotNet { }
namespace Ixtato.Extensions { }
namespace UnityEngine.Networking { }
