/*
 * Each frame, fills the rage bar with the set actor's rage point over GlobalValues.rageMax and
 * shows the highlight once the bar is full.
 */
using UnityEngine;

public class UIRagePoint : MonoBehaviour
{
	private ClientActor owner;
	public UISprite rageProgress;
    public GameObject highlight;

    public void Setup(ClientActor actor)
    {
        owner = actor;
    }

	void Update () 
	{
		if(owner != null)
		{
			rageProgress.fillAmount = owner.ragePoint / GlobalValues.rageMax;
            highlight.SetActive(rageProgress.fillAmount >= 1f);
		}
	}
}
