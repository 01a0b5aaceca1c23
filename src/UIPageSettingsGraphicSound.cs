/*
 * Binds the settings page's graphics and sound controls to GameSettings.instance. Start copies the
 * current screen rate, frame rate, mute flag, and music and effect volumes into the toggles and
 * sliders. After that, the toggle and slider handlers write each change back to GameSettings.
 */
using UnityEngine;

public class UIPageSettingsGraphicSound : MonoBehaviour
{
    public UIToggleNormal[] toggleQualitys;
    public UIToggleNormal[] toggleFrames;
    public UIToggleNormal toggleMute;

    public UISlider sliderMusic;

    public UISlider sliderFX;

    void Start()
    {
        int index = 0;

        index = GameSettings.instance.GetCurrentScreenRateIndex();
        // The index from GameSettings picks which toggle starts on; an index at or past the array
        // length leaves every toggle as it is.
        if (index < toggleQualitys.Length)
        {
            toggleQualitys[index].Set(true);
        }

        index = GameSettings.instance.GetCurrentFrameIndex();
        if (index < toggleFrames.Length)
        {
            toggleFrames[index].Set(true);
        }

        if (toggleMute != null)
        {
            toggleMute.Set(GameSettings.instance.isMute);
        }

        if (sliderMusic != null)
        {
            sliderMusic.value = GameSettings.instance.GetVolume(SoundType.Music);
        }

        if (sliderFX != null)
        {
            sliderFX.value = GameSettings.instance.GetVolume(SoundType.Fx);
        }
    }

    /// <summary>
    /// The quality and frame handlers act only when their toggle turns on, so a toggle being
    /// switched off changes no setting.
    /// </summary>
    public void OnLowQuality(bool state)
    {
        if (state)
        {
            GameSettings.instance.SetScreenSize(GameSettings.instance.screenRateLow);
        }
    }

    public void OnMiddleQuality(bool state)
    {
        if (state)
        {
            GameSettings.instance.SetScreenSize(GameSettings.instance.screenRateMiddle);
        }
    }

    public void OnHighQuality(bool state)
    {
        if (state)
        {
            GameSettings.instance.SetScreenSize(GameSettings.instance.screenRateHigh);
        }
    }

    public void OnFrameChange60(bool state)
    {
        if (state)
        {
            GameSettings.instance.SetFrame(GameSettings.instance.frame60);
        }
    }

    public void OnFrameChange30(bool state)
    {
        if (state)
        {
            GameSettings.instance.SetFrame(GameSettings.instance.frame30);
        }
    }

    public void OnFrameChange24(bool state)
    {
        if (state)
        {
            GameSettings.instance.SetFrame(GameSettings.instance.frame24);
        }
    }

    /// <summary>
    /// Unlike the quality and frame handlers, both states are passed through, so checking and
    /// unchecking both reach GameSettings.OnMute.
    /// </summary>
    public void OnMute(bool state)
    {
        GameSettings.instance.OnMute(state);
    }

    /// <summary>
    /// The slider factor goes through unchanged as the music volume, and Start reads the same value
    /// back into sliderMusic.
    /// </summary>
    public void SetVolumeBGM(float factor)
    {
        GameSettings.instance.SetVolume(SoundType.Music, factor);
    }

    public void SetVolumeEffect(float factor)
    {
        GameSettings.instance.SetVolume(SoundType.Fx, factor);
    }
}
