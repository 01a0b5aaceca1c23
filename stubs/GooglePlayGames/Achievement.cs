// Stand-in for Google Play Games' Achievement (headless): unlocked at 100 percent.
namespace GooglePlayGames.BasicApi
{
	public class Achievement
	{
		public Achievement(string id, double percent)
		{
			Id = id;
			Percent = percent;
		}

		public string Id { get; private set; }
		public double Percent { get; private set; }
		public bool IsUnlocked { get { return Percent >= 100.0; } }
	}
}
