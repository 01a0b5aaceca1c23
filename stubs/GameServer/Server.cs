// Stand-in for the game's servers (auth, game, ranking, log) and Google's token-info address: HTTP on loopback, one answer per path, from the data folder's state.
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class Server
	{
		// RankType by its int value, as the client indexes rankData and rankList.
		static readonly string[] rankTypes = { "AreaRecord", "Level", "Reborn" };
		static readonly HashSet<string> logPaths = new()
		{
			"/Collect/UserLoginLog", "/Collect/BillingLog", "/Collect/DungeonPlayLog", "/Collect/EquipmentLog",
			"/Collect/AbilityLog", "/Collect/ShopLog", "/Collect/MissionLog", "/Collect/CrashDumpLog",
		};
		// Every key AccountData.LoadFromJsonText reads, all null: LitJson throws on an absent key, and a null
		// keeps the defaults the client has just loaded, so this is a fresh account.
		const string freshUserData = "{\"tutorialClear\":null,\"userID\":null,\"userName\":null,\"rebornCount\":null,"
			+ "\"level\":null,\"exp\":null,\"serialNumberCount\":null,\"billingCount\":null,\"lastSaveTime\":null,"
			+ "\"currency\":null,\"rechargeData\":null,\"equipSlot\":null,\"itemInventory\":null,\"rankRecordInventory\":null,"
			+ "\"missionInventory\":null,\"dungeonClearInventory\":null,\"advertisementInvnetory\":null}";

		static readonly JsonSerializerOptions replyOptions = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		readonly HttpListener listener = new();
		readonly object gate = new();

		public int Port { get; }
		/// <summary>The base URL, e.g. for GAME_AUTH_SERVER_URL.</summary>
		public string Url => "http://127.0.0.1:" + Port;
		public Store Store { get; }

		Server(int port, string dataDir)
		{
			Port = port;
			Store = new Store(dataDir);
			listener.Prefixes.Add($"http://127.0.0.1:{port}/");
			listener.Prefixes.Add($"http://localhost:{port}/");
			listener.Start();
			new Thread(Loop) { IsBackground = true }.Start();
		}

		/// <summary>Starts serving; port 0 picks a free loopback port.</summary>
		public static Server Start(int port, string dataDir) => new Server(port == 0 ? FreePort() : port, dataDir);

		public static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		/// <summary>Changes the state between requests, so that no request's write undoes the change.</summary>
		public void EditState(Action<State> edit)
		{
			lock (gate)
			{
				State state = Store.ReadState();
				edit(state);
				Store.WriteState(state);
			}
		}

		void Loop()
		{
			while (true)
			{
				Handle(listener.GetContext());
			}
		}

		void Handle(HttpListenerContext context)
		{
			int status = 200;
			string reply;
			try
			{
				string path = context.Request.Url.AbsolutePath;
				object ack;
				if (path == "/oauth2/v3/tokeninfo")
				{
					string sub = GoogleSub(context.Request.QueryString["access_token"]);
					ack = sub == null ? "invalid_token" : new { sub };
				}
				else
				{
					// The body is "json=" and the raw JSON, not form-encoded.
					string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
					JsonNode req = JsonNode.Parse(body.StartsWith("json=") ? body.Substring(5) : body);
					lock (gate)
					{
						ack = Answer(path, req);
					}
				}
				// A string is an error: Google's token-info refusal or an unknown path.
				status = ack == null ? 404 : ack is string ? 400 : 200;
				reply = JsonSerializer.Serialize(ack is string || ack == null ? new { error = ack ?? "no such path" } : ack, replyOptions);
			}
			catch (Exception e)
			{
				status = 500;
				reply = JsonSerializer.Serialize(new { error = e.Message }, replyOptions);
			}
			try
			{
				context.Response.StatusCode = status;
				context.Response.ContentType = "application/json; charset=utf-8";
				context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(reply));
				context.Response.Close();
			}
			catch (Exception)
			{
				// The client went away (it sends retries without cancelling earlier attempts).
			}
		}

		// Google's token-info: the sign-in stand-in's token "local-token:<account>" gives a stable numeric sub.
		public static string GoogleSub(string token)
		{
			const string prefix = "local-token:";
			if (token == null || !token.StartsWith(prefix))
			{
				return null;
			}
			ulong hash = BitConverter.ToUInt64(SHA256.HashData(Encoding.UTF8.GetBytes(token.Substring(prefix.Length))));
			return "1" + hash.ToString("D20");
		}

		object Answer(string path, JsonNode req)
		{
			if (logPaths.Contains(path))
			{
				Store.AppendLog(path, req);
				return Ok();
			}
			Settings settings = Store.ReadSettings();
			State state = Store.ReadState();
			object ack = path switch
			{
				_ when settings.closed => Fail("FailedCloseServer"),
				"/Auth/GuestAuth" or "/Auth/GuestAuth_Dev" => Auth(settings, state, req, "guestID", a => a.guestID, (a, id) => { }),
				"/Auth/GooglePlayAuth" => Auth(settings, state, req, "googleID", a => a.googleID, (a, id) => a.googleID = id),
				"/Auth/GameCenterAuth" => Auth(settings, state, req, "gameCenterID", a => a.gameCenterID, (a, id) => a.gameCenterID = id),
				"/Game/AccountLogin" => Game(state, req, a => new { errorType = "Success", userData = a.userData ?? freshUserData }),
				"/Game/SaveUserData" => Game(state, req, a =>
				{
					a.userData = (string)req["userData"];
					return Ok();
				}),
				"/Game/DownloadRewardData" => Game(state, req, a =>
					new { errorType = "Success", rewardList = state.gifts.Remove(a.userID, out var gifts) ? gifts : new List<JsonNode>() }),
				"/Game/CouponReward" => Game(state, req, a => Coupon(settings, state, a, (string)req["couponID"])),
				"/Game/LinkGooglePlusID" => Game(state, req, a => LinkGoogle(state, a, (string)req["googleID"])),
				"/Game/ServerState" => Game(state, req, a => Blocked(settings, a) != null ? Fail("FailedBlockUser") : Ok()),
				"/Ranking/DownloadRankingSeasonInfo" => new { errorType = "Success", settings.seasonName, settings.closeTime },
				"/Ranking/UpdateRank" => Ranking(state, req, a => UpdateRank(settings, state, a, req)),
				"/Ranking/DownloadRankingData" => Ranking(state, req, a => RankingData(settings, state, a, (int)req["min"], (int)req["max"])),
				"/Ranking/DownloadPrevRankData" => Ranking(state, req, a => PrevRankData(state, a, req["lastSeasonNameList"].AsArray())),
				_ => null,
			};
			Store.WriteState(state);
			return ack;
		}

		static object Ok() => new { errorType = "Success" };

		static object Fail(string errorType) => new { errorType };

		object AuthAck(string errorType, Account account, string blockTime) => new
		{
			errorType,
			gameServerHost = "127.0.0.1",
			gameServerPort = Port,
			rankingServerHost = "127.0.0.1",
			rankingServerPort = Port,
			logServerHost = "127.0.0.1",
			logServerPort = Port,
			blockTime,
			userID = account?.userID ?? 0,
			guestID = account?.guestID ?? "",
		};

		// An unknown guest gets a new account; an unknown Google or Game Center ID gets a new account linked to it.
		object Auth(Settings settings, State state, JsonNode req, string field, Func<Account, string> key, Action<Account, string> link)
		{
			string id = (string)req[field] ?? "";
			if ((string)req["version"] != settings.version)
			{
				return AuthAck("FailedInvalidVersion", null, "");
			}
			if (field != "guestID" && id == "")
			{
				return AuthAck("FailedGoogleAccess", null, "");
			}
			Account account = id == "" ? null : state.accounts.Find(a => key(a) == id);
			if (account == null)
			{
				account = new Account { userID = NewUserID(state), guestID = Guid.NewGuid().ToString("N") };
				link(account, id);
				state.accounts.Add(account);
			}
			string until = Blocked(settings, account);
			return until != null ? AuthAck("FailedBlockUser", account, until) : AuthAck("Success", account, "");
		}

		// Random rather than counted: the client keeps its cached save when the userID matches, so IDs of
		// two data folders should not meet.
		static int NewUserID(State state)
		{
			int id;
			do
			{
				id = Random.Shared.Next(100000000, 1000000000);
			}
			while (state.accounts.Exists(a => a.userID == id));
			return id;
		}

		// Read as the client reads it: a time without zone is local time.
		static string Blocked(Settings settings, Account account) =>
			settings.blockedUsers.TryGetValue(account.userID, out string until)
			&& DateTime.Parse(until, System.Globalization.CultureInfo.InvariantCulture) > DateTime.Now ? until : null;

		static object Game(State state, JsonNode req, Func<Account, object> answer) => ForUser(state, (int)req["userID"], answer);

		static object Ranking(State state, JsonNode req, Func<Account, object> answer) => ForUser(state, (int)req["rankKey"]["userID"], answer);

		static object ForUser(State state, int userID, Func<Account, object> answer)
		{
			Account account = state.accounts.Find(a => a.userID == userID);
			return account == null ? Fail("FailedSaveInvalidUserID") : answer(account);
		}

		static object Coupon(Settings settings, State state, Account account, string code)
		{
			if (code == null || !settings.coupons.TryGetValue(code, out JsonArray items))
			{
				return Fail("FailedInvalidCoupon");
			}
			if (state.couponUses.TryGetValue(code, out var users) && users.Contains(account.userID))
			{
				return Fail("FailedUsedCoupon");
			}
			if (!state.couponUses.ContainsKey(code))
			{
				state.couponUses[code] = new List<int>();
			}
			state.couponUses[code].Add(account.userID);
			return new { errorType = "Success", rewardItemList = items };
		}

		static object LinkGoogle(State state, Account account, string googleID)
		{
			if (string.IsNullOrEmpty(googleID))
			{
				return Fail("FailedGoogleAccess");
			}
			if (state.accounts.Exists(a => a.googleID == googleID && a != account))
			{
				// That Google account plays another account; signing in again (to CI) switches to it.
				return Fail("FailedDifferentGoogleAccount");
			}
			if (account.googleID != "" && account.googleID != googleID)
			{
				return Fail("FailedOtherGoogleAccountLinked");
			}
			account.googleID = googleID;
			return Ok();
		}

		// Enums come as names (JsonFx) or numbers.
		static string RankTypeName(JsonNode type) =>
			type.GetValueKind() == JsonValueKind.Number ? rankTypes[(int)type] : Array.Find(rankTypes, t => t == (string)type) ?? throw new ArgumentException("rank type " + type);

		static Dictionary<int, RankEntry> Table(State state, string season, string type) =>
			state.rankings.TryGetValue(season ?? "", out var types) && types.TryGetValue(type, out var table) ? table : new();

		// Best first; equal scores by userID, so the order is stable.
		static List<KeyValuePair<int, RankEntry>> Sorted(Dictionary<int, RankEntry> table) =>
			table.OrderByDescending(e => e.Value.score).ThenBy(e => e.Key).ToList();

		static object UpdateRank(Settings settings, State state, Account account, JsonNode req)
		{
			string type = RankTypeName(req["type"]);
			if (!state.rankings.ContainsKey(settings.seasonName))
			{
				state.rankings[settings.seasonName] = new();
			}
			var types = state.rankings[settings.seasonName];
			if (!types.ContainsKey(type))
			{
				types[type] = new();
			}
			RankEntry entry = types[type].GetValueOrDefault(account.userID) ?? new RankEntry();
			entry.name = (string)req["rankKey"]["name"] ?? "";
			entry.score = Math.Max(entry.score, (int)req["score"]);
			types[type][account.userID] = entry;
			return new { errorType = "Success", settings.seasonName, entry.score };
		}

		// Own rank counts from 1 (shown as is; -1 when unranked); rows min..max of the list.
		static object RankingData(Settings settings, State state, Account account, int min, int max)
		{
			var rankData = new List<object>();
			var rankList = new List<object>();
			foreach (string type in rankTypes)
			{
				var sorted = Sorted(Table(state, settings.seasonName, type));
				int index = sorted.FindIndex(e => e.Key == account.userID);
				rankList.Add(sorted.Skip(min).Take(max - min + 1).Select(e => new { userID = e.Key, e.Value.score, e.Value.name }));
				rankData.Add(new { type, rank = index < 0 ? -1 : index + 1, count = sorted.Count, score = index < 0 ? 0 : sorted[index].Value.score });
			}
			return new { errorType = "Success", rankData, rankList };
		}

		// Entry i is rank type i in the season named at i; ranks count from 0 here (the client adds 1), -1 when unranked.
		static object PrevRankData(State state, Account account, JsonArray seasons)
		{
			var rankData = new List<object>();
			for (int i = 0; i < Math.Min(seasons.Count, rankTypes.Length); ++i)
			{
				var sorted = Sorted(Table(state, (string)seasons[i], rankTypes[i]));
				int index = sorted.FindIndex(e => e.Key == account.userID);
				rankData.Add(new { type = rankTypes[i], rank = index, count = sorted.Count, score = index < 0 ? 0 : sorted[index].Value.score });
			}
			return new { errorType = "Success", rankData };
		}
	}
}
