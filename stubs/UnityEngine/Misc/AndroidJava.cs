// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass (headless): there is no Java VM, so calls do nothing.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		// An object field reads as a blank object, so that calls on it also do nothing.
		public FieldType GetStatic<FieldType>(string fieldName) =>
			typeof(FieldType) == typeof(AndroidJavaObject) ? (FieldType)(object)new AndroidJavaObject(fieldName) : default;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
