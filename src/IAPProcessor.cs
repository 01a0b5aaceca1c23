using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Util;

/// <summary>
/// 인-앱 결제 프로세서
/// UnityEditor Document를 참조함.
/// https://unity3d.com/kr/learn/tutorials/topics/cross-platform/purchasing-unity-purchasing-system
/// </summary>
public class IAPProcessor : MonoSingleton<IAPProcessor>, IStoreListener
{
	/// <summary>
	/// The callbacks are optional. Each one is checked for null before it is invoked.
	/// </summary>
	public delegate void OnSuccess( IAPReceiptData receipt_data );
	public delegate void OnFailed( PurchaseFailureReason r );
	public delegate void OnRestoreApplePurchase( bool success );

	public OnSuccess			onSuccess				{ set; get; }
	public OnFailed				onFailed				{ set; get; }
	public OnRestoreApplePurchase onRestoreApplePurchase{ set; get; }

	private IStoreController	store_controller_		= null;
	private IExtensionProvider	store_extension_provider_ = null;
	private IAppleExtensions	apple_extensions_		= null;
	private CrossPlatformValidator	validator_			= null;
	[SerializeField]
	private List<string>		product_id_list_		= new List<string>();
	[SerializeField]
	private string				google_play_key_		= string.Empty;
	private bool				is_init_				= false;

	public bool	isInit		{ get { return this.is_init_; } }

	/// <summary>
	/// 초기화
	/// </summary>
	public void Init()
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance( StandardPurchasingModule.Instance() );

		// Google Play 보안키 삽입
		builder.Configure<IGooglePlayConfiguration>().SetPublicKey( this.google_play_key_ );

		// AD Google Play, Apple 결제 목록 초기화
		foreach( string product_id in product_id_list_ )
		{
			// Every product is registered as Consumable, with the same id on Google Play and the
			// App Store.
			builder.AddProduct( product_id, UnityEngine.Purchasing.ProductType.Consumable, new IDs() { { product_id, GooglePlay.Name }, { product_id, AppleAppStore.Name } } );
		}

		// Set as soon as configuration is submitted, not when the store answers. store_controller_
		// stays null until OnInitialized, and stays null for good if initialization fails.
		// Receipts validate only against this bundle identifier.
		this.is_init_= true;

		// 결제 유효성 검증 객체 생성
		this.validator_ = new CrossPlatformValidator( GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier );

		// 초기화 진행
        UnityPurchasing.Initialize( this, builder );
	}
    
    /// <summary>
    /// 종료시 초기화 해제
    /// </summary>
    public void UnInit()
    {
    }

	/// <summary>
	/// 결제 타입
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public string GetLocalizePriceByType( int type )
	{
		// Indexes the store's product list, not product_id_list_, so both must keep the same
		// order. A negative type is not guarded and throws.
		if( store_controller_ != null &&
			type < store_controller_.products.all.Length )
			return store_controller_.products.all[type].metadata.localizedPriceString;

		return string.Empty;
	}

	/// <summary>
	/// 종류별 결제 수행
	/// </summary>
	/// <param name="type"></param>
	public void PurchaseByIAPType( int type )
	{
		string product_id = string.Empty;
		// An out-of-range type leaves an empty id. The lookup then fails and the request reports
		// Unknown.
		if( type < product_id_list_.Count )
			product_id = product_id_list_[type];

		// 초기화 확인
		if( store_controller_ != null )
		{
			// 일단 결제 목록 찾아보고
			Product product = store_controller_.products.WithID( product_id );

			// 할 수 있으면 결제 수행.
			if( product != null && product.availableToPurchase )
			{
				store_controller_.InitiatePurchase( product );
				return;
			}
		}

		// Also reached before initialization completes, or when the product is not available to
		// purchase.
		if( onFailed != null )
			onFailed( PurchaseFailureReason.Unknown );
	}
	
	/// <summary>
	/// 이전 결제 조회 및 복원
	/// (AppleStore 전용)
	/// </summary>
    public void RestoreApplePurchase()
    {
		// Valid only after OnInitialized; before that apple_extensions_ is null.
		apple_extensions_.RestoreTransactions( OnTransactionsRestored );
    }

	#region IStoreListener Implements
	/// <summary>
	/// 초기화 성공시
	/// </summary>
	/// <param name="controller"></param>
	/// <param name="extensions"></param>
	public void OnInitialized( IStoreController controller, IExtensionProvider extensions ) 
	{
        this.store_controller_ = controller;
        this.store_extension_provider_ = extensions;

        this.apple_extensions_ = this.store_extension_provider_.GetExtension<IAppleExtensions>();
        this.apple_extensions_.RegisterPurchaseDeferredListener( OnDeferred );
	}

	/// <summary>
	/// 결제 프로세스
	/// </summary>
	/// <param name="args"></param>
	/// <returns></returns>
    public PurchaseProcessingResult ProcessPurchase( PurchaseEventArgs args ) 
	{
		#region Implicit Security Validate
		// 보안 검증 시도
		if( Application.platform == RuntimePlatform.Android || 
			Application.platform == RuntimePlatform.IPhonePlayer )
		{
			try
			{
				validator_.Validate( args.purchasedProduct.receipt );
			}
			// 검증은 됬으나 이상이 있는 경우 종료 처리해야함.
			catch( IAPSecurityException )
			{
				if( onFailed != null )
					onFailed( PurchaseFailureReason.PurchasingUnavailable );
				// The purchase is reported Complete even when it fails validation, so the store
				// will not redeliver it.
				return PurchaseProcessingResult.Complete;
			}
			// 이외 예외도 실패로 처리하고 종료
			catch( Exception )
			{
				if( onFailed != null )
					onFailed( PurchaseFailureReason.PurchasingUnavailable );
				return PurchaseProcessingResult.Complete;
			}
		}
		#endregion
		
		// 영수증 데이터 추가
		AcquireCashType	cash_type = (AcquireCashType)product_id_list_.IndexOf( args.purchasedProduct.definition.id );
		// The receipt is stored before onSuccess runs, so it stays pending until
		// IAPReceiptManager.CompletePurchase removes it.
		IAPReceiptData receipt_data = IAPReceiptManager.Instance.AddReceiptData( cash_type, args.purchasedProduct.receipt );

		// 넘김.
		if( onSuccess != null )
			onSuccess( receipt_data );

		// 결제성공으로 처리
        return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// 결제 취소
	/// </summary>
	/// <param name="item"></param>
	/// <param name="r"></param>
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
	{
		if( onFailed != null )
			onFailed( r );
    }

	/// <summary>
	/// 초기화 실패시
	/// </summary>
	/// <param name="error"></param>
	public void OnInitializeFailed( InitializationFailureReason error )
	{
		switch( error )
		{
		case InitializationFailureReason.NoProductsAvailable	:
			break;
		case InitializationFailureReason.AppNotKnown			:
			break;
		case InitializationFailureReason.PurchasingUnavailable	:
			break;
		}
	}

	/// <summary>
	/// 이전 결제 정보 조회 콜백
	/// </summary>
	/// <param name="success"></param>
	private void OnTransactionsRestored( bool success )
	{
		if( onRestoreApplePurchase != null )
			onRestoreApplePurchase( success );
	}

	/// <summary>
	/// 결제가 "보류" 되었을떄. (AppleStore)
	/// </summary>
	/// <param name="item"></param>
	private void OnDeferred( Product item )
	{
		if( onRestoreApplePurchase != null )
		{
		}
	}
	#endregion

	#region Implementation of IStoreSaveManager
    /// <summary>
    /// 해제
    /// </summary>
    public override void ResetInfo()
    {
        UnInit();
    }
#endregion
}
