using UnityEngine;
using UnityEngine.SceneManagement;

//NOTE: 씬 변경 처리를 담당한다
public class SceneLoad : Util.MonoSingleton<SceneLoad>
{
	private string _spawnPoint = string.Empty;
	public string spawnPoint { get { return _spawnPoint; } }

	private string _sceneName = string.Empty;
	public string sceneName { get { return _sceneName; } }

	private float _fadeinTime = 0.0f;
	public float fadeinTime { get { return _fadeinTime; } }

	private float _fadeoutTime = 0.0f;
	public float fadeoutTime { get { return _fadeoutTime; } }

	private Coroutine coroutine = null;

	/// <summary>
	/// 로비 이동
	/// </summary>
	public void MoveLobby()
	{
		// The lobby uses 0.2 s fades; MoveScene without times uses 0.5 s.
		MoveScene("Lobby", 0.2f, 0.2f, "Spawn Default");
	}

	/// <summary>
	/// 던전 이동
	/// </summary>
	public void MoveCheckpoint()
	{
		MoveScene("Checkpoint", "Portal Checkpoint Save");
	}

	public void MoveScene(string nextLevel, string spawnPoint = "Spawn Default")
	{
		MoveScene(nextLevel, 0.5f, 0.5f, spawnPoint);
	}



	/// <summary>
	/// 씬 변경
	/// fadeoutTime동안 어두워진다음 씬 변경
	/// </summary>
	public void MoveScene(string nextLevel, float fadeinTime, float fadeoutTime, string spawnPoint = "Spawn Default")
	{
		//NOTE: 이동 시간
		_fadeinTime = fadeinTime;
		_fadeoutTime = fadeoutTime;

		// While a load is running, a new request only overwrites the fade times; the scene name
		// and spawn point keep their first values.
		if (coroutine == null)
		{
			_sceneName = nextLevel;
			//NOTE: 등장할 위치(登場할 位置) Spawn 위치
			_spawnPoint = spawnPoint;
			UISystem.instance.SetInputState(false);

			if (PlayerJoystick.current != null)
			{
				PlayerJoystick.current.Release();
			}

			GameTime.Resume();
			coroutine = StartCoroutine(LoadingLevel());
		}
	}

	//NOTE: Loading 씬
	private System.Collections.IEnumerator LoadingLevel()
	{
		// Only the Loading scene is loaded here. sceneName and spawnPoint stay readable through
		// the properties.
		yield return ScreenFade.instance.StartFadeOut(fadeoutTime);
		SceneManager.LoadScene("Loading");
		// Cleared only after LoadScene, so every request during the fade-out is ignored.
		coroutine = null;
	}

	public override void ResetInfo()
	{
		
	}
}
