/*
 * Shows a reward popup with a caption, an item list and a sound clip picked by index. onDeactive
 * is invoked each time the panel is deactivated, including after OK hides it.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class UIPanelRewardPopup : UIPanelBase {
	public UILabel label;
	public UIRewardItemList itemList;
	public Callback onDeactive;
	
	public AudioClip defaultSoundClip;
	public AudioClip[] soundClips;
	
	private AudioSource audioSource;
	
	public override void Awake() {
		base.Awake();
		
		audioSource = GetComponent<AudioSource>();
		// Sound plays only through PlaySound.
		audioSource.playOnAwake = false;
	}
	
	public override void OnDeactive() {
		base.OnDeactive();
		if (onDeactive != null) {
			onDeactive.Invoke();
		}
	}
	
	public void Setup(string text, int soundIndex, List<ItemInfo> list) {
		label.text = text;
		
		PlaySound(soundIndex);
		
		itemList.Setup(list);
	}
	
	public void Setup(string text, int soundIndex, params ItemInfo[] items) {
		label.text = text;
		
		PlaySound(soundIndex);
		
		itemList.Setup(items);
	}
	
	public void OnOK() {
		UISystem.instance.HidePanel(transform);
	}
	
	/// <summary>
	/// An index of -1, an index of soundClips.Length or above, or a null slot all fall back to
	/// defaultSoundClip.
	/// </summary>
	void PlaySound(int index) {
		audioSource.clip = null;
		if (index >= 0 && index < soundClips.Length) {
			audioSource.clip = soundClips[index];
		}
		
		if (audioSource.clip == null) {
			audioSource.clip = defaultSoundClip;
		}
		
		audioSource.Play();
	}
}
