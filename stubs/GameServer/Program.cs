// Stand-in for the game's servers (auth, game, ranking, log): serves HTTP on loopback.
Console.WriteLine("GameServer stand-in: not written yet");
