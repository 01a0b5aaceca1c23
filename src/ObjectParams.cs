/// <summary>
/// Wraps an object array so several values travel as one object.
/// </summary>
public class ObjectParams
{
	public object[] values;
}
