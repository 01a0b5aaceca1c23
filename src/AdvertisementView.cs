using System.Collections.Generic;
using Common;
using GoogleMobileAds.Api;
using TapjoyUnity;

/// <summary>
/// Rewarded videos, the banner and the Tapjoy offer wall, plus the cooldown of each ad product.
/// A video's callback runs only when the video was watched to the end.
/// </summary>
public class AdvertisementView : Util.MonoSingleton<AdvertisementView>
{
	private const string tapjoyPlacement = "Offerwall";

	private RewardBasedVideoAd rewardVideo;
	private BannerView banner;
	private TJPlacement offerwall;

	private List<AdvertisementInfo> advertisementInfoList = new List<AdvertisementInfo>();

	private Callback onVideoFinished;
	private bool isRewarded;

	public bool isPlaying { get; private set; }

	public override void ResetInfo()
	{
		advertisementInfoList.Clear();
		onVideoFinished = null;
		isRewarded = false;
		isPlaying = false;
	}

	/// <summary>
	/// Safe to call again; the ad objects are made once.
	/// </summary>
	public void Init()
	{
		if (rewardVideo != null)
			return;

		rewardVideo = RewardBasedVideoAd.Instance;
		rewardVideo.OnAdRewarded += (sender, args) => isRewarded = true;
		rewardVideo.OnAdClosed += (sender, args) => OnVideoClosed();
		rewardVideo.LoadAd();

		banner = new BannerView();
		offerwall = TJPlacement.CreatePlacement(tapjoyPlacement);
	}

	void Update()
	{
		for (int i = 0; i < advertisementInfoList.Count; ++i)
		{
			advertisementInfoList[i].Update();
		}
	}

	public void ShowBanner()
	{
		if (banner != null)
			banner.Show();
	}

	public void HideBanner()
	{
		if (banner != null)
			banner.Hide();
	}

	public void ShowTapjoy()
	{
		if (offerwall != null)
			offerwall.ShowContent();
	}

	/// <summary>
	/// Ignored while a video plays, before Init, or while no video is loaded (one is then asked
	/// for).
	/// </summary>
	public void ShowVideo(Callback onFinished)
	{
		if (isPlaying || rewardVideo == null)
			return;

		if (!rewardVideo.IsLoaded())
		{
			rewardVideo.LoadAd();
			return;
		}

		onVideoFinished = onFinished;
		isRewarded = false;
		isPlaying = true;
		rewardVideo.Show();
	}

	/// <summary>
	/// For an ad product: plays only when its cooldown has passed, and a watched video starts the
	/// cooldown again before onFinished runs.
	/// </summary>
	public void ShowVideo(int productId, Callback onFinished)
	{
		AdvertisementInfo info = FindAdvertisementInfo(productId);
		if (!info.isViewEnable)
			return;

		ShowVideo(() =>
		{
			info.AddCoolTime(GlobalValues.advertisementViewCoolTime);
			if (onFinished != null)
				onFinished();
		});
	}

	private void OnVideoClosed()
	{
		Callback callback = isRewarded ? onVideoFinished : null;
		onVideoFinished = null;
		isPlaying = false;
		rewardVideo.LoadAd();

		if (callback != null)
		{
			Singleton<MissionSystem>.Instance.IncreaseValue(CompleteType.ViewAdCount, 1);
			callback();
		}
	}

	/// <summary>
	/// A product seen for the first time gets a new record.
	/// </summary>
	public AdvertisementInfo FindAdvertisementInfo(int productId)
	{
		AdvertisementInfo info = advertisementInfoList.Find(a => a.productId == productId);
		if (info == null)
		{
			info = new AdvertisementInfo(productId);
			advertisementInfoList.Add(info);
		}
		return info;
	}

	public void LoadFromAccountData()
	{
		advertisementInfoList.Clear();
		List<AdvertisementSaveData> saveList = AccountData.Instance.advertisementInvnetory.advertisementSaveList;
		for (int i = 0; i < saveList.Count; ++i)
		{
			advertisementInfoList.Add(new AdvertisementInfo(saveList[i]));
		}
	}

	public void SaveToAccountData()
	{
		List<AdvertisementSaveData> saveList = AccountData.Instance.advertisementInvnetory.advertisementSaveList;
		saveList.Clear();
		for (int i = 0; i < advertisementInfoList.Count; ++i)
		{
			saveList.Add(advertisementInfoList[i].GetSaveData());
		}
	}
}
