using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void SplashShowsThenLoginLoadsAndAGuestIsOfferedToCreateACharacter()
	{
		Play.Start();
		Assert.True(Play.Until(() => Play.Shows("Panel CI"), 1f), Play.Screen());
		Assert.True(Play.Until(() => Play.Shows("Panel Login"), 6f), Play.Screen());
		Assert.True(Play.Until(() => Play.Shows("Panel MessageBox")), Play.Screen());
		Play.Send("Panel MessageBox", "OnOK");
		Assert.True(Play.Until(() => Program.FindActive("Button Create Character") != null), Play.Screen());
	}
}
