/// <summary>
/// Older home of the player camera's view types; the values name the global CameraViewType.
/// </summary>
public static class PlayerCameraSystem
{
	public static class CameraViewType
	{
		public const global::CameraViewType Default = global::CameraViewType.Default;
		public const global::CameraViewType Max = global::CameraViewType.Max;
	}
}
