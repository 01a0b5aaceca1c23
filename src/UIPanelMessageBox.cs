using UnityEngine;

/// <summary>
/// The shared message box ("Panel MessageBox"). Setup shows the buttons of its MessageBoxType;
/// SetupCustom shows two buttons with the given texts. A button's handler closes the box and then
/// runs that button's callback, so the callback may open the box again.
/// </summary>
public class UIPanelMessageBox : UIPanelBase
{
	public Callback onOK;
	public Callback onYes;
	public Callback onNo;
	public Callback onCancel;
	public Callback onDeactive;
	public Callback onCustom_1;
	public Callback onCustom_2;

	[SerializeField]
	private UILabel labelTitle;
	[SerializeField]
	private UILabel labelMessage;

	[SerializeField]
	private GameObject buttonOK;
	[SerializeField]
	private GameObject buttonCancel;
	[SerializeField]
	private GameObject buttonYes;
	[SerializeField]
	private GameObject buttonNo;
	[SerializeField]
	private GameObject buttonCustom_1;
	[SerializeField]
	private GameObject buttonCustom_2;

	[SerializeField]
	private UILabel labelCustom_1;
	[SerializeField]
	private UILabel labelCustom_2;

	public void Setup(string title, string message, MessageBoxType type)
	{
		labelTitle.text = title;
		labelMessage.text = message;

		buttonOK.SetActive(type == MessageBoxType.OK || type == MessageBoxType.OKCANCEL);
		buttonCancel.SetActive(type == MessageBoxType.OKCANCEL);
		buttonYes.SetActive(type == MessageBoxType.YESNO);
		buttonNo.SetActive(type == MessageBoxType.YESNO);
		buttonCustom_1.SetActive(false);
		buttonCustom_2.SetActive(false);
	}

	public void SetupCustom(string title, string message, string button_1, string button_2)
	{
		labelTitle.text = title;
		labelMessage.text = message;
		labelCustom_1.text = button_1;
		labelCustom_2.text = button_2;

		buttonOK.SetActive(false);
		buttonCancel.SetActive(false);
		buttonYes.SetActive(false);
		buttonNo.SetActive(false);
		buttonCustom_1.SetActive(true);
		buttonCustom_2.SetActive(true);
	}

	public override void OnDeactive()
	{
		base.OnDeactive();

		if (onDeactive != null)
		{
			onDeactive();
		}
	}

	public void OnOK()
	{
		Close(onOK);
	}

	public void OnYes()
	{
		Close(onYes);
	}

	public void OnNo()
	{
		Close(onNo);
	}

	public void OnCancel()
	{
		Close(onCancel);
	}

	public void OnCustom1()
	{
		Close(onCustom_1);
	}

	public void OnCustom2()
	{
		Close(onCustom_2);
	}

	// The callback is taken before closing, since closing may run onDeactive, which can set up the
	// box again.
	private void Close(Callback callback)
	{
		UISystem.instance.HidePanel(cachedTransform, false);

		if (callback != null)
		{
			callback();
		}
	}
}
