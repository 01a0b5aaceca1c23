/*
 * Keeps the addresses of the auth, game, ranking and log servers plus three lists of pending
 * requests, and each Send method builds one request packet and queues it as a ServerRequest. The
 * auth calls post to the auth URL, and their acks fill in the other three hosts and ports, so
 * game, ranking and log calls only reach a real address after an auth ack has arrived. Most calls
 * share one list and will not start while any request in it is unfinished; they answer at once
 * with a FailedNotReceived ack instead. Server-state and log calls queue on their own lists
 * without that check. Update must be called repeatedly to advance every pending request and drop
 * finished ones, and UnInit returns everything to the pre-auth state.
 */
using System;
using System.Collections.Generic;
using Network.Packets;
using JsonFx.Json;

namespace Network {
    /// <summary>
    /// Lives as a single shared instance, so all callers share the same addresses and pending
    /// lists.
    /// </summary>
    public class ServerRequestManager : Util.MonoSingleton<ServerRequestManager> {
        /// <summary>
        /// Fixed auth address, used by authServerUrl only when the environment override is absent.
        /// </summary>
        private readonly string auth_server_host_ = "auth.game-server.example";
        /// <summary>
        /// Paired with the host above to form the default auth URL.
        /// </summary>
        private readonly int auth_server_port_ = 36941;
        /// <summary>
        /// Stays empty until an auth ack arrives; SendServerStateReq treats an empty value as "not
        /// authenticated yet" and sends nothing.
        /// </summary>
        private string game_server_host_ = string.Empty;
        /// <summary>
        /// Zero until an auth ack sets it, as with the other ports below.
        /// </summary>
        private int game_server_port_ = 0;
        /// <summary>
        /// Filled from the same auth ack as the game server address.
        /// </summary>
        private string ranking_server_host_ = string.Empty;
        private int ranking_server_port_ = 0;
        /// <summary>
        /// Filled from the same auth ack; log requests use it without checking that it was set.
        /// </summary>
        private string log_server_host_ = string.Empty;
        private int log_server_port_ = 0;
        /// <summary>
        /// Kept apart from the shared list so that state polling never blocks, and is never blocked
        /// by, the one-at-a-time requests.
        /// </summary>
        private List<Network.ServerRequest> server_state_request_list_ = new List<ServerRequest>();
        /// <summary>
        /// Shared by all auth, game and ranking requests; one unfinished entry here makes every
        /// other Send method that checks this list fail at once.
        /// </summary>
        private List<Network.ServerRequest> server_request_list_ = new List<ServerRequest>();
        /// <summary>
        /// Log requests queue here with no limit on how many are pending together.
        /// </summary>
        private List<Network.ServerRequest> log_request_list_ = new List<ServerRequest>();

        #region property
        public string authServerUrl {
            get {
                return Environment.GetEnvironmentVariable("GAME_AUTH_SERVER_URL") ?? string.Format("http://{0}:{1}", auth_server_host_, auth_server_port_);
            }
        }

        public string gameServerUrl {
            get {
                return string.Format("http://{0}:{1}", game_server_host_, game_server_port_);
            }
        }

        public string rankingServerUrl {
            get {
                return string.Format("http://{0}:{1}", ranking_server_host_, ranking_server_port_);
            }
        }

        public string logServerUrl {
            get {
                return string.Format("http://{0}:{1}", log_server_host_, log_server_port_);
            }
        }
        #endregion

        #region public
        /// <summary>
        /// Nothing to prepare, because the lists are created when the fields are initialised.
        /// </summary>
        public void Init() {
        }

        /// <summary>
        /// Returns to the state before any auth ack: addresses are blanked and every pending
        /// request on all three lists is disposed and removed.
        /// </summary>
        public void UnInit() {
            this.game_server_host_ = string.Empty;
            this.game_server_port_ = 0;
            this.ranking_server_host_ = string.Empty;
            this.ranking_server_port_ = 0;
            this.log_server_host_ = string.Empty;
            this.log_server_port_ = 0;
            // A predicate that always returns true lets RemoveAll dispose each entry and empty the
            // list in one pass.
            server_state_request_list_.RemoveAll(v =>
            {
                v.Dispose();
                return true;
            });
            server_request_list_.RemoveAll(v =>
            {
                v.Dispose();
                return true;
            });
            log_request_list_.RemoveAll(v =>
            {
                v.Dispose();
                return true;
            });
        }

