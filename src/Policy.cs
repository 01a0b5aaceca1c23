/*
 * Shows the policy panel until agreement is stored in PlayerPrefs; agreement, whether already
 * saved or broadcast as PolicyAgree, records the flag and moves to the Login scene.
 */
using UnityEngine;
using System.Collections;

public class Policy : MonoBehaviour
{
	void OnEnable()
	{
		Messenger.AddListener("PolicyAgree", OnPolicyAgree);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener("PolicyAgree", OnPolicyAgree);
	}
	
	IEnumerator Start()
	{
		if (PlayerPrefs.HasKey("blue_policy_agree") == false)
		{
			UISystem.instance.ShowPanel("Panel Policy");
		}
		else
		{
			OnPolicyAgree();
		}
		
		yield return ScreenFade.instance.StartFadeIn();
	}
	
	void OnPolicyAgree()
	{
		PlayerPrefs.SetInt("blue_policy_agree", 1);
		
		Util.MonoSingleton<SceneLoad>.Instance.MoveScene("Login", "Spawn Default");
	}
}
