/// <summary>
/// A plain (non-MonoBehaviour) single instance, made and initialized on first access.
/// </summary>
public abstract class Singleton<T> where T : Singleton<T>, new()
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new T();
				instance.Init();
			}
			return instance;
		}
	}

	public abstract void Init();

	public abstract void UnInit();
}