        /// <summary>
        /// Guest auth against the auth server, sending a version and a guest ID; a successful ack
        /// also stores the game, ranking and log addresses for later calls.
        /// </summary>
        public void SendGuestAuthDevReq(string guest_id, string version, System.Action<GuestAuthDevAck> on_result) {
            // The check covers requests from any Send method on the shared list, not just earlier
            // auth calls.
            if (server_request_list_.Exists(v => !v.isDone)) {
                // Answers synchronously with a locally built ack, so the caller gets an answer
                // even though nothing was sent.
                on_result(new GuestAuthDevAck() { errorType = ServerErrorType.FailedNotReceived });
            } else {
                var packet = new GuestAuthDevReq();
                packet.version = version;
                packet.guestID = guest_id;
                // The response callback stores the addresses before calling on_result, so the
                // handler can call the game server straight away.
                server_request_list_.Add(new ServerRequest(authServerUrl, packet, (ack_param) => {
                    var ack = ack_param as GuestAuthDevAck;
                    // If the response is not a GuestAuthDevAck, the cast gives null, and then no
                    // address is stored and on_result is not called.
                    if (null != ack && null != on_result) {
                        this.game_server_host_ = ack.gameServerHost;
                        this.game_server_port_ = ack.gameServerPort;
                        this.ranking_server_host_ = ack.rankingServerHost;
                        this.ranking_server_port_ = ack.rankingServerPort;
                        this.log_server_host_ = ack.logServerHost;
                        this.log_server_port_ = ack.logServerPort;
                        on_result(ack);
                    }
                }));
            }
        }

        /// <summary>
        /// Same flow as SendGuestAuthDevReq but with a GuestAuthReq packet and a GuestAuthAck
        /// reply.
        /// </summary>
        public void SendGuestAuthReq(string guest_id, string version, System.Action<GuestAuthAck> on_result) {
            if (server_request_list_.Exists(v => !v.isDone)) {
                on_result(new GuestAuthAck() { errorType = ServerErrorType.FailedNotReceived });
            } else {
                var packet = new GuestAuthReq();
                packet.version = version;
                packet.guestID = guest_id;
                // The request goes to authServerUrl; the game, ranking and log addresses do not
                // need to be known yet.
                server_request_list_.Add(new ServerRequest(authServerUrl, packet, (ack_param) => {
                    var ack = ack_param as GuestAuthAck;
                    if(null != ack && null != on_result) {
                        this.game_server_host_ = ack.gameServerHost;
                        this.game_server_port_ = ack.gameServerPort;
                        this.ranking_server_host_ = ack.rankingServerHost;
                        this.ranking_server_port_ = ack.rankingServerPort;
                        this.log_server_host_ = ack.logServerHost;
                        this.log_server_port_ = ack.logServerPort;
                        on_result(ack);
                    }
                }));
            }
        }

        /// <summary>
        /// Auth with a Google Play ID; the gate, the address capture and the callback behave as in
        /// the guest auth calls.
        /// </summary>
        public void SendGooglePlayAuthReq(string google_play_id, string version, System.Action<GooglePlayAuthAck> on_result) {
            if (server_request_list_.Exists(v => !v.isDone)) {
                on_result(new GooglePlayAuthAck() { errorType = ServerErrorType.FailedNotReceived });
            } else {
                var packet = new GooglePlayAuthReq();
                packet.version = version;
                packet.googleID = google_play_id;
                server_request_list_.Add(new ServerRequest(authServerUrl, packet, (ack_param) => {
                    var ack = ack_param as GooglePlayAuthAck;
                    if (null != ack && null != on_result) {
                        this.game_server_host_ = ack.gameServerHost;
                        this.game_server_port_ = ack.gameServerPort;
                        this.ranking_server_host_ = ack.rankingServerHost;
                        this.ranking_server_port_ = ack.rankingServerPort;
                        this.log_server_host_ = ack.logServerHost;
                        this.log_server_port_ = ack.logServerPort;
                        on_result(ack);
                    }
                }));
            }
        }

