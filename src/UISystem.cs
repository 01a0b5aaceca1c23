using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The UI root of the current scene. Panels are prefabs loaded from Resources/UI/&lt;panel name&gt;,
/// made once and kept (hidden or shown) under this root. The root belongs to the scene, so a
/// single scene load clears every panel; the next use of instance makes a new root.
/// </summary>
public class UISystem : MonoBehaviour
{
	[System.Serializable]
	public class ColorSetting
	{
		public Color abundanceDefault = Color.white;
		public Color lackDefault = new Color(1f, 0.2f, 0.2f);
		public Color tabButtonSelect = Color.white;
		public Color tabButtonDefault = new Color(0.6f, 0.6f, 0.6f);
		// Indexed by CurrencyType; a currency without an entry uses the default colour.
		public Color[] abundanceCurrency = new Color[0];
		public Color[] lackCurrency = new Color[0];

		public Color GetAbundanceColorCurrency(CurrencyType type)
		{
			return (int)type < abundanceCurrency.Length ? abundanceCurrency[(int)type] : abundanceDefault;
		}

		public Color GetLackColorCurrency(CurrencyType type)
		{
			return (int)type < lackCurrency.Length ? lackCurrency[(int)type] : lackDefault;
		}
	}

	private const string panelPath = "UI/";
	private const string messageBoxName = "Panel MessageBox";

	private static UISystem _instance;

	public static UISystem instance
	{
		get
		{
			if (_instance == null)
			{
				new GameObject("UI Root", typeof(UIRoot), typeof(UISystem));
			}
			return _instance;
		}
	}

	public Camera mainCamera;
	public ColorSetting colorSetting = new ColorSetting();

	private Dictionary<string, Transform> panels = new Dictionary<string, Transform>();
	private Transform mTrans;

	public Transform cachedTransform
	{
		get
		{
			if (mTrans == null)
			{
				mTrans = transform;
			}
			return mTrans;
		}
	}

	void Awake()
	{
		_instance = this;

		// The UI camera sees the whole screen with one world unit per UI unit, as the root is
		// unscaled.
		if (mainCamera == null)
		{
			GameObject cameraObject = new GameObject("Camera", typeof(Camera), typeof(UICamera));
			cameraObject.transform.SetParent(cachedTransform, false);
			mainCamera = cameraObject.GetComponent<Camera>();
			mainCamera.orthographic = true;
			mainCamera.orthographicSize = GetTotalSize().y * 0.5f;
		}
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	public Transform ShowPanel(string name, bool tween = true)
	{
		Transform panel;
		bool created = false;

		if (!panels.TryGetValue(name, out panel) || panel == null)
		{
			panel = CreatePanel(name);
			if (panel == null)
			{
				return null;
			}
			created = true;
		}

		// A panel already on screen keeps its state; OnActive runs once per showing.
		if (created || !panel.gameObject.activeSelf)
		{
			// A page replaces the page and popups on screen.
			if (GetPanelType(panel) == UIPanelBase.PanelType.Window)
			{
				HideAllExcept(panel);
			}

			panel.gameObject.SetActive(true);

			UIPanelBase panelBase = panel.GetComponent<UIPanelBase>();
			if (panelBase != null)
			{
				panelBase.OnActive();
			}
		}

		if (tween)
		{
			foreach (UITweener tweener in panel.gameObject.GetComponents<UITweener>())
			{
				tweener.ResetToBeginning();
				tweener.PlayForward();
			}
		}

		return panel;
	}

	public T ShowPanel<T>(string name, bool tween = true) where T : Component
	{
		Transform panel = ShowPanel(name, tween);
		return panel != null ? panel.GetComponent<T>() : null;
	}

	/// <summary>
	/// Shows a page again when going back; headless there is no slide to run backwards, so it shows
	/// the panel as ShowPanel does.
	/// </summary>
	public Transform ShowPanelRewind(string name, bool tween = true)
	{
		return ShowPanel(name, tween);
	}

	public Transform ShowMessageBox()
	{
		return ShowPanel(messageBoxName, true);
	}

	/// <summary>
	/// The panel is deactivated before OnDeactive runs, so a callback fired from OnDeactive may show
	/// the same panel again. The close animation is not played headless, so tween changes nothing.
	/// </summary>
	public void HidePanel(Transform panel, bool tween = true)
	{
		if (panel == null || !panel.gameObject.activeSelf)
		{
			return;
		}

		panel.gameObject.SetActive(false);

		UIPanelBase panelBase = panel.GetComponent<UIPanelBase>();
		if (panelBase != null)
		{
			panelBase.OnDeactive();
		}
	}

	public void HidePanel(string name, bool tween = true)
	{
		HidePanel(FindPanel(name), tween);
	}

	/// <summary>
	/// Hides every page and popup; Fixed panels stay.
	/// </summary>
	public void AllHidePanel()
	{
		HideAllExcept(null);
	}

	/// <summary>
	/// The panel made for this name, shown or hidden; null if it was never shown.
	/// </summary>
	public Transform FindPanel(string name)
	{
		Transform panel;
		if (panels.TryGetValue(name, out panel) && panel != null)
		{
			return panel;
		}
		return null;
	}

	public bool IsActivePanel(string name)
	{
		Transform panel = FindPanel(name);
		return panel != null && panel.gameObject.activeSelf;
	}

	/// <summary>
	/// Forgets the panel (its owner destroys it), so the next ShowPanel makes a new one.
	/// </summary>
	public void RemovePanel(Transform panel)
	{
		foreach (KeyValuePair<string, Transform> pair in panels)
		{
			if (pair.Value == panel)
			{
				panels.Remove(pair.Key);
				return;
			}
		}
	}

	/// <summary>
	/// GameEscape reads inputControl before it acts on the back key.
	/// </summary>
	public void SetInputState(bool state)
	{
		GameEscape.inputControl = state;
	}

	public ColorSetting GetColorSetting()
	{
		return colorSetting;
	}

	/// <summary>
	/// The screen's size in UI units.
	/// </summary>
	public Vector2 GetTotalSize()
	{
		float adjustment = GetComponent<UIRoot>().pixelSizeAdjustment;
		return new Vector2(Screen.width * adjustment, Screen.height * adjustment);
	}

	private Transform CreatePanel(string name)
	{
		GameObject prefab = Resources.Load(panelPath + name) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("UISystem: no panel prefab Resources/" + panelPath + name);
			return null;
		}

		GameObject go = Object.Instantiate(prefab) as GameObject;
		// Callers find panels by name (host commands, UIPanelReborn), so the clone keeps the name.
		go.name = name;
		go.transform.SetParent(cachedTransform, false);
		panels[name] = go.transform;
		return go.transform;
	}

	private void HideAllExcept(Transform except)
	{
		foreach (Transform panel in new List<Transform>(panels.Values))
		{
			if (panel != except && panel != null && GetPanelType(panel) != UIPanelBase.PanelType.Fixed)
			{
				HidePanel(panel, false);
			}
		}
	}

	private static UIPanelBase.PanelType GetPanelType(Transform panel)
	{
		UIPanelBase panelBase = panel.GetComponent<UIPanelBase>();
		return panelBase != null ? panelBase.panelType : UIPanelBase.PanelType.Popup;
	}
}
