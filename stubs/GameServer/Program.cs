// Stand-in for the game's servers (auth, game, ranking, log): the command line, `--port <n>` (0 = a free port) `--data <dir>`.
using GameServer;

int port = 5080;
string data = Path.Combine(Path.GetTempPath(), "game-server-data");
for (int i = 0; i + 1 < args.Length; i += 2)
{
	switch (args[i])
	{
		case "--port": port = int.Parse(args[i + 1]); break;
		case "--data": data = Path.GetFullPath(args[i + 1]); break;
		default: throw new ArgumentException("unknown argument " + args[i]);
	}
}

var server = Server.Start(port, data);
Console.WriteLine($"GameServer listening on {server.Url} (data: {data})");
Thread.Sleep(Timeout.Infinite);
