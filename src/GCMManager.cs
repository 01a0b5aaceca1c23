/*
 * Gets a push-notification token from the Android side and keeps it for the game. The instance
 * property reuses a GCMManager already in the scene or creates a persistent one. Init asks the
 * Android activity to register, passing this object's name and a callback method name, so the
 * token can arrive later through OnGCMTokenIDFromDevice.
 */
using UnityEngine;

public class GCMManager : MonoBehaviour
{
    private static GCMManager _instance;
    private string _token;

    public static GCMManager instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType(typeof(GCMManager)) as GCMManager;

                if(_instance == null)
                {
                    GameObject obj = new GameObject();
                    _instance = obj.AddComponent<GCMManager>();

                    DontDestroyOnLoad(obj);
                    obj.name = "_GCMManager";
                }
            }

            return _instance;
        }
    }

    public string GCMToken
    {
        get
        {
            if(_token == null)
            {
                // Until the callback arrives, a fixed default string is returned.
                _token = "123123";
            }

            return _token;
        }
    }

    protected AndroidJavaObject activity;

    public void Init()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // The object name and method name are passed as strings, so they must match this
        // GameObject and OnGCMTokenIDFromDevice.
        activity.CallStatic("GCMRegisterdIDFromUnity", this.gameObject.name, "OnGCMTokenIDFromDevice");
    }

    public void OnGCMTokenIDFromDevice(string token)
    {
        _token = token;
    }

}
