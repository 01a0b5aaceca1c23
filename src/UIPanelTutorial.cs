/*
 * Tutorial overlay with a top message, a next-tutorial prompt and an explanation page picked by
 * index. The explanation appears after a one-second wait and pauses game time. OnOK hides it,
 * resumes time and broadcasts "TutorialSequenceEnd"; OnNextTutorial sends the same broadcast.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPanelTutorial : UIPanelBase {
	public GameObject topMessage;
	public GameObject nextTutorial;
	public GameObject tutorialExplantion;
	
	public UILabel labelTopMessage;
	public UILabel labelNextTutorial;
	
	private GameObject currentExplantion;
	
	public List<GameObject> explantionList = new List<GameObject>();
	
	public override void Awake() {
		base.Awake();
		
		topMessage.SetActive(false);
		nextTutorial.SetActive(false);
		tutorialExplantion.SetActive(false);
		
		for (int i = 0; i < explantionList.Count; i++) {
			explantionList[i].SetActive(false);
		}
	}
	
	public void SetupTopMessage(string text) {
		topMessage.SetActive(true);
		labelTopMessage.text = text;
	}
	
	public void SetupNextTutorial(string text) {
		nextTutorial.SetActive(true);
		labelNextTutorial.text = text;
	}
	
	/// <summary>
	/// Each call starts its own coroutine, so two calls within a second both run and both pause the
	/// game.
	/// </summary>
	public void SetupExplantion(int index) {
		StartCoroutine(SetupExplantionPause(index));
	}
	
	private IEnumerator SetupExplantionPause(int index) {
		yield return new WaitForSeconds(1.0f);
		
		tutorialExplantion.SetActive(true);
		
		if (currentExplantion != null) {
			currentExplantion.SetActive(false);
			currentExplantion = null;
		}
		
		// An index at or past the list's end hides the previous page and shows none, but the game
		// is still paused.
		if (index < explantionList.Count) {
			currentExplantion = explantionList[index];
			currentExplantion.SetActive(true);
		}
		
		// Pauses only after the page is shown; OnOK is the matching resume.
		GameTime.Pause();
	}
	
	public void OnNextTutorial() {
		nextTutorial.SetActive(false);
		
		Messenger.Broadcast("TutorialSequenceEnd", MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	public void OnOK() {
		tutorialExplantion.SetActive(false);
		
		GameTime.Resume();
		
		Messenger.Broadcast("TutorialSequenceEnd", MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
