/*
 * Maps each purchasable cash type to the price charged for it, as a whole-number amount.
 */
using UnityEngine;

/// <summary>
/// Acquire cash type costs.
/// 실제로 부여하는 캐시타입별 지불 비용(가격)
/// </summary>
public static class AcquireCashTypePrice
{
    public static int GetPrice( AcquireCashType cashType )
	{
        switch( cashType )
		{
            case AcquireCashType.product_91001_3300 : return 3300;
            case AcquireCashType.product_91002_5500 : return 5500;
            case AcquireCashType.product_91003_11000 : return 11000;
            case AcquireCashType.product_91004_33000 : return 33000;
            case AcquireCashType.product_91005_55000 : return 55000;
            case AcquireCashType.product_91006_110000 : return 110000;
		}

		// Any value not listed above, including a cast number with no matching member, yields a
		// price of 0.
		return 0;
	}
}
