/*
 * Checks that every value of Network.ServerErrorType has an error-code entry in the loaded game
 * data.
 */
using Xunit;

public class DataTests
{
	[Fact]
	public void EveryTableLoadsUpToTheLastOneErrorCode()
	{
		foreach (Network.ServerErrorType error in System.Enum.GetValues(typeof(Network.ServerErrorType)))
			Assert.NotNull(GameData.instance.GetErrorCodeData(error));
	}
}
