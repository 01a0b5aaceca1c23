/*
 * Polls the Escape key and routes it by context. Initialize picks an app-level or dungeon handler,
 * and Update, which the owner must call each frame, runs it. The app handler toggles "Panel
 * GameEscape". The dungeon handler resumes an open pause panel or broadcasts "ShowPause".
 */
using UnityEngine;

public class GameEscape
{
	public enum EscapeType
	{
		App,
		Dungeon,
	}

	private MonoBehaviour owner;
	private Callback onEscape;

	/// <summary>
	/// Static, so every instance shares it. Escape is ignored until some code sets it to true.
	/// </summary>
	public static bool inputControl = false;

	public GameEscape() { }

	public void Initialize( MonoBehaviour mono, EscapeType escapeType )
	{
		owner = mono;

		switch( escapeType )
		{
			case EscapeType.App:
				onEscape = new Callback( EscapeApp );
				break;

			case EscapeType.Dungeon:
				onEscape = new Callback( EscapeDungeon );
				break;
		}
	}

	/// <summary>
	/// Does nothing before Initialize, because onEscape is null until then.
	/// </summary>
	public void Update()
	{
		if( onEscape != null )
		{
			onEscape();
		}
	}

	private void EscapeApp()
	{
		if( IsEscape() )
		{
			Transform panel = UISystem.instance.FindPanel( "Panel GameEscape" );

			if( panel != null && panel.gameObject.activeSelf )
			{
                UISystem.instance.HidePanel(panel, false);
			}
			else
			{
				UISystem.instance.ShowPanel( "Panel GameEscape", false );
			}
		}
	}

	private void EscapeDungeon()
	{
        if (IsEscape())
        {   
            Transform panel = UISystem.instance.FindPanel("Panel Pause");

            if (panel != null && panel.gameObject.activeSelf)
            {
                UIPanelPause pause = panel.GetComponent<UIPanelPause>();

                if (pause != null)
                {
                    pause.Resume();
                }
            }
            else
            {
                Messenger.Broadcast("ShowPause", MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
	}

	private bool IsEscape()
	{
		// A press counts only when loading has finished and the screen fade is visible.
		return !Loading.isLoading && ScreenFade.instance.isVisible && inputControl && Input.GetKeyDown( KeyCode.Escape );
	}
}
