/*
 * Shows the up_ indicator when AlarmSystem reports an alarm for type_. It refreshes on enable and
 * on each UpdateAlarm message while enabled.
 */
using UnityEngine;

public class UIAlarm : MonoBehaviour
{
    [SerializeField] 
    AlarmSystem.AlaramType type_;
    [SerializeField]
    GameObject up_;

    void OnEnable()
    {
        Messenger.AddListener("UpdateAlarm", UpdateAlarm);
        UpdateAlarm();
    }

    void OnDisable()
    {
        Messenger.RemoveListener("UpdateAlarm", UpdateAlarm);
    }

    void UpdateAlarm()
    {
        if (up_ != null)
            up_.SetActive(AlarmSystem.GetAlarm(type_));
    }
}
