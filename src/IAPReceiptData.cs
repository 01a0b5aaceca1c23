/// <summary>
/// A purchase receipt kept until the game has granted the purchase.
/// </summary>
public interface IAPReceiptData
{
	AcquireCashType cashType { get; }
	string receipt { get; }
	string transactionID { get; }
	string store { get; }
}
