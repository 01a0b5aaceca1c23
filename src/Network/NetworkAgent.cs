using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
    /// <summary>
    /// 네트워크 에이전트(네트워크 관리자)
    /// </summary>
    public class NetworkAgent : Util.MonoSingleton<NetworkAgent>
    {
        /// <summary>
        /// 상태 종류
        /// </summary>
        public enum StateType : int
        {
            SocialInit = 0,             //소셜 네트워크 초기화
            SocialAuth,                 //소셜 네트워크 인증
            ConnectAuth,                //서버 연결 인증
            AccountLogin,               //계정 로그인
            DownloadRewardInfo,         //보상 정보 다운로드
            DownloadRankingSeasonInfo,  //랭킹 시즌 정보 다운로드
            DownloadRankingData,        //랭킹 데이터 다운로드
        }

        /// <summary>
        /// 서버 상태 체크 재시도 시간
        /// </summary>
        private float check_server_state_time_ = 60.0f;

        /// <summary>
        /// 초기화
        /// </summary>
        public void Init()
        {

        }

        /// <summary>
        /// 해제
        /// </summary>
        public void UnInit()
        {
            // This also stops the server state poll and any login chain still in progress.
            StopAllCoroutines();
        }

        /// <summary>
        /// 갱신
        /// </summary>
        public void Update()
        {

        }

        /// <summary>
        /// 저장 요청
        /// </summary>
        /// <param name="userData">사용자 데이터</param>
        /// <param name="on_result">결과 처리 대리자</param>
        public void SaveUserData(string userData, System.Action<Packets.SaveUserDataAck> on_result)
        {
            var server_request_manager = Util.MonoSingleton<ServerRequestManager>.Instance;
            server_request_manager.SendSaveUserDataReq(GameInfo.userID, userData, (ack) =>
            {
                ProcessErrorRequest(ack);
                if (on_result != null)
                {
                    on_result(ack);
                }
            });
        }

        /// <summary>
        /// 랭킹 갱신 요청
        /// </summary>
        /// <param name="type">랭킹 항목 종류</param>
        /// <param name="score">스코어</param>
        /// <param name="rank_key">랭킹 기록 키 정보</param>
        /// <param name="on_result">결과 처리 대리자</param>
        public void UpdateRanking(RankType type, int score, RankRecordKeyData rank_key, System.Action<Packets.UpdateRankAck> on_result)
        {
            var server_request_manager = Util.MonoSingleton<ServerRequestManager>.Instance;
            server_request_manager.SendUpdateRankReq(type, score, rank_key, (ack) =>
            {
                ProcessErrorRequest(ack);

                // rank_key must not be null, because its fields are read inside the callback.
                // Only a reply the server accepted carries the score.
                if (ack.errorType == ServerErrorType.Success)
                {
                    RankingManager.Instance.UpdateMyRankData(type, rank_key.userID, rank_key.name, ack.score);
                }

                if (on_result != null)
                {
                    on_result(ack);
                }
            });
        }

        /// <summary>
        /// 이전 랭킹 데이터 다운로드 요청
        /// </summary>
        /// <param name="rank_key">랭킹 기록 키 정보</param>
        /// <param name="season_name_list">시즌 이름 리스트</param>
        /// <param name="on_result">결과 처리 대리자</param>
        public void DownloadPrevRankData(RankRecordKeyData rank_key, List<string> season_name_list, System.Action<Packets.DownloadPrevRankDataAck> on_result)
        {
            var server_request_manager = Util.MonoSingleton<ServerRequestManager>.Instance;
            server_request_manager.SendDownloadPrevRankDataReq(rank_key, season_name_list, (ack) =>
            {
                ProcessErrorRequest(ack);

                if (on_result != null)
                {
                    on_result(ack);
                }
            });
        }

        /// <summary>
        /// 랭킹 시즌 정보 다운로드 요청
        /// </summary>
        /// <param name="on_result">결과 처리 대리자</param>
        public void DownloadRankingSeasonInfo(System.Action<Packets.DownloadRankingSeasonInfoAck> on_result)
        {
            var server_request_manager = Util.MonoSingleton<ServerRequestManager>.Instance;
            server_request_manager.SendDownloadRankingSeasonInfoReq((ack) =>
            {
                ProcessErrorRequest(ack);

                // The season close time and backups are updated only on success. Unlike the
                // startup step, this never sets refreshSeasonInfo.
                if (ack.errorType == ServerErrorType.Success)
                {
                    // DateTime.Parse throws if closeTime cannot be read, and then on_result is not
                    // called.
                    RankingManager.Instance.finishTime = System.DateTime.Parse(ack.closeTime);

                    //시즌 정보가 갱신 되었을 경우
                    for (int i = 0; i < (int)RankType.Max; ++i)
                    {
                        var rank_record_data = GameInfo.GetRankRecordData((RankType)i);
                        if (rank_record_data != null && rank_record_data.lastRecordSeasonName != ack.seasonName)
                        {
                            rank_record_data.BackupToPrev();
                        }
                    }
                }

                if (on_result != null)
                {
                    on_result(ack);
                }
            });
        }

        /// <summary>
        /// 랭킹 데이터 다운로드 요청
        /// </summary>
        /// <param name="rank_key">랭킹 기록 키 정보</param>
        /// <param name="on_result">결과 처리 대리자</param>
        public void DownloadRankingData(RankRecordKeyData rank_key, System.Action<Packets.DownloadRankingDataAck> on_result)
        {
            var server_request_manager = Util.MonoSingleton<ServerRequestManager>.Instance;
            server_request_manager.SendDownloadRankingDataReq(rank_key, (ack) =>
            {
                ProcessErrorRequest(ack);

                if (ack.errorType == ServerErrorType.Success)
                {
                    RankingManager.Instance.LoadFromServerData(GameInfo.userID, GameInfo.userName, ack);
                }

                if (on_result != null)
                {
                    on_result(ack);
                }
            });
        }

        /// <summary>
        /// 구글 플러스 ID 연동 요청
        /// </summary>
        /// <param name="google_id">구글 플러스 ID</param>
        /// <param name="on_result">결과 처리 대리자</param>
        public void LinkGooglePlusID(string google_id, System.Action<Packets.LinkGooglePlusIDAck> on_result)
        {
            var server_request_manager = Util.MonoSingleton<ServerRequestManager>.Instance;
            server_request_manager.SendLinkGooglePlusIDReq(GameInfo.userID, google_id, (ack) =>
            {
                ProcessErrorRequest(ack);

                if (on_result != null)
                {
                    on_result(ack);
                }
            });
        }

        /// <summary>
        /// 쿠폰 보상 요청
        /// </summary>
        /// <param name="coupon_id">쿠폰 ID</param>
        /// <param name="on_result">결과 처리 대리자</param>
        public void CouponReward(string coupon_id, System.Action<Packets.CouponRewardAck> on_result)
        {
            var server_request_manager = Util.MonoSingleton<ServerRequestManager>.Instance;
            server_request_manager.SendCouponRewardReq(GameInfo.userID, coupon_id, (ack) =>
            {
                ProcessErrorRequest(ack);

                if (on_result != null)
                {
                    on_result(ack);
                }
            });
        }

        /// <summary>
        /// 서버 상태 체크 요청
        /// </summary>
        /// <param name="on_result">결과 처리 대리자</param>
        public void CheckServerState(System.Action<Packets.ServerStateAck> on_result)
        {
            var server_request_manager = Util.MonoSingleton<ServerRequestManager>.Instance;
            server_request_manager.SendServerStateReq(GameInfo.userID, (ack) =>
            {
                switch (ack.errorType)
                {
                    case ServerErrorType.FailedCloseServer:
                    case ServerErrorType.FailedBlockUser:
                        // Local data is saved before the dialog is shown, since confirming it
                        // reloads the CI scene.
                        GameSave.Save(true);
                        Utility.ShowErrorMessageBox(ack.errorType,
                                                    MessageBoxType.OK,
                                                    () =>
                                                    {
                                                        Util.MonoSingleton<SceneLoad>.Instance.MoveScene("CI");
                                                    });
                        break;
                }

                if (on_result != null)
                {
                    on_result(ack);
                }
            });
        }

        /// <summary>
        /// 유저 로그인 로그
        /// </summary>
        /// <param name="user_id">유저 ID</param>
        /// <param name="equipment_list">장착 아이템 리스트</param>
        /// <param name="ability_list">어빌리티 리스트</param>
        /// <param name="first_login">최초 로그인</param>
        /// <param name="user_level">유저 레벨</param>
        /// <param name="user_gold">유저 골드</param>
        /// <param name="user_cash">유저 캐시</param>
        /// <param name="on_result">결과 처리 대리자</param>
        public void UserLoginLog(int user_id, List<EquipmentLogData> equipment_list, List<AbilityLogData> ability_list, bool first_login, int user_level, int user_gold, int user_cash, System.Action<Packets.UserLoginLogAck> on_result)
        {
            var server_request_manager = Util.MonoSingleton<ServerRequestManager>.Instance;
            // Log requests bypass ProcessErrorRequest, so a failed log never triggers the fatal
            // error handling.
            server_request_manager.SendUserLoginLogReq(user_id, equipment_list, ability_list, first_login, user_level, user_gold, user_cash, on_result);
        }

        /// <summary>
        /// 결제 로그
        /// </summary>
        /// <param name="user_id">유저 ID</param>
        /// <param name="billing_type">결제 종류</param>
        /// <param name="billing_pay">과금 금액</param>
        /// <param name="billing_market">결제 마켓</param>
        /// <param name="billing_count">결제 횟수</param>
        /// <param name="first_login">최초 로그인</param>
        /// <param name="receipt">결제 정보</param>
        /// <param name="user_level">유저 레벨</param>
        /// <param name="user_gold">유저 골드</param>
        /// <param name="user_cash">유저 캐시</param>
        /// <param name="on_result">결과 처리 대리자</param>
        public void BillingLog(int user_id, string billing_type, int billing_pay, string billing_market, int billing_count, bool first_login, string receipt, int user_level, int user_gold, int user_cash, System.Action<Packets.BillingLogAck> on_result)
        {
            var server_request_manager = Util.MonoSingleton<ServerRequestManager>.Instance;
            server_request_manager.SendBillingLogReq(user_id, billing_type, billing_pay, billing_market, billing_count, first_login, receipt, user_level, user_gold, user_cash, on_result);
        }

        /// <summary>
        /// 던전 플레이 로그
        /// </summary>
        /// <param name="user_id">유저 ID</param>
        /// <param name="dungeon_type">던전 종류</param>
        /// <param name="dungeon_id">던전 ID</param>
        /// <param name="dungeon_clear">던전 클리어</param>
        /// <param name="dungeon_fail">던전 실패</param>
        /// <param name="dungeon_restore">던전 부활</param>
        /// <param name="user_item_1">아이템 사용 여부 1</param>
        /// <param name="user_item_2">아이템 사용 여부 2</param>
        /// <param name="user_item_3">아이템 사용 여부 3</param>
        /// <param name="user_item_4">아이템 사용 여부 4</param>
        /// <param name="user_level">유저 레벨</param>
        /// <param name="user_gold">유저 골드</param>
        /// <param name="user_cash">유저 캐시</param>
        /// <param name="on_result">결과 처리 대리자</param>
        public void DungeonPlayLog(int user_id, string dungeon_type, string dungeon_id, bool dungeon_clear, bool dungeon_fail, bool dungeon_restore, bool user_item_1, bool user_item_2, bool user_item_3, bool user_item_4, int user_level, int user_gold, int user_cash, System.Action<Packets.DungeonPlayLogAck> on_result)
        {
            var server_request_manager = Util.MonoSingleton<ServerRequestManager>.Instance;
            server_request_manager.SendDungeonPlayLogReq(user_id, dungeon_type, dungeon_id, dungeon_clear, dungeon_fail, dungeon_restore, user_item_1, user_item_2, user_item_3, user_item_4, user_level, user_gold, user_cash, on_result);
        }

        /// <summary>
        /// 아이템 강화 로그
        /// </summary>
        /// <param name="user_id">유저 ID</param>
        /// <param name="equipment_type">아이템 종류</param>
        /// <param name="equipment_subtype">아이템 상세 종류</param>
        /// <param name="equipment_level">아이템 레벨</param>
        /// <param name="success">강화 성공 여부</param>
        /// <param name="user_level">유저 레벨</param>
        /// <param name="user_gold">유저 골드</param>
        /// <param name="user_cash">유저 캐시</param>
        /// <param name="on_result">결과 처리 대리자</param>
        public void EquipmentLog(int user_id, string equipment_type, string equipment_subtype, int equipment_level, bool success, int user_level, int user_gold, int user_cash, System.Action<Packets.EquipmentLogAck> on_result)
        {
            var server_request_manager = Util.MonoSingleton<ServerRequestManager>.Instance;
            server_request_manager.SendEquipmentLogReq(user_id, equipment_type, equipment_subtype, equipment_level, success, user_level, user_gold, user_cash, on_result);
        }

        /// <summary>
        /// 어빌리티 오픈 로그
        /// </summary>
        /// <param name="user_id">유저 ID</param>
        /// <param name="ability_type">어빌리티 종류</param>
        /// <param name="ability_subtype">어빌리티 상세 종류</param>
        /// <param name="ability_level">어빌리티 레벨</param>
        /// <param name="user_level">유저 레벨</param>
        /// <param name="user_gold">유저 골드</param>
        /// <param name="user_cash">유저 캐시</param>
        /// <param name="on_result">결과 처리 대리자</param>
        public void AbilityLog(int user_id, string ability_type, string ability_subtype, int ability_level, int user_level, int user_gold, int user_cash, System.Action<Packets.AbilityLogAck> on_result)
        {
            var server_request_manager = Util.MonoSingleton<ServerRequestManager>.Instance;
            server_request_manager.SendAbilityLogReq(user_id, ability_type, ability_subtype, ability_level, user_level, user_gold, user_cash, on_result);
        }

        /// <summary>
        /// 구입 로그
        /// </summary>
        /// <param name="user_id">유저 ID</param>
        /// <param name="buy_type">구입 종류</param>
        /// <param name="user_level">유저 레벨</param>
        /// <param name="user_gold">유저 골드</param>
        /// <param name="user_cash">유저 캐시</param>
        /// <param name="on_result">결과 처리 대리자</param>
        public void ShopLog(int user_id, string buy_type, int user_level, int user_gold, int user_cash, System.Action<Packets.ShopLogAck> on_result)
        {
            var server_request_manager = Util.MonoSingleton<ServerRequestManager>.Instance;
            server_request_manager.SendShopLogReq(user_id, buy_type, user_level, user_gold, user_cash, on_result);
        }

        /// <summary>
        /// 미션 완료 로그
        /// </summary>
        /// <param name="user_id">유저 ID</param>
        /// <param name="mission_type">미션 종류</param>
        /// <param name="mission_id">미션 ID</param>
        /// <param name="user_level">유저 레벨</param>
        /// <param name="user_gold">유저 골드</param>
        /// <param name="user_cash">유저 캐시</param>
        /// <param name="on_result">결과 처리 대리자</param>
        public void MissionLog(int user_id, string mission_type, int mission_id, int user_level, int user_gold, int user_cash, System.Action<Packets.MissionLogAck> on_result)
        {
            var server_request_manager = Util.MonoSingleton<ServerRequestManager>.Instance;
            server_request_manager.SendMissionLogReq(user_id, mission_type, mission_id, user_level, user_gold, user_cash, on_result);
        }

        /// <summary>
        /// 크래시 덤프 로그
        /// </summary>
        /// <param name="user_id">유저 ID</param>
        /// <param name="platform">플랫폼</param>
        /// <param name="version">버전</param>
        /// <param name="log_type">에러 타입</param>
        /// <param name="log_string">로그 문자열</param>
        /// <param name="stack_trace">스택 추적 정보</param>
        /// <param name="on_result">결과 처리 대리자</param>
        public void CrashDumpLog(int user_id, string platform, string version, string log_type, string log_string, string stack_trace, System.Action<Packets.CrashDumpLogAck> on_result)
        {
            var server_request_manager = Util.MonoSingleton<ServerRequestManager>.Instance;
            server_request_manager.SendCrashDumpLogReq(user_id, platform, version, log_type, log_string, stack_trace, on_result);
        }

        /// <summary>
        /// 자동 로그인 요청
        /// </summary>
        public void AutoLogin(EventListener listener)
        {
            // With no listener there would be nothing to report progress or failure to, so login
            // is not started.
            if (listener == null)
            {
                return;
            }

            StartCoroutine(DoAutoLogin(listener));
        }

        /// <summary>
        /// 자동 로그인
        /// </summary>
        private System.Collections.IEnumerator DoAutoLogin(EventListener listener)
        {
            yield return StartCoroutine(DoSocialInit(listener));

            //게스트 ID가 없을 시에만 갱신 필요
            if (string.Empty == GameInfo.guestID)
            {
                yield return StartCoroutine(DoSocialAuth(listener));
            }

            yield return StartCoroutine(DoConnectAuth(listener));
            yield return StartCoroutine(DoAccountLogin(listener));
            yield return StartCoroutine(DoDownloadRewardInfo(listener));
            yield return StartCoroutine(DoDownloadRankingSeasonInfo(listener));
            yield return StartCoroutine(DoDownloadRankingData(listener));
            // The server state poll starts only after the whole chain succeeds. It is not awaited
            // and keeps running until UnInit or ResetInfo stops all coroutines.
            StartCoroutine(DoCheckServerState());

            listener.OnSuccess();
        }

        /// <summary>
        /// 소셜네트워크 초기화
        /// </summary>
        private IEnumerator DoSocialInit(EventListener listener)
        {
            listener.OnChangedState(StateType.SocialInit);

            bool wait = true;
            Util.MonoSingleton<SocialManager>.Instance.Init((bool success) =>
            {
                wait = false;
            });
            // Waits both for the social callback and for the listener to release the SocialInit
            // state, so a listener can hold the chain on this step (for example while a screen is
            // shown) even after the callback has fired.
            while (wait || listener.IsStayState(StateType.SocialInit))
            {
                yield return null;
            }
        }

        /// <summary>
        /// 소셜네트워크 인증(로그인)
        /// </summary>
        private System.Collections.IEnumerator DoSocialAuth(EventListener listener)
        {
            listener.OnChangedState(StateType.SocialAuth);

            //소셜 네트워크에 로그인 되어 있지 않으면 갱신
            bool wait = true;
            if (false == Util.MonoSingleton<SocialManager>.Instance.isLogin)
            {
                //초기화 하자마자 로그인으로 들어가기 때문에 강제 초기화
                //초기화 해주지 않으면 예전 구글 플러스 ID를 가져온다
                GameInfo.googlePlusID = string.Empty;

                Util.MonoSingleton<SocialManager>.Instance.Login((bool success) =>
                {
                    wait = false;
                });
            }
            else
            {
                wait = false;
            }
            // As with the other steps, the chain moves on only after the login callback has run
            // and the listener no longer stays in SocialAuth. When the social login is already
            // active, wait is cleared up front and only the listener can hold this step.
            while (wait || listener.IsStayState(StateType.SocialAuth))
            {
                yield return null;
            }
        }

        /// <summary>
        /// 서버 연결 인증
        /// </summary>
        private IEnumerator DoConnectAuth(EventListener listener)
        {
            listener.OnChangedState(StateType.ConnectAuth);

            //소셜 네트워크에 로그인 되어 있지 않으면 연결 사용
            bool wait = true;
            string social_id = string.Empty;

            if (true == Util.MonoSingleton<SocialManager>.Instance.isLogin)
            {
                //소셜 네트워크 ID 가져오기
                social_id = GameInfo.googlePlusID;

                if (string.IsNullOrEmpty(social_id))
                {
                    Util.MonoSingleton<SocialManager>.Instance.TryGetUserID((uid) =>
                    {
                        social_id = GameInfo.googlePlusID = uid;

                        wait = false;
                    });
                }
                else
                {
                    wait = false;
                }

                // The ID must be known before choosing between Google Play auth and guest auth. If
                // the ID is already cached, this loop exits at once.
                while (wait)
                {
                    yield return null;
                }
                // wait is re-armed for the server request below. On the Logout branch no request
                // is sent, and the guest request that follows is then the one that clears it.
                wait = true;

                //ID를 얻어왔다면 구글 플레이 스토어 로그인
                if (false == string.IsNullOrEmpty(social_id))
                {
                    Util.MonoSingleton<ServerRequestManager>.Instance.SendGooglePlayAuthReq(social_id, Application.version, (ack) =>
                    {
                        if (ack.errorType == ServerErrorType.Success)
                        {
                            GameInfo.guestID = ack.guestID;
                            GameInfo.userID = ack.userID;
                        }
                        else
                        {
                            if (false == string.IsNullOrEmpty(ack.blockTime))
                            {
                                // DateTime.Parse throws on a string it cannot read, and then
                                // OnFailed and the stop below are skipped for this response.
                                GameInfo.blockTime = System.DateTime.Parse(ack.blockTime);
                            }
                            listener.OnFailed(StateType.ConnectAuth, ack.errorType);

                            //실패시 진행 불가
                            StopAllCoroutines();
                        }

                        wait = false;
                    });
                }
                else
                {
                    //구글 플러스 ID를 얻어오지 못함(실패 처리)
                    Util.MonoSingleton<SocialManager>.Instance.Logout((success) => { });
                }
            }

            //접속 실패시 게스트 로그인
            if (string.IsNullOrEmpty(social_id))
            {
                Util.MonoSingleton<ServerRequestManager>.Instance.SendGuestAuthReq(GameInfo.guestID, Application.version, (ack) =>
                {
                    if (ack.errorType == ServerErrorType.Success)
                    {
                        GameInfo.guestID = ack.guestID;
                        GameInfo.userID = ack.userID;
                    }
                    else
                    {
                        if (false == string.IsNullOrEmpty(ack.blockTime))
                        {
                            GameInfo.blockTime = System.DateTime.Parse(ack.blockTime);
                        }
                        listener.OnFailed(StateType.ConnectAuth, ack.errorType);

                        //실패시 진행 불가
                        StopAllCoroutines();
                    }

                    wait = false;
                });
            }

            while (wait || listener.IsStayState(StateType.ConnectAuth))
            {
                yield return null;
            }
        }

        /// <summary>
        /// 계정 로그인
        /// </summary>
        private IEnumerator DoAccountLogin(EventListener listener)
        {
            listener.OnChangedState(StateType.AccountLogin);

            //계정 로그인 요청
            bool wait = true;
            Util.MonoSingleton<ServerRequestManager>.Instance.SendAccountLoginReq(GameInfo.userID, (ack) =>
            {
                if (ack.errorType == ServerErrorType.Success)
                {
                    //유저 계정이 달라진 경우에만 초기화 해준다
                    if (GameInfo.userID != Util.MonoSingleton<Common.AccountData>.Instance.userID)
                    {
                        Util.MonoSingleton<Common.AccountData>.Instance.LoadToDefault();
                    }
                    Util.MonoSingleton<Common.AccountData>.Instance.LoadFromJsonText(ack.userData);
                    // The user ID is stamped after loading, so the next login can tell whether the
                    // account changed.
                    Util.MonoSingleton<Common.AccountData>.Instance.userID = GameInfo.userID;
                    GameInfo.LoadFromAccountData();
                }
                else
                {
                    // This failure is reported under ConnectAuth and not AccountLogin. Listeners
                    // that switch on the state will see it as a connect failure.
                    listener.OnFailed(StateType.ConnectAuth, ack.errorType);

                    //실패시 진행 불가
                    StopAllCoroutines();
                }

                wait = false;
            });
            while (wait || listener.IsStayState(StateType.AccountLogin))
            {
                yield return null;
            }
        }

        /// <summary>
        /// 보상 정보 다운로드
        /// </summary>
        private IEnumerator DoDownloadRewardInfo(EventListener listener)
        {
            listener.OnChangedState(StateType.DownloadRewardInfo);

            //보상 대기 정보 다운로드 요청
            bool wait = true;
            Util.MonoSingleton<ServerRequestManager>.Instance.SendDownloadRewardInfoReq(GameInfo.userID, (ack) =>
            {
                if (ack.errorType == ServerErrorType.Success)
                {
                    // A null list leaves the previous reward list untouched. An empty list clears
                    // it.
                    if (null != ack.rewardList)
                    {
                        GameInfo.rewardItemList.Clear();
                        GameInfo.rewardItemList.AddRange(ack.rewardList);
                    }
                }
                else
                {
                    listener.OnFailed(StateType.DownloadRewardInfo, ack.errorType);

                    //실패시 진행 불가
                    StopAllCoroutines();
                }

                wait = false;
            });
            while (wait || listener.IsStayState(StateType.DownloadRewardInfo))
            {
                yield return null;
            }
        }

        /// <summary>
        /// 랭킹 시즌 정보 다운로드
        /// </summary>
        private IEnumerator DoDownloadRankingSeasonInfo(EventListener listener)
        {
            listener.OnChangedState(StateType.DownloadRankingSeasonInfo);

            //랭킹 시즌 정보 다운로드 요청
            bool wait = true;
            Util.MonoSingleton<ServerRequestManager>.Instance.SendDownloadRankingSeasonInfoReq((ack) =>
            {
                if (ack.errorType == ServerErrorType.Success)
                {
                    RankingManager.Instance.finishTime = System.DateTime.Parse(ack.closeTime);

                    //시즌 정보가 갱신 되었을 경우
                    for (int i = 0; i < (int)RankType.Max; ++i)
                    {
                        var rank_record_data = GameInfo.GetRankRecordData((RankType)i);
                        if (rank_record_data != null && rank_record_data.lastRecordSeasonName != ack.seasonName)
                        {
                            // The refresh flag is set only when a record from an earlier season
                            // exists. A record with an empty season name is still backed up, but
                            // it does not raise the flag.
                            if (!string.IsNullOrEmpty(rank_record_data.lastRecordSeasonName))
                            {
                                GameInfo.refreshSeasonInfo = true;
                            }
                            
                            rank_record_data.BackupToPrev();
                        }
                    }
                }
                else
                {
                    // Season and ranking data failures are reported under DownloadRewardInfo, not
                    // under their own states.
                    listener.OnFailed(StateType.DownloadRewardInfo, ack.errorType);

                    //실패시 진행 불가
                    StopAllCoroutines();
                }

                wait = false;
            });

            while (wait || listener.IsStayState(StateType.DownloadRankingSeasonInfo))
            {
                yield return null;
            }
        }

        /// <summary>
        /// 랭킹 데이터 다운로드
        /// </summary>
        private IEnumerator DoDownloadRankingData(EventListener listener)
        {
            listener.OnChangedState(StateType.DownloadRankingData);

            //랭킹 데이터 다운로드 요청
            bool wait = true;
            RankRecordKeyData rank_key = new RankRecordKeyData();
            rank_key.name = GameInfo.userName;
            rank_key.userID = GameInfo.userID;
            Util.MonoSingleton<ServerRequestManager>.Instance.SendDownloadRankingDataReq(rank_key, (ack) =>
            {
                if (ack.errorType == ServerErrorType.Success)
                {
                    RankingManager.Instance.LoadFromServerData(GameInfo.userID, GameInfo.userName, ack);
                }
                else
                {
                    listener.OnFailed(StateType.DownloadRewardInfo, ack.errorType);

                    //실패시 진행 불가
                    StopAllCoroutines();
                }

                wait = false;
            });
            while (wait || listener.IsStayState(StateType.DownloadRankingData))
            {
                yield return null;
            }
        }

        /// <summary>
        /// 서버 상태 체크
        /// </summary>
        private IEnumerator DoCheckServerState()
        {
            while (true)
            {
                // The first check happens one full interval after login, which is 60 seconds by
                // default, and then once every interval after that.
                yield return new WaitForSeconds(check_server_state_time_);
                // The result is ignored here, because CheckServerState already handles the
                // closed-server and blocked-user cases itself.
                CheckServerState((ack) =>
                {

                });
            }
        }

        /// <summary>
        /// 에러 처리된 요청 처리
        /// </summary>
        /// <param name="ack">응답 데이터</param>
        private void ProcessErrorRequest(Packets.Ack ack)
        {
            // For the listed fatal codes, the game saves, shows the error, and returns to the CI
            // scene once it is confirmed. Other errors are left to the caller's on_result, which
            // is still called after this.
            if (ack.errorType != ServerErrorType.Success)
            {
                //에러 코드에 따른 처리
                switch (ack.errorType)
                {
                    case ServerErrorType.FailedUnkown:              //당분간 치명적임
                    case ServerErrorType.FailedCommunication:
                    case ServerErrorType.FailedSaveInvalidUserID:   //서버 테스트를 하다가 데이터가 날라갈 수 있어서
                                                                    //기기가 변조되어 접속한 것으로 판단되기 떄문에 치명적임
                    case ServerErrorType.FailedCloseServer:
                    case ServerErrorType.FailedBlockUser:
                        GameSave.Save(true);
                        Utility.ShowErrorMessageBox(ack.errorType,
                                                    MessageBoxType.OK,
                                                    () =>
                                                    {
                                                        Util.MonoSingleton<SceneLoad>.Instance.MoveScene("CI");
                                                    });
                        break;
                }
            }
        }

        private void Awake()
        {
            // Crash reporting is wired up only on Android and iOS devices, so editor and desktop
            // errors are not sent.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Application.logMessageReceived += ExceptionReport;
            }
        }

        private void ExceptionReport(string log_string, string stack_trace, LogType type)
        {
            // The catch keeps a failing report from raising a new exception inside the log
            // callback, which would feed straight back into this handler.
            try
            {
                // Only asserts and exceptions are reported. Errors and warnings logged through
                // Debug.LogError are not.
                if(type == LogType.Assert || type == LogType.Exception)
                {
                    CrashDumpLog(GameInfo.userID, Application.platform.ToString(), Application.version, type.ToString(), log_string, stack_trace, (ack) =>
                    {

                    });
                }
            }
            catch(System.Exception)
            {

            }
        }

        /// <summary>
        /// 내부 상태 초기화
        /// </summary>
        public override void ResetInfo()
        {
            // A reset stops all running network coroutines. Requests already sent can still invoke
            // their callbacks.
            UnInit();
        }
    }
}
/// <summary>
/// 카메라 설정 데이터
/// </summary>
[Serializable]
public class CameraSettings
{
    /// <summary>
    /// FOV
    /// </summary>
    public float fov;
    /// <summary>
    /// 거리
    /// </summary>
    public Vector3 distance = Vector3.zero;
    /// <summary>
    /// 회전
    /// </summary>
    public Vector3 rotation = Vector3.zero;
    /// <summary>
    /// 이동 속도
    /// </summary>
    public float speed = 1f;
}
