/*
 * Serializes network requests into two independent queues: one for ordinary calls, which shows a
 * connecting indicator, and one for log calls, which shows none. Each public method builds a
 * coroutine and hands it to RequestCall, which starts it at once only when its queue is idle. The
 * running coroutine sends its call to NetworkAgent with Result chained before the caller's
 * callback. It then starts Next, which polls each frame until Result has cleared current and then
 * starts the following head. In this way each request starts its successor, and all coroutines run
 * on this MonoBehaviour, which lets ResetInfo stop them together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Util;
using Network;
using Network.Packets;

public class RequestQueue : MonoSingleton<RequestQueue> {

	/// <summary>
	/// Separate queues, so a slow normal request never holds up a log request and the reverse.
	/// </summary>
	private RequestNormal requestNormal = new RequestNormal();
	private RequestLog requestLog = new RequestLog();

	/// <summary>
	/// Init must run before any RequestCall, since RequestCall starts coroutines through the stored
	/// MonoBehaviour.
	/// </summary>
	private void Awake() {
		requestNormal.Init(this);
		requestLog.Init(this);
	}

	//===============================================
	//	요청 처리
	//===============================================
	public void SaveUserData(string userData, Action<Network.Packets.SaveUserDataAck> on_result) {
		// Creating the iterator runs none of its body; the NetworkAgent call happens only when the
		// queue starts this coroutine.
		requestNormal.RequestCall(requestNormal.SaveUserData(userData, on_result));
	}

	public void UpdateRanking(RankType type, int score, RankRecordKeyData rank_key, Action<Network.Packets.UpdateRankAck> on_result) {
		requestNormal.RequestCall(requestNormal.UpdateRanking(type, score, rank_key, on_result));
	}

	public void DownloadPrevRankData(RankRecordKeyData rank_key, List<string> season_name_list, Action<Network.Packets.DownloadPrevRankDataAck> on_result) {
		requestNormal.RequestCall(requestNormal.DownloadPrevRankData(rank_key, season_name_list, on_result));
	}

	public void DownloadRankingSeasonInfo(Action<Network.Packets.DownloadRankingSeasonInfoAck> on_result) {
		requestNormal.RequestCall(requestNormal.DownloadRankingSeasonInfo(on_result));
	}

	public void DownloadRankingData(RankRecordKeyData rank_key, Action<Network.Packets.DownloadRankingDataAck> on_result) {
		requestNormal.RequestCall(requestNormal.DownloadRankingData(rank_key, on_result));
	}

	public void LinkGooglePlusID(string google_id, Action<Network.Packets.LinkGooglePlusIDAck> on_result) {
		requestNormal.RequestCall(requestNormal.LinkGooglePlusID(google_id, on_result));
	}

	public void CouponReward(string coupon_id, Action<CouponRewardAck> on_result) {
		requestNormal.RequestCall(requestNormal.CouponReward(coupon_id, on_result));
	}

	/// <summary>
	/// Log calls go to requestLog, so they queue only behind other log calls and never show the
	/// connecting indicator.
	/// </summary>
	public void UserLoginLog(int user_id, List<EquipmentLogData> equipment_list, List<AbilityLogData> ability_list, bool first_login, int user_level, int user_gold, int user_cash,
		Action<Network.Packets.UserLoginLogAck> on_result) {
		requestLog.RequestCall(requestLog.UserLoginLog(user_id, equipment_list, ability_list, first_login, user_level, user_gold, user_cash, on_result));
	}

	public void BillingLog(
		int user_id, 
		string billing_type, 
		int billing_pay, 
		string billing_market, 
		int billing_count,
		bool first_login, string receipt,
		int user_level, int user_gold, int user_cash,
		Action<BillingLogAck> on_result) {
		requestLog.RequestCall(requestLog.BillingLog(
			user_id, 
			billing_type, 
			billing_pay, 
			billing_market,
			billing_count,
			first_login, receipt,
			user_level, user_gold, user_cash,
			on_result));
	}

	public void DungeonPlayLog(int user_id, string dungeon_type, string dungeon_id,
		bool dungeon_clear, bool dungeon_fail, bool dungeon_restore,
		bool user_item_1, bool user_item_2, bool user_item_3, bool user_item_4,
		int user_level, int user_gold, int user_cash,
		Action<Network.Packets.DungeonPlayLogAck> on_result) {
		requestLog.RequestCall(requestLog.DungeonPlayLog(
			user_id, dungeon_type, dungeon_id,
			dungeon_clear, dungeon_fail, dungeon_restore,
			user_item_1, user_item_2, user_item_3, user_item_4,
			user_level, user_gold, user_cash,
			on_result));
	}

	public void EquipmentLog(
		int user_id,
		string equipment_type,
		string equipment_subtype,
		int equipment_level,
		bool success,
		int user_level, int user_gold, int user_cash,
		Action<Network.Packets.EquipmentLogAck> on_result) {
		requestLog.RequestCall(requestLog.EquipmentLog(
			user_id,
			equipment_type,
			equipment_subtype,
			equipment_level,
			success,
			user_level, user_gold, user_cash,
			on_result));
	}

	public void AbilityLog(
		int user_id,
		string ability_type,
		string ability_subtype,
		int ability_level,
		int user_level, int user_gold, int user_cash,
		Action<Network.Packets.AbilityLogAck> on_result) {
		requestLog.RequestCall(requestLog.AbilityLog(
			user_id,
			ability_type,
			ability_subtype,
			ability_level,
			user_level, user_gold, user_cash,
			on_result));
	}

	public void ShopLog(
		int user_id,
		string buy_type,
		int user_level, int user_gold, int user_cash,
		Action<Network.Packets.ShopLogAck> on_result) {
		requestLog.RequestCall(requestLog.ShopLog(
			user_id,
			buy_type,
			user_level, user_gold, user_cash,
			on_result));
	}

	public void MissionLog(
		int user_id, 
		string mission_type, int mission_id,
		int user_level, int user_gold, int user_cash,
		Action<Network.Packets.MissionLogAck> on_result) {
		requestLog.RequestCall(requestLog.MissionLog(
			user_id, 
			mission_type, mission_id,
			user_level, user_gold, user_cash,
			on_result));
	}

	//===============================================
	//	리셋
	//===============================================
	public override void ResetInfo() {
		// Stopping every coroutine on this component kills the running request and any waiting
		// Next, so UnInit drops that request. Queued ones stay and, with current null, start again
		// only on the next RequestCall, which runs the oldest kept entry first.
		StopAllCoroutines();
		requestNormal.UnInit();
		requestLog.UnInit();
		requestNormal.Init(this);
		requestLog.Init(this);
	}

//=======================================================================
//	Class : Request
//=======================================================================
	public class Request {
		/// <summary>
		/// current is the head's coroutine while it runs, or null when the queue is idle; whenever
		/// current is not null, the head of coroutineQueue is the running entry.
		/// </summary>
		protected IEnumerator current = null;
		protected MonoBehaviour behaviour = null;
		protected Queue<IEnumerator> coroutineQueue = new Queue<IEnumerator>();

		public Request() {
		}

		public void Init(MonoBehaviour mono) {
			// The MonoBehaviour on which every queued coroutine and every Next is started.
			behaviour = mono;
		}

		/// <summary>
		/// The running request (the head) was stopped before its Result, so it is dropped; the
		/// queued entries are kept.
		/// </summary>
		public void UnInit() {
			// When current is null the head has not started yet, so it is kept.
			if (current != null && coroutineQueue.Count > 0) {
				coroutineQueue.Dequeue();
			}
			current = null;
		}

		public void RequestCall(IEnumerator enumerator) {
			// Example: RequestCall(A) while idle gives queue [A] and starts A; RequestCall(B) then
			// gives [A, B] and only queues B. A's ack runs Result, leaving [B] with current null,
			// and A's Next then starts B.
			coroutineQueue.Enqueue(enumerator);
			if (current == null) {
				ShowConnecting();
				current = coroutineQueue.Peek();
				behaviour.StartCoroutine(current);
			}
		}

		/// <summary>
		/// Result runs before the caller's callback in every Result + on_result chain, so the
		/// indicator is hidden and current is null by the time on_result runs. Every ack drops the
		/// head, FailedNotReceived too: the head has run and cannot be started again, and its
		/// caller is told.
		/// </summary>
		protected void Result(Ack ack) {
			// Clearing current is the signal the waiting Next polls for; Count is checked so an
			// empty queue is left as it is.
			HideConnecting();
			if (coroutineQueue.Count > 0) {
				coroutineQueue.Dequeue();
			}
			current = null;
		}

		/// <summary>
		/// Started by the head right after its network call, so it waits until that head's ack. If
		/// the ack arrived during the call, current is already null and the successor starts
		/// without waiting a frame. With an empty queue it starts nothing, leaving the queue idle
		/// for RequestCall.
		/// </summary>
		protected IEnumerator Next() {
			while (current != null) {
				yield return null;
			}

			if (coroutineQueue.Count > 0) {
				ShowConnecting();
				current = coroutineQueue.Peek();
				behaviour.StartCoroutine(current);
			}
		}

		/// <summary>
		/// No-op hooks; RequestLog keeps them as they are, so log requests run without an
		/// indicator.
		/// </summary>
		protected virtual void ShowConnecting() {}
		protected virtual void HideConnecting() {}
	}

//=======================================================================
//	Class : RequestNormal
//=======================================================================
	public class RequestNormal : Request {

		public RequestNormal() {
		}

		/// <summary>
		/// Each method here follows one pattern: send the call, then wait in Next for its ack
		/// before the next normal request can start.
		/// </summary>
		public IEnumerator SaveUserData(string userData, Action<SaveUserDataAck> on_result) {
			// Result + on_result forms one delegate that calls Result, then on_result; if
			// on_result is null the sum is Result alone, so the queue still advances.
			MonoSingleton<NetworkAgent>.Instance.SaveUserData(userData, Result + on_result);
			// Yielding on the started Next keeps this coroutine alive until the successor has
			// started or the queue is found empty.
			yield return behaviour.StartCoroutine(Next());
		}

		public IEnumerator UpdateRanking(RankType type, int score, RankRecordKeyData rank_key, Action<UpdateRankAck> on_result) {
			MonoSingleton<NetworkAgent>.Instance.UpdateRanking(type, score, rank_key, Result + on_result);
			yield return behaviour.StartCoroutine(Next());
		}

		public IEnumerator DownloadPrevRankData(RankRecordKeyData rank_key, List<string> season_name_list, Action<DownloadPrevRankDataAck> on_result) {
			MonoSingleton<NetworkAgent>.Instance.DownloadPrevRankData(rank_key, season_name_list, Result + on_result);
			yield return behaviour.StartCoroutine(Next());
		}

		public IEnumerator DownloadRankingSeasonInfo(Action<DownloadRankingSeasonInfoAck> on_result) {
			MonoSingleton<NetworkAgent>.Instance.DownloadRankingSeasonInfo(Result + on_result);
			yield return behaviour.StartCoroutine(Next());
		}

		public IEnumerator DownloadRankingData(RankRecordKeyData rank_key, Action<DownloadRankingDataAck> on_result) {
			MonoSingleton<NetworkAgent>.Instance.DownloadRankingData(rank_key, Result + on_result);
			yield return behaviour.StartCoroutine(Next());
		}

		public IEnumerator LinkGooglePlusID(string google_id, Action<LinkGooglePlusIDAck> on_result) {
			MonoSingleton<NetworkAgent>.Instance.LinkGooglePlusID(google_id, Result + on_result);
			yield return behaviour.StartCoroutine(Next());
		}

		public IEnumerator CouponReward(string coupon_id, Action<CouponRewardAck> on_result) {
			MonoSingleton<NetworkAgent>.Instance.CouponReward(coupon_id, Result + on_result);
			yield return behaviour.StartCoroutine(Next());
		}

		/// <summary>
		/// Shown each time a normal request starts and hidden by Result on its ack, so back-to-back
		/// requests hide and show it again between them.
		/// </summary>
		protected override void ShowConnecting() {
			Utility.ShowConneting();
		}

		protected override void HideConnecting() {
			Utility.HideConnecting();
		}
	}

//=======================================================================
//	Class : RequestLog
//=======================================================================
	public class RequestLog : Request {

		/// <summary>
		/// Same send-then-Next pattern as RequestNormal, but without overriding the indicator
		/// hooks, so the log queue never touches the connecting indicator.
		/// </summary>
		public RequestLog() {
		}

		public IEnumerator UserLoginLog(
			int user_id, 
			List<EquipmentLogData> equipment_list, 
			List<AbilityLogData> ability_list,
			bool first_login, 
			int user_level, int user_gold, int user_cash, 
			Action<UserLoginLogAck> on_result) {
			MonoSingleton<NetworkAgent>.Instance.UserLoginLog(
				user_id, 
				equipment_list, 
				ability_list,
				first_login, 
				user_level, user_gold, user_cash, 
				Result + on_result);
			yield return behaviour.StartCoroutine(Next());
		}

		public IEnumerator BillingLog(
			int user_id,
			string billing_type,
			int billing_pay,
			string billing_market, 
			int billing_count,
			bool first_login, string receipt,
			int user_level, int user_gold, int user_cash,
			Action<BillingLogAck> on_result) {
			MonoSingleton<NetworkAgent>.Instance.BillingLog(
				user_id, 
				billing_type, 
				billing_pay, 
				billing_market, 
				billing_count, 
				first_login, receipt,
				user_level, user_gold, user_cash, 
				Result + on_result);
			yield return behaviour.StartCoroutine(Next());
		}

		public IEnumerator DungeonPlayLog(int user_id, string dungeon_type, string dungeon_id,
			bool dungeon_clear, bool dungeon_fail, bool dungeon_restore,
			bool user_item_1, bool user_item_2, bool user_item_3, bool user_item_4,
			int user_level, int user_gold, int user_cash,
			Action<Network.Packets.DungeonPlayLogAck> on_result) {
			MonoSingleton<NetworkAgent>.Instance.DungeonPlayLog(
				user_id, dungeon_type, dungeon_id,
				dungeon_clear, dungeon_fail, dungeon_restore,
				user_item_1, user_item_2, user_item_3, user_item_4,
				user_level, user_gold, user_cash,
				Result + on_result);
			yield return behaviour.StartCoroutine(Next());
		}

		public IEnumerator EquipmentLog(int user_id, 
			string equipment_type,
			string equipment_subtype,
			int equipment_level,
			bool success,
			int user_level, int user_gold, int user_cash,
			Action<Network.Packets.EquipmentLogAck> on_result) {
			MonoSingleton<NetworkAgent>.Instance.EquipmentLog(
				user_id,
				equipment_type,
				equipment_subtype,
				equipment_level,
				success,
				user_level, user_gold, user_cash,
				Result + on_result);
			yield return behaviour.StartCoroutine(Next());
		}

		public IEnumerator AbilityLog(int user_id, 
			string ability_type,
			string ability_subtype,
			int ability_level,
			int user_level, int user_gold, int user_cash,
			Action<Network.Packets.AbilityLogAck> on_result) {
			MonoSingleton<NetworkAgent>.Instance.AbilityLog(
				user_id,
				ability_type,
				ability_subtype,
				ability_level,
				user_level, user_gold, user_cash,
				Result + on_result);
			yield return behaviour.StartCoroutine(Next());
		}

		public IEnumerator ShopLog(int user_id, 
			string buy_type,
			int user_level, int user_gold, int user_cash,
			Action<Network.Packets.ShopLogAck> on_result) {
			MonoSingleton<NetworkAgent>.Instance.ShopLog(
				user_id,
				buy_type,
				user_level, user_gold, user_cash,
				Result + on_result);
			yield return behaviour.StartCoroutine(Next());
		}

		public IEnumerator MissionLog(int user_id, 
			string mission_type, int mission_id,
			int user_level, int user_gold, int user_cash,
			Action<Network.Packets.MissionLogAck> on_result) {
			MonoSingleton<NetworkAgent>.Instance.MissionLog(
				user_id, 
				mission_type, mission_id,
				user_level, user_gold, user_cash,
				Result + on_result);
			yield return behaviour.StartCoroutine(Next());
		}
	}
}
