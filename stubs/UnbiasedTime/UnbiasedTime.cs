// Stand-in for the UnbiasedTime plugin (headless): the machine's clock.
using System;

public class UnbiasedTime
{
	public static readonly UnbiasedTime Instance = new UnbiasedTime();

	public DateTime Now()
	{
		return DateTime.Now;
	}
}
