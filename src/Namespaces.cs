// Namespaces that src imports (GameDataRecords.cs, MissionSystem.cs) and that hold no types.
namespace Stores
{
}

namespace Network.Protocols.Game
{
}
