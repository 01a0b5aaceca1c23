// Stand-in for the game's servers (auth, game, ranking, log): settings and state, kept as JSON files in the data folder.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>settings.json: read on every request, so editing it takes effect at once.</summary>
	public class Settings
	{
		/// <summary>The client version accepted at auth (the game's Application.version).</summary>
		public string version = "1.0.0";
		public string seasonName = "Season 1";
		/// <summary>ISO time, sent as is; the client parses it with DateTime.Parse.</summary>
		public string closeTime = "";
		/// <summary>Maintenance: auth, game and ranking requests get FailedCloseServer.</summary>
		public bool closed;
		/// <summary>userID → end of the block (ISO time); blocked while that time is ahead.</summary>
		public Dictionary<int, string> blockedUsers = new();
		/// <summary>Coupon code → reward items ({type, itemId, grade, count}), once per user.</summary>
		public Dictionary<string, JsonArray> coupons = new();
	}

	public class Account
	{
		public int userID;
		public string guestID = "";
		public string googleID = "";
		public string gameCenterID = "";
		/// <summary>The last saved userData; null until the game saves.</summary>
		public string userData;
	}

	public class RankEntry
	{
		public string name = "";
		public int score;
	}

	/// <summary>state.json: everything the server keeps; the logs go to logs.jsonl beside it.</summary>
	public class State
	{
		public List<Account> accounts = new();
		/// <summary>season → rank type name → userID → best score.</summary>
		public Dictionary<string, Dictionary<string, Dictionary<int, RankEntry>>> rankings = new();
		/// <summary>userID → gifts waiting ({rewardType, rewardItemList}); sent once, then dropped.</summary>
		public Dictionary<int, List<JsonNode>> gifts = new();
		/// <summary>coupon code → users who used it.</summary>
		public Dictionary<string, List<int>> couponUses = new();
	}

	public class Store
	{
		static readonly JsonSerializerOptions options = new()
		{
			IncludeFields = true, WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
		};
		readonly string dir;

		public Store(string dataDir)
		{
			dir = dataDir;
			Directory.CreateDirectory(dir);
			if (!File.Exists(Path("settings.json")))
			{
				WriteSettings(new Settings { closeTime = DateTime.UtcNow.AddDays(7).ToString("yyyy-MM-ddTHH:mm:ssZ") });
			}
		}

		string Path(string name) => System.IO.Path.Combine(dir, name);

		T Read<T>(string name) where T : new() =>
			File.Exists(Path(name)) ? JsonSerializer.Deserialize<T>(File.ReadAllText(Path(name)), options) : new T();

		// Written aside and moved in, so that a reader never sees half a file.
		void Write<T>(string name, T value)
		{
			File.WriteAllText(Path(name + ".tmp"), JsonSerializer.Serialize(value, options));
			File.Move(Path(name + ".tmp"), Path(name), true);
		}

		public Settings ReadSettings() => Read<Settings>("settings.json");
		public void WriteSettings(Settings settings) => Write("settings.json", settings);
		public State ReadState() => Read<State>("state.json");
		public void WriteState(State state) => Write("state.json", state);

		/// <summary>logs.jsonl, one entry ({time, path, body}) a line.</summary>
		public string[] ReadLogs() => File.Exists(Path("logs.jsonl")) ? File.ReadAllLines(Path("logs.jsonl")) : new string[0];

		public void AppendLog(string path, JsonNode body) =>
			File.AppendAllText(Path("logs.jsonl"), new JsonObject { ["time"] = DateTime.UtcNow.ToString("o"), ["path"] = path, ["body"] = body }.ToJsonString() + "\n");
	}
}
