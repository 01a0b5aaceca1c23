// Namespaces that src imports (GameData.2.cs, MissionSystem.cs) and that hold no types.
namespace Stores
{
}

namespace Network.Protocols.Game
{
}
