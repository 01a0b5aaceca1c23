using UnityEngine;

/// <summary>
/// Device settings kept in PlayerPrefs: frame rate, screen resolution rate (graphics quality),
/// mute and the music and effect volumes. Each change is stored and applied at once; Apply applies
/// them all (at start).
/// </summary>
public class GameSettings
{
	private const string keyFrame = "settings_frame";
	private const string keyScreenRate = "settings_screen_rate";
	private const string keyMute = "settings_mute";
	private const string keyVolumeMusic = "settings_volume_music";
	private const string keyVolumeFx = "settings_volume_fx";

	private static GameSettings _instance;

	public static GameSettings instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameSettings();
			}
			return _instance;
		}
	}

	// The toggles on the settings page are in this order: 60, 30, 24 and low, middle, high.
	public readonly int frame60 = 60;
	public readonly int frame30 = 30;
	public readonly int frame24 = 24;

	public readonly float screenRateLow = 0.5f;
	public readonly float screenRateMiddle = 0.75f;
	public readonly float screenRateHigh = 1f;

	private int frame;
	private float screenRate;
	private float volumeMusic;
	private float volumeFx;

	public bool isMute { get; private set; }

	// The screen size before any rate is applied.
	private int nativeWidth;
	private int nativeHeight;

	private GameSettings()
	{
		nativeWidth = Screen.width;
		nativeHeight = Screen.height;
		Load();
	}

	/// <summary>
	/// Reads the stored settings again first, so a restart (CI) takes the device's settings.
	/// </summary>
	public void Apply()
	{
		Load();
		ApplyFrame();
		ApplyScreenSize();
		ApplyVolume();
	}

	private void Load()
	{
		frame = PlayerPrefs.GetInt(keyFrame, frame30);
		screenRate = PlayerPrefs.GetFloat(keyScreenRate, screenRateHigh);
		isMute = PlayerPrefs.GetInt(keyMute, 0) != 0;
		volumeMusic = PlayerPrefs.GetFloat(keyVolumeMusic, 1f);
		volumeFx = PlayerPrefs.GetFloat(keyVolumeFx, 1f);
	}

	public void SetFrame(int value)
	{
		frame = value;
		PlayerPrefs.SetInt(keyFrame, frame);
		ApplyFrame();
	}

	public int GetCurrentFrameIndex()
	{
		if (frame == frame60)
		{
			return 0;
		}
		return frame == frame30 ? 1 : 2;
	}

	public void SetScreenSize(float rate)
	{
		screenRate = rate;
		PlayerPrefs.SetFloat(keyScreenRate, screenRate);
		ApplyScreenSize();
	}

	public int GetCurrentScreenRateIndex()
	{
		if (screenRate == screenRateLow)
		{
			return 0;
		}
		return screenRate == screenRateMiddle ? 1 : 2;
	}

	public void OnMute(bool mute)
	{
		isMute = mute;
		PlayerPrefs.SetInt(keyMute, mute ? 1 : 0);
		ApplyVolume();
	}

	/// <summary>
	/// Master is 0 while muted and 1 otherwise; SoundController multiplies it into each volume.
	/// </summary>
	public float GetVolume(SoundType type)
	{
		switch (type)
		{
			case SoundType.Master:
				return isMute ? 0f : 1f;
			case SoundType.Music:
				return volumeMusic;
			case SoundType.Fx:
				return volumeFx;
		}
		return 1f;
	}

	public void SetVolume(SoundType type, float volume)
	{
		switch (type)
		{
			case SoundType.Music:
				volumeMusic = volume;
				PlayerPrefs.SetFloat(keyVolumeMusic, volume);
				break;
			case SoundType.Fx:
				volumeFx = volume;
				PlayerPrefs.SetFloat(keyVolumeFx, volume);
				break;
		}
		ApplyVolume();
	}

	private void ApplyFrame()
	{
		Application.targetFrameRate = frame;
	}

	private void ApplyScreenSize()
	{
		Screen.SetResolution((int)(nativeWidth * screenRate), (int)(nativeHeight * screenRate), true);
	}

	private void ApplyVolume()
	{
		Messenger.Broadcast("UpdateSound", MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
