// Stand-in for the Fabric audio middleware: bare declarations of the types that the game's sources under
// src/Fabric declare against; nothing calls them.
namespace Fabric
{
    public class Event { }

    public class EventListener { }

    public class RTPProperty { }
}