        /// <summary>
        /// Auth with a Game Center ID; same flow as the other auth calls, differing only in the
        /// packet type and ID field.
        /// </summary>
        public void SendGameCenterAuthReq(string game_center_id, string version, System.Action<GameCenterAuthAck> on_result) {
            if (server_request_list_.Exists(v => !v.isDone)) {
                on_result(new GameCenterAuthAck() { errorType = ServerErrorType.FailedNotReceived });
            } else {
                var packet = new GameCenterAuthReq();
                packet.version = version;
                packet.gameCenterID = game_center_id;
                server_request_list_.Add(new ServerRequest(authServerUrl, packet, (ack_param) => {
                    var ack = ack_param as GameCenterAuthAck;
                    if (null != ack && null != on_result) {
                        this.game_server_host_ = ack.gameServerHost;
                        this.game_server_port_ = ack.gameServerPort;
                        this.ranking_server_host_ = ack.rankingServerHost;
                        this.ranking_server_port_ = ack.rankingServerPort;
                        this.log_server_host_ = ack.logServerHost;
                        this.log_server_port_ = ack.logServerPort;
                        on_result(ack);
                    }
                }));
            }
        }
        
        /// <summary>
        /// Asks the game server for its state on behalf of user_id, and works only after an auth
        /// ack has supplied the game host.
        /// </summary>
        public void SendServerStateReq(int user_id, System.Action<ServerStateAck> on_result) {
            // When no host is known the call returns without queueing anything and without calling
            // on_result.
            if (string.IsNullOrEmpty(this.game_server_host_)) {
                return;
            }
            var packet = new ServerStateReq();
            packet.userID = user_id;
            // No busy check here, so several state requests may be pending at once, and they never
            // hold up the shared list.
            server_state_request_list_.Add(new ServerRequest(gameServerUrl, packet, (ack_param) => {
                var ack = ack_param as ServerStateAck;
                if(null != ack && null != on_result) {
                    on_result(ack);
                }
            }));
        }

        /// <summary>
        /// Game-server login for user_id; it is gated on the shared list like the auth calls.
        /// </summary>
        public void SendAccountLoginReq(int user_id, System.Action<AccountLoginAck> on_result) {
            if (server_request_list_.Exists(v => !v.isDone)) {
                on_result(new AccountLoginAck() { errorType = ServerErrorType.FailedNotReceived });
            } else {
                var packet = new AccountLoginReq();
                packet.userID = user_id;
                // Uses gameServerUrl as it is at send time, so an auth ack must have arrived first
                // for this to reach a real host.
                server_request_list_.Add(new ServerRequest(gameServerUrl, packet, (ack_param) => {
                    var ack = ack_param as AccountLoginAck;
                    if (null != ack && null != on_result) {
                        on_result(ack);
                    }
                }));
            }
        }

        /// <summary>
        /// Requests reward data for user_id from the game server, one at a time through the shared
        /// list.
        /// </summary>
        public void SendDownloadRewardInfoReq(int user_id, System.Action<DownloadRewardDataAck> on_result) {
            if (server_request_list_.Exists(v => !v.isDone)) {
                on_result(new DownloadRewardDataAck() { errorType = ServerErrorType.FailedNotReceived });
            } else {
                var packet = new DownloadRewardDataReq();
                packet.userID = user_id;
                server_request_list_.Add(new ServerRequest(gameServerUrl, packet, (ack_param) => {
                    var ack = ack_param as DownloadRewardDataAck;
                    if (null != ack && null != on_result) {
                        on_result(ack);
                    }
                }));
            }
        }

        /// <summary>
        /// Sends userData for user_id to the game server, gated on the shared list.
        /// </summary>
        public void SendSaveUserDataReq(int user_id, string userData, System.Action<SaveUserDataAck> on_result) {
            if (server_request_list_.Exists(v => !v.isDone)) {
                on_result(new SaveUserDataAck() { errorType = ServerErrorType.FailedNotReceived });
            } else {
                var packet = new SaveUserDataReq();
                packet.userID = user_id;
                packet.userData = userData;
                server_request_list_.Add(new ServerRequest(gameServerUrl, packet, (ack_param) => {
                    var ack = ack_param as SaveUserDataAck;
                    if (null != ack && null != on_result) {
                        on_result(ack);
                    }
                }));
            }
        }

