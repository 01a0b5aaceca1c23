/*
 * End-to-end tests that drive the game's UI from the first screen to a created character, using
 * Play to start the game, send UI messages and poll the screen, and Play.Server.Store to read or
 * change server state. Most tests begin with Play.Start and then wait on panels with Play.Until,
 * passing Play.Screen() as the failure message so a failed wait shows what was on screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Start, terms, log in, create a character and enter the game, from a new device.
public class StartTests
{
	static bool OK()
	{
		Play.Send("Panel MessageBox", "OnOK");
		return false;
	}

	static bool Offers(string button)
	{
		// Waits until the named object is active in the scene, not merely present.
		return Play.Until(() => Program.FindActive(button) != null);
	}

	static void TypeName(string name)
	{
		// Sets the input's text directly, then sends Create, which runs the same name checks a
		// typed name would.
		Program.FindActive("Panel CreateCharacter/Tab Name/Input Name").GetComponent<UIInput>().value = name;
		Play.Send("Panel CreateCharacter/Tab Name/Button Create", "OnClick");
	}

	[Fact]
	public void SplashShowsThenLoginLoadsAndAGuestIsOfferedToCreateACharacter()
	{
		Play.Start();
		Assert.True(Play.Until(() => Play.Shows("Panel CI"), 1f), Play.Screen());
		// The splash must appear within 1 second, and Login within 6 seconds after that.
		Assert.True(Play.Until(() => Play.Shows("Panel Login"), 6f), Play.Screen());
		Play.OKGoogleLoginFailed();
		Assert.True(Offers("Button Create Character"), Play.Screen());
		Play.Wait(1f);
		// A second of waiting checks that no late message box appears once a guest is offered
		// character creation.
		Assert.False(Play.Shows("Panel MessageBox"), Play.Screen());
	}

	[Fact]
	public void AgreeingToBothTermsLoadsLoginAndASecondStartGoesStraightOn()
	{
		// The singletons come from CI's prefabs, as for the tests that start there (they outlive a test).
		Play.Start();
		EngineLoop.LoadScene("Policy");
		Assert.True(Play.Until(() => Play.Shows("Panel Policy")), Play.Screen());
		Play.Send("Panel Policy", "OnCheckService");
		// With only the service terms checked, Login must not load within 2 seconds; both terms
		// are needed.
		Assert.False(Play.Until(() => Play.Shows("Panel Login"), 2f));
		Play.Send("Panel Policy", "OnCheckPrivate");
		Assert.True(Play.Until(() => Play.Shows("Panel Login")), Play.Screen());

		// Loading Policy again goes straight to Login because both terms were agreed.
		EngineLoop.LoadScene("Policy");
		Assert.True(Play.Until(() => Play.Shows("Panel Login")), Play.Screen());
	}

	[Fact]
	public void SignedInWithGoogleTheLoginGoesThroughGooglePlayAuth()
	{
		Play.Start(googleAccount: "alice");
		Assert.True(Offers("Button Create Character"), Play.Screen());
		Assert.DoesNotContain("failed_google_login", Play.Screen());
		// The account is stored with the Google ID that the server derives from the local token
		// for the signed-in account.
		Assert.Contains(Play.Server.Store.ReadState().accounts, a => a.googleID == GameServer.Server.GoogleSub("local-token:alice"));
	}

	[Fact]
	public void AServerExpectingAnotherVersionShowsItsError()
	{
		Play.Start();
		GameServer.Settings settings = Play.Server.Store.ReadSettings();
		settings.version = "9.9.9";
		Play.Server.Store.WriteSettings(settings);
		try
		{
			// Either outcome order is accepted: the version error may come first, or the
			// Google-login failure must be dismissed before it shows.
			Assert.True(Play.Until(() => Play.Screen().Contains("error_failedinvalidversion") || (Play.Screen().Contains("failed_google_login") && OK())), Play.Screen());
		}
		finally
		{
			// The finally block puts the server's version back to 1.0.0 even when the wait fails,
			// since the settings are written to the shared store.
			settings.version = "1.0.0";
			Play.Server.Store.WriteSettings(settings);
		}
	}

	[Fact]
	public void TheSecondAvatarAfterItsVideoAndACheckedNameCreateTheCharacterWhichEntersTheGameAfterARestart()
	{
		Play.Start();
		Play.OKGoogleLoginFailed();
		Assert.True(Offers("Button Create Character"), Play.Screen());
		Play.Send("Button Create Character", "OnClick");
		Assert.True(Play.Until(() => Play.Shows("Panel CreateCharacter")), Play.Screen());
		// Avatar 2's toggle is absent until its ad video has played.
		Assert.Null(Program.FindActive("Panel CreateCharacter/Tab Avatar/Avatar 2/Toggle Avatar 2"));
		Play.Send("Panel CreateCharacter/Tab Avatar/Avatar 2/Button Ads 2", "OnClick");
		Assert.True(Play.Until(() => Program.FindActive("Panel CreateCharacter/Tab Avatar/Avatar 2/Toggle Avatar 2") != null, 3f), Play.Screen());
		Play.Send("Panel CreateCharacter/Tab Avatar/Avatar 2/Toggle Avatar 2", "OnClick");
		Play.Send("Panel CreateCharacter/Tab Avatar/Button Select Avatar", "OnClick");
		// Each bad name (empty, 17 letters, a symbol, a reserved word) shows its own message, and
		// no character is made, so no weapon is equipped.
		foreach ((string name, string message) in new[] { ("", "popup_message_18_2"), ("abcdefghijklmnopq", "popup_message_18_3"), ("ab#c", "popup_message_18_4"), ("xadminx", "popup_message_18_5") })
		{
			TypeName(name);
			Assert.True(Play.Until(() => Play.Screen().Contains(message), 2f), name + "\n" + Play.Screen());
			Play.Send("Panel MessageBox", "OnOK");
			Assert.Null(GameInfo.equipWeapon);
		}
		TypeName("Hero");
		Assert.True(Play.Until(() => Play.Shows("Panel Tutorial")), Play.Screen());
		// A new character starts with 10000 gold and the avatar picked above.
		Assert.Equal(10000, Play.Count(CurrencyType.Gold));
		Assert.NotNull(GameInfo.equipWeapon);
		Assert.Equal(31002, GameInfo.equipAvatar.id);

		Play.Restart();
		Assert.True(Play.Shows("Panel Tutorial"), Play.Screen());
		// After the restart the server logs a login for this user with firstLogin false.
		Assert.True(Play.Until(() => Play.Server.Store.ReadLogs().Any(l => l.Contains("UserLoginLog\",\"body\":{\"userID\":" + GameInfo.userID + ",\"firstLogin\":false"))));
	}
}
