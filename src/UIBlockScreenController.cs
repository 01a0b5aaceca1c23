/*
 * Moves a shared input-blocking widget under the given panel and turns it on. With no panel, it
 * puts the widget back under this controller and turns it off.
 */
using UnityEngine;

public class UIBlockScreenController : MonoBehaviour
{
    [SerializeField]
    UIWidget blockScreen = null;

    Transform cachedTransform;
    Transform blockScreenTransform;

    void Awake()
    {
        cachedTransform = transform;
        blockScreenTransform = blockScreen.transform;

        blockScreen.gameObject.SetActive(false);
    }

    public void Setup(UIPanelBase target = null)
    {
        Transform setupTransform = cachedTransform;
        bool isActive = false;

        if (target != null)
        {
            isActive = true;
            setupTransform = target.transform;
        }

        // 차단 스크린 레이어를 맞춘다.
        Utility.ChangeLayersRecursively(blockScreenTransform, setupTransform.gameObject.layer);

        // 차단 스크린 부모를 바꿔준다.
        Utility.SetParent(setupTransform, blockScreenTransform, false);

        // Tells NGUI that the widget's parent changed, so it links to the panel now above it.
        blockScreen.ParentHasChanged();

        blockScreen.gameObject.SetActive(isActive);
    }
}
