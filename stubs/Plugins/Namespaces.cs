// Stands in for the BetterJSON and Utils namespaces of plug-ins the game imports with `using` but
// takes nothing from: the namespaces only need to exist.
namespace BetterJSON { internal class NamespaceMarker { } }
namespace Utils { internal class NamespaceMarker { } }