        /// <summary>
        /// Links google_id to user_id on the game server; same gate and callback pattern.
        /// </summary>
        public void SendLinkGooglePlusIDReq(int user_id, string google_id, System.Action<LinkGooglePlusIDAck> on_result) {
            if (server_request_list_.Exists(v => !v.isDone)) {
                on_result(new LinkGooglePlusIDAck() { errorType = ServerErrorType.FailedNotReceived });
            } else {
                var packet = new LinkGooglePlusIDReq();
                packet.userID = user_id;
                packet.googleID = google_id;
                server_request_list_.Add(new ServerRequest(gameServerUrl, packet, (ack_param) => {
                    var ack = ack_param as LinkGooglePlusIDAck;
                    if (null != ack && null != on_result) {
                        on_result(ack);
                    }
                }));
            }
        }

        /// <summary>
        /// Redeems coupon_id for user_id through the game server; same gate and callback pattern.
        /// </summary>
        public void SendCouponRewardReq(int user_id, string coupon_id, System.Action<CouponRewardAck> on_result) {
            if (server_request_list_.Exists(v => !v.isDone)) {
                on_result(new CouponRewardAck() { errorType = ServerErrorType.FailedNotReceived });
            } else {
                var packet = new CouponRewardReq();
                packet.userID = user_id;
                packet.couponID = coupon_id;
                server_request_list_.Add(new ServerRequest(gameServerUrl, packet, (ack_param) => {
                    var ack = ack_param as CouponRewardAck;
                    if (null != ack && null != on_result) {
                        on_result(ack);
                    }
                }));
            }
        }

        /// <summary>
        /// The first of the ranking-server calls; its packet carries no fields, and it still waits
        /// on the shared list like the game calls.
        /// </summary>
        public void SendDownloadRankingSeasonInfoReq(System.Action<DownloadRankingSeasonInfoAck> on_result) {
            if (server_request_list_.Exists(v => !v.isDone)) {
                on_result(new DownloadRankingSeasonInfoAck() { errorType = ServerErrorType.FailedNotReceived });
            } else {
                var packet = new DownloadRankingSeasonInfoReq();
                // rankingServerUrl is empty-hosted until an auth ack arrives.
                server_request_list_.Add(new ServerRequest(rankingServerUrl, packet, (ack_param) => {
                    var ack = ack_param as DownloadRankingSeasonInfoAck;
                    if (null != ack && null != on_result) {
                        on_result(ack);
                    }
                }));
            }
        }

        /// <summary>
        /// Sends a score of the given RankType under rank_key to the ranking server.
        /// </summary>
        public void SendUpdateRankReq(RankType type, int score, RankRecordKeyData rank_key, System.Action<UpdateRankAck> on_result) {
            if (server_request_list_.Exists(v => !v.isDone)) {
                on_result(new UpdateRankAck() { errorType = ServerErrorType.FailedNotReceived });
            } else {
                var packet = new UpdateRankReq();
                packet.type = type;
                packet.score = score;
                packet.rankKey = rank_key;
                server_request_list_.Add(new ServerRequest(rankingServerUrl, packet, (ack_param) => {
                    var ack = ack_param as UpdateRankAck;
                    if (null != ack && null != on_result) {
                        on_result(ack);
                    }
                }));
            }
        }

        /// <summary>
        /// Fetches ranking data for rank_key from the ranking server.
        /// </summary>
        public void SendDownloadRankingDataReq(RankRecordKeyData rank_key, System.Action<DownloadRankingDataAck> on_result) {
            if (server_request_list_.Exists(v => !v.isDone)) {
                on_result(new DownloadRankingDataAck() { errorType = ServerErrorType.FailedNotReceived });
            } else {
                var packet = new DownloadRankingDataReq();
                packet.rankKey = rank_key;
                server_request_list_.Add(new ServerRequest(rankingServerUrl, packet, (ack_param) => {
                    var ack = ack_param as DownloadRankingDataAck;
                    if (null != ack && null != on_result) {
                        on_result(ack);
                    }
                }));
            }
        }

        /// <summary>
        /// Fetches earlier-season ranking data for rank_key, sending the season names in
        /// lastSeasonNameList.
        /// </summary>
        public void SendDownloadPrevRankDataReq(RankRecordKeyData rank_key, List<string> season_name_list, System.Action<DownloadPrevRankDataAck> on_result) {
            if (server_request_list_.Exists(v => !v.isDone)) {
                on_result(new DownloadPrevRankDataAck() { errorType = ServerErrorType.FailedNotReceived });
            } else {
                var packet = new DownloadPrevRankDataReq();
                packet.rankKey = rank_key;
                packet.lastSeasonNameList = season_name_list;
                server_request_list_.Add(new ServerRequest(rankingServerUrl, packet, (ack_param) => {
                    var ack = ack_param as DownloadPrevRankDataAck;
                    if (null != ack && null != on_result) {
                        on_result(ack);
                    }
                }));
            }
        }
        
