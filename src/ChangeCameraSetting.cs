/*
 * Moves its transform toward a target position and rotation, in local or world space, in response
 * to messenger events. Awake snaps to initSetting. The smooth event changes only the target, which
 * Update then approaches each frame; the immediate event also snaps to it at once. A null setting
 * in either event returns to initSetting.
 */
using UnityEngine;


[System.Serializable]
public class Setting
{
    public Vector3 position;
    public Vector3 rotation;
}

public class ChangeCameraSetting : MonoBehaviour
{
    public Setting initSetting = new Setting();

    public bool pivotIsLocal;

    public float smooth = 2f;

    Transform cachedTransform;

    /// <summary>
    /// Held by reference, so later edits to a Setting object that was passed in move the camera
    /// too.
    /// </summary>
    Setting currentSetting;

    void OnEnable()
    {
        // Listeners follow the enabled state, so a disabled component ignores both events.
        Messenger<Setting>.AddListener("ChangeCameraSetting", ChangeSetting);
        Messenger<Setting>.AddListener("ChangeCameraSettingImmediate", ChangeSettingImmediate);
    }

    void OnDisable()
    {
        Messenger<Setting>.RemoveListener("ChangeCameraSetting", ChangeSetting);
        Messenger<Setting>.RemoveListener("ChangeCameraSettingImmediate", ChangeSettingImmediate);
    }

	void Awake ()
    {
        cachedTransform = transform;
        currentSetting = initSetting;

        if(pivotIsLocal)
        {
            cachedTransform.localPosition = currentSetting.position;
            cachedTransform.localRotation = Quaternion.Euler(currentSetting.rotation);
        }
        else
        {
            cachedTransform.position = currentSetting.position;
            cachedTransform.rotation = Quaternion.Euler(currentSetting.rotation);
        }
	}

    void Update()
    {
        if(currentSetting != null)
        {
            // Each frame covers this fraction of the remaining distance, an ease-out that never
            // quite arrives; with smooth 2 at 60 frames per second the fraction is about 0.033.
            // Lerp clamps values above 1, so with smooth 2 any frame longer than half a second
            // snaps straight to the target.
            float time = GameTime.unscaledDeltaTime * smooth;

            if(pivotIsLocal)
            {
                cachedTransform.localPosition = Vector3.Lerp(cachedTransform.localPosition, currentSetting.position, time);
                cachedTransform.localRotation = Quaternion.Lerp(cachedTransform.localRotation, Quaternion.Euler(currentSetting.rotation), time);
            }
            else
            {
                cachedTransform.position = Vector3.Lerp(cachedTransform.position, currentSetting.position, time);
                cachedTransform.rotation = Quaternion.Lerp(cachedTransform.rotation, Quaternion.Euler(currentSetting.rotation), time);
            }
        }
    }

    public void ChangeSetting(Setting setting)
    {
        currentSetting = setting != null ? setting : initSetting;
    }

    public void ChangeSettingImmediate(Setting setting)
    {
        currentSetting = setting != null ? setting : initSetting;

        if(pivotIsLocal)
        {
            cachedTransform.localPosition = currentSetting.position;
            cachedTransform.localRotation = Quaternion.Euler(currentSetting.rotation);
        }
        else
        {
            cachedTransform.position = currentSetting.position;
            cachedTransform.rotation = Quaternion.Euler(currentSetting.rotation);
        }
    }
}
