/*
 * Popup that shows details for a single item. Each of the three Setup overloads forwards its input
 * to itemContent together with the window object: a type/id/grade/count tuple, an ItemInfo, or an
 * ItemData. If itemContent is null, they do nothing. OnClose hides the popup.
 */
using UnityEngine;

public class UIPanelItemPopup : UIPanelBase
{
    [SerializeField]
    private GameObject window = null;

    [SerializeField]
    protected UIItemContent itemContent = new UIItemContent();

    public void Setup(ItemType type, int id, int grade, int count)
    {
        if( itemContent != null)
        {
            itemContent.Setup(type, id, grade, count, window);
        }
    }

    public void Setup(ItemInfo item)
    {
        if( itemContent != null)
        {
            itemContent.Setup(item, window);
        }
    }

    public void Setup(ItemData data)
    {
        if (itemContent != null)
        {
            itemContent.Setup(data, window);
        }
    }

    public void OnClose()
    {
        UISystem.instance.HidePanel( this.cachedTransform, false);
    }
}
