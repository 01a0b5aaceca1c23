using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Util;

public class IAPReceiptManager : MonoSingleton<IAPReceiptManager>
{
    /// <summary>
	/// 결제 영수증 리스트
	/// </summary>
	private List<IAPReceiptDataImpl>	receipt_list_		= new List<IAPReceiptDataImpl>();

	/// <summary>
	/// 결제 영수증 목록 갯수.
	/// </summary>
	/// <returns></returns>
	public int GetCountOfReceiptData()
	{
		return receipt_list_.Count;
	}

	/// <summary>
	/// 인덱스로 검색
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	public IAPReceiptData GetReceiptDataByIndex( int index )
	{
		// A negative index is not guarded and throws.
		if( index < receipt_list_.Count )
			return receipt_list_[index];

		return null;
	}

	/// <summary>
	/// 캐시 타입별 영수증 검색.
	/// </summary>
	/// <param name="cash_type"></param>
	/// <returns></returns>
	public IAPReceiptData GetReceiptDataByCashType( AcquireCashType cash_type )
	{
		// Only the first match is returned, even though several receipts may share one cash type.
		return receipt_list_.Find( ( IAPReceiptDataImpl v ) => { return v.cashType == cash_type; } );
	}

	/// <summary>
	/// 영수증 데이터 하나 추가
	/// </summary>
	/// <param name="receipt"></param>
	public IAPReceiptData AddReceiptData( AcquireCashType cash_type, string receipt )
	{
		IAPReceiptDataImpl receipt_data = new IAPReceiptDataImpl();
		receipt_data.cashType			= cash_type;
		receipt_data.receipt			= receipt;
		receipt_data.transactionID		= MakeTransactionIDFromReceipt( receipt );
		receipt_data.store				= MakeStoreFromReceipt( receipt );

		// There is no duplicate check, so the same receipt delivered twice is stored twice.
		receipt_list_.Add( receipt_data );

		return receipt_data;
	}

	/// <summary>
	/// 구매 완료 처리.
	/// </summary>
	/// <param name="receipt"></param>
	public void CompletePurchase( IAPReceiptData receipt )
	{
		// Removes every entry sharing the transaction ID, including duplicates.
		receipt_list_.RemoveAll( ( IAPReceiptDataImpl v ) => { return v.transactionID == receipt.transactionID; } );
	}

	/// <summary>
	/// 영수증 정보 디코딩.
	/// </summary>
	/// <param name="receipt"></param>
	/// <returns></returns>
	public string MakeTransactionIDFromReceipt( string receipt )
	{
		// The receipt must be JSON, or ToObject throws. Without a TransactionID key, the whole
		// receipt string becomes the ID, which still matches in CompletePurchase.
		JsonData json_data = JsonMapper.ToObject( receipt );
		if( json_data["TransactionID"] != null )
			return (string)json_data["TransactionID"];

		return receipt;
	}

	public string MakeStoreFromReceipt( string receipt )
	{
		JsonData json_data = JsonMapper.ToObject( receipt );
		if( json_data["Store"] != null )
			return (string)json_data["Store"];

		// Without a Store key, the whole receipt string is used as the store value.
		return receipt;
	}

	public void LoadToDefault()
	{
	}

	/// <summary>
	/// json 객체 역직렬화 (가져오기)
	/// </summary>
	/// <param name="jdata"></param>
	public void LoadFromJsonData( JsonData jdata )
	{
		if( jdata != null )
		{
			// Appends to the current list without clearing it, so loading twice duplicates every
			// receipt.
			for( int i = 0; i < jdata.Count; ++i )
			{
				IAPReceiptDataImpl data	= new IAPReceiptDataImpl();
				data.LoadFromJsonData( jdata[i] );

				receipt_list_.Add( data );
			}
		}
	}

	/// <summary>
	/// json 객체 직렬화(내보내기)
	/// </summary>
	/// <returns></returns>
	public JsonData SaveToJsonData()
	{
		// An empty list saves as null rather than an empty array, so callers must handle null.
		if( receipt_list_.Count > 0 )
		{
			JsonData jdata			= new JsonData();

			foreach( IAPReceiptDataImpl data in receipt_list_ )
			{
				jdata.Add( data.SaveToJsonData() );
			}

			return jdata;
		}

		return null;
	}

	public override void ResetInfo()
	{
	}
}
