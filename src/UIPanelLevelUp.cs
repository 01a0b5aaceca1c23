/// <summary>
/// Shows the previous and next level, and runs the optional close callback before hiding itself.
/// </summary>
public class UIPanelLevelUp : UIPanelBase {
	public UILabel prevLevel;
	public UILabel nextLevel;
	
	private Callback onClose;

	public void Setup (int prevLevel, int nextLevel, Callback onClose = null) {
		this.onClose = onClose;
		this.prevLevel.text = prevLevel.ToString();
		this.nextLevel.text = nextLevel.ToString();
	}

	public void OnClose () {
		if (onClose != null) {
			onClose();
		}
		UISystem.instance.HidePanel(cachedTransform);
	}

}
