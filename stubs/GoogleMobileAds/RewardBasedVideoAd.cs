// Stand-in for the Google Mobile Ads SDK's RewardBasedVideoAd (headless).
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// A video loads at once; a shown video plays for a short time on the frame clock and then
	/// reports that it was watched to the end (OnAdRewarded) and closed (OnAdClosed).
	/// </summary>
	public class RewardBasedVideoAd
	{
		const float playSeconds = 1f;

		static RewardBasedVideoAd instance;

		public static RewardBasedVideoAd Instance
		{
			get
			{
				if (instance == null)
					instance = new RewardBasedVideoAd();
				return instance;
			}
		}

		public event EventHandler<EventArgs> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		bool loaded;

		public void LoadAd()
		{
			loaded = true;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded)
				return;

			loaded = false;
			Debug.Log("[Ads] rewarded video playing");
			GameObject player = new GameObject("Rewarded Video");
			UnityEngine.Object.DontDestroyOnLoad(player);
			player.AddComponent<Playback>().video = this;
		}

		void Finish()
		{
			Debug.Log("[Ads] rewarded video watched to the end");
			if (OnAdRewarded != null)
				OnAdRewarded(this, EventArgs.Empty);
			if (OnAdClosed != null)
				OnAdClosed(this, EventArgs.Empty);
		}

		class Playback : MonoBehaviour
		{
			public RewardBasedVideoAd video;
			float elapsed;

			void Update()
			{
				elapsed += Time.unscaledDeltaTime;
				if (elapsed < playSeconds)
					return;

				Destroy(gameObject);
				video.Finish();
			}
		}
	}
}
