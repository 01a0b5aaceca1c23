// Stand-in for Tapjoy's offer wall (headless).
using UnityEngine;

namespace TapjoyUnity
{
	/// <summary>
	/// A placement names an offer wall; showing it only logs that it opened.
	/// </summary>
	public class TJPlacement
	{
		readonly string placementName;

		TJPlacement(string placementName)
		{
			this.placementName = placementName;
		}

		public static TJPlacement CreatePlacement(string placementName)
		{
			return new TJPlacement(placementName);
		}

		public void ShowContent()
		{
			Debug.Log("[Tapjoy] offer wall opened: " + placementName);
		}
	}
}
