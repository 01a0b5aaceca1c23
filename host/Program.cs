// The start: does the engine's part (first scene, frames, typed input) for the game's own classes.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		Console.WriteLine("host: not written yet");
	}
}
