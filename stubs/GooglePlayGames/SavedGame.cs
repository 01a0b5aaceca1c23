// Stand-in for Google Play Games' GooglePlayGames.BasicApi.SavedGame namespace (headless): only the namespace that src imports.
namespace GooglePlayGames.BasicApi.SavedGame
{
	public interface ISavedGameClient
	{
	}
}
