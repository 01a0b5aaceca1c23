/*
 * Fires the inherited onEvent callback when the player enters the trigger, but only while not
 * loading and with the screen visible.
 */
using UnityEngine;

public class InteractionRoom : Interaction
{
    protected override void OnTriggerEnter(Collider collider)
    {
		if(collider.gameObject.CompareTag("Player") && Loading.isLoading == false && ScreenFade.instance.isVisible)
        {
			if(this.onEvent != null)
			{
				this.onEvent();
			}
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