        /// <summary>
        /// The first of the log calls; these all skip the busy check and the host check and queue
        /// on log_request_list_, so they can be sent while other requests are pending.
        /// </summary>
        public void SendUserLoginLogReq(int user_id, List<EquipmentLogData> equipment_list, List<AbilityLogData> ability_list, bool first_login, int user_level, int user_gold, int user_cash, System.Action<UserLoginLogAck> on_result) {
            var packet = new UserLoginLogReq();
            packet.userID = user_id;
            packet.equipmentList = equipment_list;
            packet.abilityList = ability_list;
            packet.firstLogin = first_login;
            packet.userLevel = user_level;
            packet.userGold = user_gold;
            packet.userCash = user_cash;
            // on_result runs only if the response casts to UserLoginLogAck; otherwise the result
            // is dropped silently.
            log_request_list_.Add(new ServerRequest(logServerUrl, packet, (ack_param) => {
                var ack = ack_param as UserLoginLogAck;
                if (null != ack && null != on_result) {
                    on_result(ack);
                }
            }));
        }

        /// <summary>
        /// Billing log: payment details and receipt plus the user's level, gold and cash at that
        /// moment.
        /// </summary>
        public void SendBillingLogReq(int user_id, string billing_type, int billing_pay, string billing_market, int billing_count, bool first_login, string receipt, int user_level, int user_gold, int user_cash, System.Action<BillingLogAck> on_result) {
            var packet = new BillingLogReq();
            packet.userID = user_id;
            packet.billingType = billing_type;
            packet.billingPay = billing_pay;
            packet.billingMarket = billing_market;
            packet.billingCount = billing_count;
            packet.firstLogin = first_login;
            packet.receipt = receipt;
            packet.userLevel = user_level;
            packet.userGold = user_gold;
            packet.userCash = user_cash;
            log_request_list_.Add(new ServerRequest(logServerUrl, packet, (ack_param) => {
                var ack = ack_param as BillingLogAck;
                if (null != ack && null != on_result) {
                    on_result(ack);
                }
            }));
        }

        /// <summary>
        /// Dungeon play log: the result flags, the four item-use flags and the user's level, gold
        /// and cash.
        /// </summary>
        public void SendDungeonPlayLogReq(int user_id, string dungeon_type, string dungeon_id, bool dungeon_clear, bool dungeon_fail, bool dungeon_restore,
                                          bool user_item_1, bool user_item_2, bool user_item_3, bool user_item_4, int user_level, int user_gold, int user_cash, System.Action<DungeonPlayLogAck> on_result) {
            var packet = new DungeonPlayLogReq();
            packet.userID = user_id;
            packet.dungeonType = dungeon_type;
            packet.dungeonID = dungeon_id;
            packet.dungeonClear = dungeon_clear;
            packet.dungeonFail = dungeon_fail;
            packet.dungeonRestore = dungeon_restore;
            packet.useItem_1 = user_item_1;
            packet.useItem_2 = user_item_2;
            packet.useItem_3 = user_item_3;
            packet.useItem_4 = user_item_4;
            packet.userLevel = user_level;
            packet.userGold = user_gold;
            packet.userCash = user_cash;
            log_request_list_.Add(new ServerRequest(logServerUrl, packet, (ack_param) => {
                var ack = ack_param as DungeonPlayLogAck;
                if (null != ack && null != on_result) {
                    on_result(ack);
                }
            }));
        }

        /// <summary>
        /// Equipment log: equipment type, subtype, level and the success flag.
        /// </summary>
        public void SendEquipmentLogReq(int user_id, string equipment_type, string equipment_subtype, int equipment_level, bool success, int user_level, int user_gold, int user_cash, System.Action<EquipmentLogAck> on_result) {
            var packet = new EquipmentLogReq();
            packet.userID = user_id;
            packet.equipmentType = equipment_type;
            packet.equipmentSubType = equipment_subtype;
            packet.equipmentLevel = equipment_level;
            packet.success = success;
            packet.userLevel = user_level;
            packet.userGold = user_gold;
            packet.userCash = user_cash;
            log_request_list_.Add(new ServerRequest(logServerUrl, packet, (ack_param) => {
                var ack = ack_param as EquipmentLogAck;
                if (null != ack && null != on_result) {
                    on_result(ack);
                }
            }));
        }

