/*
 * Holds one purchase receipt (cash type, raw receipt, transaction ID, store) and converts it to
 * and from a LitJson object. Saving and loading use the same four keys, so saved data loads back
 * to equal fields.
 */
using System;
using LitJson;

/// <summary>
/// 영수증 데티어 객체
/// </summary>
public class IAPReceiptDataImpl : IAPReceiptData 
{
	private AcquireCashType	cash_type_;
	private string	receipt_			= string.Empty;
	private string	transaction_id_		= string.Empty;
	private string	store_				= string.Empty;

	public AcquireCashType	cashType		{ get{ return cash_type_;		} set{ cash_type_		= value; } }
	public string	receipt					{ get{ return receipt_;			} set{ receipt_			= value; } }
	public string	transactionID			{ get{ return transaction_id_;	} set{ transaction_id_	= value; } }
	public string	store					{ get{ return store_;			} set{ store_			= value; } }

	/// <summary>
	/// json 객체 직렬화. (내보내기)
	/// </summary>
	/// <returns></returns>
	public JsonData SaveToJsonData()
	{
		JsonData jdata 				= new JsonData();

		// Stored as the enum member name, not its number, so saved data depends on those names
		// staying the same.
		jdata["cash_type"]			= cash_type_.ToString();
		jdata["receipt"]			= receipt_;
		jdata["transaction_id"]		= transaction_id_;
		jdata["store"]				= store_;

		return jdata;
	}

	/// <summary>
	/// json 객체 역직렬화 (가져오기)
	/// </summary>
	/// <param name="jdata"></param>
	public void LoadFromJsonData( JsonData jdata )
	{
		if( jdata != null )
		{
			// Enum.Parse throws unless the name matches a member exactly; a null value leaves the
			// field unchanged.
			if( jdata["cash_type"] != null )		cash_type_		= (AcquireCashType)Enum.Parse( typeof(AcquireCashType), (string)jdata["cash_type"] );
			if( jdata["receipt"] != null )			receipt_		= (string)jdata["receipt"];
			if( jdata["transaction_id"] != null )	transaction_id_	= (string)jdata["transaction_id"];
			if( jdata["store"] != null )			store_			= (string)jdata["store"];
		}
	}
}
