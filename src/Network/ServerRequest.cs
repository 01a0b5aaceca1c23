using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Network
{
	// 특별한 경우(Resource나 AssetBundle 접근 등)를 제외하고
	// 서버 접속이 필요한 모든 경우에 ServerRequest를 사용하여 서버와 통신한다
	public class ServerRequest
	{
		public bool isDone
		{
			get { return this.is_done_; }
		}

		public ServerRequest()
		{
		}
		public ServerRequest(string server_url, Network.Packets.Req req, Action<Network.Packets.Ack> result)
		{
			this.Init(server_url, req, result);
		}
		~ServerRequest()
		{
		}

		/// <summary>
		/// Sends the first attempt at once; the caller must then call OnUpdate every frame until
		/// isDone is true.
		/// </summary>
		public void Init(string server_url, Network.Packets.Req req, Action<Network.Packets.Ack> result)
		{
			this.server_url_ = server_url;
			this.req_ = req;
			this.result_ = result;

			this.Request();
		}
		/// <summary>
		/// Clears only the references and the start time, not is_done_.
		/// </summary>
		public void Dispose()
		{
			this.server_url_ = string.Empty;
			this.request_list_.Clear();
			this.req_ = null;
			this.result_ = null;
			this.begin_time_ = DateTime.MinValue;
		}
		/// <summary>
		/// Polls every attempt sent so far; the first reply that parses as a success finishes the
		/// request.
		/// </summary>
		public void OnUpdate()
		{
			if (this.is_done_)
			{
				return;
			}

			bool retried_network_connection = false;
			foreach (WWWRequest request in this.request_list_)
			{
				// Skips attempts still in flight and those already handled, and every attempt once one
				// has succeeded.
				if ((false == request.isDone) || request.isDispose || this.is_done_)
				{
					continue;
				}

				// 네트워크 연결 실패 시 재시도
				if (string.IsNullOrEmpty(request.error))
				{
					try
					{
						Network.Packets.Ack result = JsonFx.Json.JsonReader.Deserialize(request.text, req_.ackType) as Network.Packets.Ack;
						// Marked done once the reply parses, before the callback, so an exception in
						// the callback still ends the request.
						this.is_done_ = null != result;
						if (null != result && null != this.result_)
						{
							this.result_(result);
						}
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
					// A reply that does not parse counts as a failed attempt.
					retried_network_connection |= !this.is_done_;
				}
				else
				{
					// An attempt that failed only flags a retry; the decision is made after the
					// loop.
					retried_network_connection = true;
				}

				// Disposed so that later calls skip this attempt.
				request.Dispose();
			}

			// Timing counts from the latest attempt, so each new attempt gets its own full 30
			// seconds.
			if (DateTime.MinValue != this.begin_time_)
			{
				TimeSpan duration = DateTime.UtcNow - this.begin_time_;
				if (this.WAIT_TIME < duration)
				{
					retried_network_connection = true;
				}
			}

			// Attempts that are still in flight are not cancelled, so several can be active at
			// once.
			if (retried_network_connection && !this.is_done_)
			{
				// The list also holds disposed attempts, so at most 5 attempts are sent in total.
				if (this.MAX_REQUEST_COUNT > this.request_list_.Count)
				{
					Request();
				}
				else if (this.request_list_.Last().isDispose || this.WAIT_TIME < DateTime.UtcNow - this.begin_time_)
				{
					// Once the fifth attempt has failed or timed out, a new ack carrying
					// FailedCommunication is reported to the caller.
					this.is_done_ = true;

					Network.Packets.Ack result = req_.CreateAckInstance() as Network.Packets.Ack;
					result.errorType = Network.ServerErrorType.FailedCommunication;

					if (null != result && null != this.result_)
					{
						this.result_(result);
					}
				}
			}
		}

		/// <summary>
		/// The request is serialized again on every attempt, so changes made to req_ in the
		/// meantime are sent.
		/// </summary>
		void Request()
		{
			string request_data = JsonFx.Json.JsonWriter.Serialize(this.req_);

			request_list_.Add ( new WWWRequest(string.Format("{0}{1}", this.server_url_, this.req_.webPage), request_data ) );
			begin_time_ = DateTime.UtcNow;
		}

		private readonly TimeSpan WAIT_TIME = TimeSpan.FromSeconds(30);		// 개별 요청의 제한시간
		private readonly int MAX_REQUEST_COUNT = 5;

		private Network.Packets.Req req_;
		private List<WWWRequest> request_list_ = new List<WWWRequest>();
		private bool is_done_;
		private Action<Network.Packets.Ack> result_;
		private string server_url_ = string.Empty;

		// 하나의 Request가 생성된 시각
		private DateTime begin_time_ = DateTime.MinValue;
	}
}
