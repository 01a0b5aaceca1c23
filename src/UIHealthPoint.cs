/*
 * Shows an actor's health as two fill bars: the front bar moves toward the health ratio at 1.5 per
 * unit of game time, and the back bar trails it at 0.2.
 */
using UnityEngine;

public class UIHealthPoint : MonoBehaviour
{
	public UISprite		progressBack;
	public UISprite		progressFront;
	public UILabel		labelHealth;

	float ammount;
	float backAmmount;

	/// <summary>
	/// Snaps both bars to the current ratio with no animation; a null actor only zeroes the
	/// targets, so Update then drains the bars.
	/// </summary>
	public void Setup(ClientActor actor)
	{
		if (actor != null)
		{
			UpdateHealth(actor);
			progressFront.fillAmount = ammount;
			progressBack.fillAmount = ammount;
			backAmmount = ammount;
		}
		else
		{
			ammount = 0;
			backAmmount = 0;
		}
	}

	public void UpdateHealth(ClientActor actor)
	{
		// Negative hp is clamped to an empty bar; for example, 30 of 120 gives 0.25.
		ammount = Mathf.Max(actor.hp / (float)actor.maxHp, 0);
		if (labelHealth != null)
		{
			labelHealth.text = string.Format("{0} / {1}", actor.hp, actor.maxHp);
		}
	}

	void Update()
	{
		if (ammount < progressFront.fillAmount)
		{
			progressFront.fillAmount = Mathf.Max(ammount, progressFront.fillAmount - GameTime.deltaTime * 1.5f);
		}
		else if (ammount > progressFront.fillAmount)
		{
			progressFront.fillAmount = Mathf.Min(ammount, progressFront.fillAmount + GameTime.deltaTime * 1.5f);
		}
		else
		{
			// The back bar's target moves only once the front bar has reached its own target, so
			// after a hit the back bar waits for the front bar to stop.
			backAmmount = progressFront.fillAmount;
		}

		if (backAmmount < progressBack.fillAmount)
		{
			progressBack.fillAmount = Mathf.Max(backAmmount, progressBack.fillAmount - GameTime.deltaTime * 0.2f);
		}
		else if (backAmmount > progressBack.fillAmount)
		{
			progressBack.fillAmount = Mathf.Min(backAmmount, progressBack.fillAmount + GameTime.deltaTime * 0.2f);
		}
	}
}
