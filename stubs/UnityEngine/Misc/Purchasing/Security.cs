// Stand-in for Unity IAP's receipt security (headless): there is no key or tangle data, so every receipt is refused.
using System;

namespace UnityEngine.Purchasing.Security
{
	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message)
		{
		}
	}

	public static class GooglePlayTangle
	{
		public static byte[] Data() => new byte[0];
	}

	public static class AppleTangle
	{
		public static byte[] Data() => new byte[0];
	}

	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
		}

		public void Validate(string unityIAPReceipt)
		{
			throw new IAPSecurityException("No store key to validate the receipt with");
		}
	}
}
