/*
 * Keeps the volume of every AudioSource on its object equal to its category volume times the
 * master volume, applying it on enable and again whenever an "UpdateSound" message is broadcast
 * while enabled.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundController : MonoBehaviour
{
    public SoundType type = SoundType.None;

    private AudioSource[] sources = null;

    void Awake()
    {
        sources = GetComponents<AudioSource>();
        if (sources == null)
        {
            sources = new AudioSource[1];
            sources[0] = gameObject.AddComponent<AudioSource>();
        }
    }

    void OnEnable()
    {
        Messenger.AddListener("UpdateSound", UpdateSound);
        UpdateSound();
    }

    void OnDisable()
    {
        Messenger.RemoveListener("UpdateSound", UpdateSound);
    }

    void UpdateSound()
    {
        // For example, a category volume of 0.5 and a master volume of 0.8 give 0.4.
        for (int i = 0; i < sources.Length; ++i)
		    sources[i].volume = GameSettings.instance.GetVolume(type) * GameSettings.instance.GetVolume(SoundType.Master);
    }
}
