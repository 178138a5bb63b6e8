// The namespaces that MainLoop.cs and MainLoopFlight.cs import. The classes they once held are in
// the global namespace, so both are left empty.

namespace SailboatCommons
{
}

namespace EnumHelpers
{
}