        /// <summary>
        /// Ability log: ability type, subtype and level.
        /// </summary>
        public void SendAbilityLogReq(int user_id, string ability_type, string ability_subtype, int ability_level, int user_level, int user_gold, int user_cash, System.Action<AbilityLogAck> on_result) {
            var packet = new AbilityLogReq();
            packet.userID = user_id;
            packet.abilityType = ability_type;
            packet.abilitySubType = ability_subtype;
            packet.abilityLevel = ability_level;
            packet.userLevel = user_level;
            packet.userGold = user_gold;
            packet.userCash = user_cash;
            log_request_list_.Add(new ServerRequest(logServerUrl, packet, (ack_param) => {
                var ack = ack_param as AbilityLogAck;
                if (null != ack && null != on_result) {
                    on_result(ack);
                }
            }));
        }

        /// <summary>
        /// Shop purchase log with the buy type.
        /// </summary>
        public void SendShopLogReq(int user_id, string buy_type, int user_level, int user_gold, int user_cash, System.Action<ShopLogAck> on_result) {
            var packet = new ShopLogReq();
            packet.userID = user_id;
            packet.buyType = buy_type;
            packet.userLevel = user_level;
            packet.userGold = user_gold;
            packet.userCash = user_cash;
            log_request_list_.Add(new ServerRequest(logServerUrl, packet, (ack_param) => {
                var ack = ack_param as ShopLogAck;
                if (null != ack && null != on_result) {
                    on_result(ack);
                }
            }));
        }

        /// <summary>
        /// Mission log with the mission type and ID.
        /// </summary>
        public void SendMissionLogReq(int user_id, string mission_type, int mission_id, int user_level, int user_gold, int user_cash, System.Action<MissionLogAck> on_result) {
            var packet = new MissionLogReq();
            packet.userID = user_id;
            packet.missionType = mission_type;
            packet.missionID = mission_id;
            packet.userLevel = user_level;
            packet.userGold = user_gold;
            packet.userCash = user_cash;
            log_request_list_.Add(new ServerRequest(logServerUrl, packet, (ack_param) => {
                var ack = ack_param as MissionLogAck;
                if (null != ack && null != on_result) {
                    on_result(ack);
                }
            }));
        }

        /// <summary>
        /// Crash log carrying platform, version, log type, message and stack trace, sent on the
        /// same unchecked log path.
        /// </summary>
        public void SendCrashDumpLogReq(int user_id, string platform, string version, string log_type, string log_string, string stack_trace, System.Action<CrashDumpLogAck> on_result) {
            var packet = new CrashDumpLogReq();
            packet.userID = user_id;
            packet.platform = platform;
            packet.version = version;
            packet.logType = log_type;
            packet.logString = log_string;
            packet.stackTrace = stack_trace;
            log_request_list_.Add(new ServerRequest(logServerUrl, packet, (ack_param) => {
                var ack = ack_param as CrashDumpLogAck;
                if (null != ack && null != on_result) {
                    on_result(ack);
                }
            }));
        }

        /// <summary>
        /// Must be called regularly, since requests advance only through OnUpdate here; the lists
        /// are handled in order: state, shared, then log.
        /// </summary>
        public void Update() {
            // OnUpdate runs before isDone is read, so a request that finishes during this call is
            // removed during the same call.
            server_state_request_list_.RemoveAll(v => {
                v.OnUpdate();
                return v.isDone;
            });
            // Removing finished entries here is what clears the gate checked by the shared-list
            // Send methods.
            server_request_list_.RemoveAll(v => {
                v.OnUpdate();
                return v.isDone;
            });
            log_request_list_.RemoveAll(v => {
                v.OnUpdate();
                return v.isDone;
            });
        }
        #endregion

        #region override
        /// <summary>
        /// The singleton's reset hook does the same work as UnInit.
        /// </summary>
        public override void ResetInfo() {
            this.UnInit();
        }
        #endregion
    }
}
