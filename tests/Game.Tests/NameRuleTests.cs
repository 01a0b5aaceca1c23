/*
 * Checks that name length counts "가" as two units, and how the special-character check answers two
 * names.
 */
using Xunit;

public class NameRuleTests
{
	[Fact]
	public void NameLengthCountsHangulTwiceAndSymbolsAreRejected()
	{
		Assert.Equal(4, CommonUtility.GetStringBytesLength("ab가"));
		Assert.False(CommonUtility.IsSpecialCharacter("hero!"));
		Assert.True(CommonUtility.IsSpecialCharacter("hero가1"));
	}
}
