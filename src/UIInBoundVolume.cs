/*
 * Keeps an item's position inside a rectangular bound centered at _boundCenter. SetItemInfo stores
 * the item's position and size, shrinks the bound by the item size, and then checks immediately.
 * UpdateItemPos can be called again later to recheck the stored position. It reports a clamped
 * position through the callback only when the item lies outside.
 */
using UnityEngine;

public class UIInBoundVolume : MonoBehaviour
{
	[SerializeField]
	protected Vector2 	_boundCenter;
	[SerializeField]
	protected Vector2 	_boundSize;

	protected Vector2 	_calculateSize;
	[SerializeField]
	protected Vector2 	_itemPos;
	[SerializeField]
	protected Vector2 	_itemSize;
	
	protected Callback<Vector2> _onCallbackAdjustPos;

	public void SetItemInfo(Vector2 a_itemPos, Vector2 a_size, Callback<Vector2> a_onCallbackAdjustPos)
	{
		_itemPos		= a_itemPos;
		_itemSize		= a_size;
		// The bound is shrunk by the full item size, so the item's center stays half the item size
		// inside each edge. For example, bound (400,300) minus item (100,50) gives (300,250).
		_calculateSize	= _boundSize;
		_calculateSize.x-= _itemSize.x;
		_calculateSize.y-= _itemSize.y;

		_onCallbackAdjustPos	= a_onCallbackAdjustPos;

		UpdateItemPos();
	}

	public void UpdateItemPos()
	{
		// With center (0,0) and _calculateSize (300,250), left is -150, right 150, top 125 and
		// bottom -125, so an item at x=200 is moved to 150.
		float	left	= _boundCenter.x - _calculateSize.x * 0.5f;
		float	top		= _boundCenter.y + _calculateSize.y * 0.5f;
		float	right	= _boundCenter.x + _calculateSize.x * 0.5f;
		float	bottom	= _boundCenter.y - _calculateSize.y * 0.5f;

		bool	adjust	= false;
		Vector2 adjustPos	= _itemPos;

		if( _itemPos.x < left )
		{
			adjust	= true;
			adjustPos.x = left;
		}

		if( _itemPos.x > right )
		{
			adjust	= true;
			adjustPos.x = right;
		}

		if( _itemPos.y > top )
		{
			adjust	= true;
			adjustPos.y = top;
		}

		if( _itemPos.y < bottom )
		{
			adjust	= true;
			adjustPos.y = bottom;
		}

		// Only the adjusted position is passed on, and _itemPos itself is never changed here.
		if( adjust == true && _onCallbackAdjustPos != null )
		{
			_onCallbackAdjustPos.Invoke(adjustPos);
		}
	}
}
