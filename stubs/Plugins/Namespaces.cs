// Stands in for the Utils namespace of a plug-in the game imports with `using` but takes nothing
// from: the namespace only needs to exist.
namespace Utils { internal class NamespaceMarker { } }
