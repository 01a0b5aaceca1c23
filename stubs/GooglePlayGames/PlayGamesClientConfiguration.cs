// Stand-in for Google Play Games' PlayGamesClientConfiguration and its Builder (headless); nothing is configured.
namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public delegate void InvitationReceivedDelegate(object invitation, bool shouldAutoAccept);
		public delegate void MatchDelegate(object match, bool shouldAutoLaunch);

		public class Builder
		{
			/// <summary>
			/// Drops the delegate; the real Builder keeps it for Build.
			/// </summary>
			public Builder WithInvitationDelegate(InvitationReceivedDelegate invitationDelegate)
			{
				return this;
			}

			public Builder WithMatchDelegate(MatchDelegate matchDelegate)
			{
				return this;
			}

			public Builder RequireGooglePlus()
			{
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}
