using UnityEngine;

/// <summary>
/// One skill slot of the battle HUD. Pressing it asks the controller to reserve its slot; the
/// cooldown sprite fills with the share of the cooldown still left.
/// </summary>
public class UIUseSkillButton : MonoBehaviour
{
	[SerializeField]
	private UISprite icon;
	[SerializeField]
	private UISprite cooldown;
	[SerializeField]
	private GameObject activeObject;
	[SerializeField]
	private GameObject highlightObject;
	[SerializeField]
	private GameObject focusObject;

	[HideInInspector]
	public int index;

	private UISkillController controller;
	private ClientSkill skill;
	private float highlightTime;

	public void Initialize(UISkillController controller, int index, bool active)
	{
		this.controller = controller;
		this.index = index;
		FocusOff();
		highlightObject.SetActive(false);
		SetActive(active);
	}

	public void Clear()
	{
		skill = null;
		icon.spriteName = string.Empty;
		cooldown.fillAmount = 0f;
	}

	public void Setup(ClientSkill skill)
	{
		this.skill = skill;
		ChangeIcon(Utility.GetSkillIcon(skill.data.id));
	}

	public void ChangeIcon(string name)
	{
		icon.spriteName = name;
	}

	/// <summary>
	/// Shows that the slot can be used now (for example, enough rage).
	/// </summary>
	public void SetActive(bool active)
	{
		activeObject.SetActive(active);
	}

	public void SetVisible(bool visible)
	{
		gameObject.SetActive(visible);
	}

	/// <summary>
	/// Shows the highlight for time seconds of game time.
	/// </summary>
	public void Highlight(float time)
	{
		highlightObject.SetActive(true);
		highlightTime = time;
	}

	public void FocusOn()
	{
		focusObject.SetActive(true);
	}

	public void FocusOff()
	{
		focusObject.SetActive(false);
	}

	void OnPress(bool pressed)
	{
		if (pressed && skill != null && controller != null)
			controller.Reserve(this);
	}

	void Update()
	{
		if (skill != null)
			cooldown.fillAmount = skill.initCooldown > 0f ? Mathf.Clamp01(skill.cooldown / skill.initCooldown) : 0f;

		if (highlightObject.activeSelf)
		{
			highlightTime -= GameTime.deltaTime;
			if (highlightTime <= 0f)
				highlightObject.SetActive(false);
		}
	}
}
