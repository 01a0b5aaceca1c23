/// <summary>
/// An object kept in ObjectPool that wants to know when it is handed out and when it comes back.
/// </summary>
public interface IPoolable
{
	void OnPoolGet();
	void OnPoolRelease();
}
