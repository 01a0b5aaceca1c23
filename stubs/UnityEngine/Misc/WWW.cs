// Stand-in for Unity's WWW (headless): a real HTTP request; yield it in a coroutine to wait until it is done.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	// A CustomYieldInstruction: the coroutine runner (Core/Coroutine.cs) waits while keepWaiting is true.
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient();

		readonly string url;
		readonly Task task;
		byte[] bytes_ = new byte[0];
		string error_;

		public WWW(string url)
		{
			this.url = url;
			task = Fetch();
		}

		async Task Fetch()
		{
			try
			{
				using HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false);
				bytes_ = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode)
					error_ = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error_ = e.GetBaseException().Message;
			}
		}

		public bool isDone => task.IsCompleted;
		public override bool keepWaiting => !isDone;

		// Null when the request succeeded.
		public string error => isDone ? error_ : null;
		public string text => isDone ? new UTF8Encoding(false).GetString(bytes_).TrimStart('\uFEFF') : "";
	}
}
