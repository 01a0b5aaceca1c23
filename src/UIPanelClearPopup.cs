/*
 * Shows completion notices one at a time. The Setup overloads turn a mission or achievement into a
 * localized title and message. A notice is either shown at once or queued while another is
 * showing. FinisiPopup ends the current notice, then shows the next queued one or hides the panel
 * when the queue is empty.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UIPanelClearPopup : UIPanelBase
{
    public GameObject popupObj;
    public UILabel labelTitle;
    public UILabel labelMessage;

    bool isPlaying = false;
    AudioSource audioSource;
    Queue<KeyValuePair<string, string>> clearQueue = new Queue<KeyValuePair<string, string>>();

    public override void Awake()
    {
        base.Awake();

        audioSource = GetComponent<AudioSource>();
    }

    public void Setup(string title, string message)
    {
        KeyValuePair<string, string> kvPair = new KeyValuePair<string, string>(title, message);
        if (isPlaying)
        {
             clearQueue.Enqueue(kvPair);
        }
        else
        {
            StartPopup(kvPair);
        }
    }

    /// <summary>
    /// Dispatches on runtime type; any other type, or null, is ignored.
    /// </summary>
    public void Setup(object obj)
    {
        MissionInfo missionInfo = obj as MissionInfo;
        if (null != missionInfo)
        {
            Setup(missionInfo);
            return;
        }

        AchievementInfo achievementInfo = obj as AchievementInfo;
        if (null != achievementInfo)
        {
            Setup(achievementInfo);
            return;
        }
    }
    public void Setup(MissionInfo info)
    {
		// The key is the lowercased mission type name plus a suffix; a type named Daily would give
		// "daily_mission_complete".
		Setup(Localization.Get(info.missionType.ToString().ToLower() + "_mission_complete"),
              Localization.Get("repeatmission_" + info.id));
    }
    public void Setup(AchievementInfo info)
    {
        // Example: id 5 and phase 2 give "achievements_name_5_2".
        Setup(Localization.Get("achievements_complete"),
              Localization.Get(string.Format("achievements_name_{0}_{1}", info.id, info.phase)));
    }

    void StartPopup(KeyValuePair<string, string> kvPair)
    {
        popupObj.SetActive(true);
        isPlaying = true;

        labelTitle.text = kvPair.Key;
        labelMessage.text = kvPair.Value;
    }
    public void FinisiPopup()
    {
        // Cleared before StartPopup, which sets it again when another notice follows.
        isPlaying = false;
        if (0 < clearQueue.Count)
        {
            StartPopup(clearQueue.Dequeue());
        }
        else
        {
            UISystem.instance.HidePanel(cachedTransform);
        }        
    }
}
