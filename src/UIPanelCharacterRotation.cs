/*
 * Each frame, places a widget over a 3D target and sizes it to the target's projected width. The
 * width is 2 × radius along the panel's right axis, and the height is the full screen height in UI
 * units; the collider is resized to match. Setup supplies the target and the camera that renders
 * it. The widget is hidden whenever the target, that camera or the UI main camera is missing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIPanelCharacterRotation : UIPanelBase
{
    public UIWidget widget;
    public float radius = 0.3f;

    private Transform target = null;
    private Camera cam = null;

    public void Setup(Transform tm, Camera cam)
    {
        target = tm;
        this.cam = cam;
    }

    void Update()
    {
        if (null != target && null != UISystem.instance.mainCamera && null != cam)
        {
            if (false == widget.gameObject.activeSelf)
            {
                widget.gameObject.SetActive(true);
            }

            // Viewport coordinates are shared between cameras, so this maps the target from the
            // world camera onto the UI camera's world space.
            Vector3 positionCenter = UISystem.instance.mainCamera.ViewportToWorldPoint(cam.WorldToViewportPoint(target.position));
            Vector3 positionRight = UISystem.instance.mainCamera.ViewportToWorldPoint(cam.WorldToViewportPoint(target.position + cachedTransform.right * radius));
            // Offsets use this panel's right axis, not the target's.
            Vector3 positionLeft = UISystem.instance.mainCamera.ViewportToWorldPoint(cam.WorldToViewportPoint(target.position -cachedTransform.right * radius));

            // z is zeroed so all three points sit in the UI plane before conversion to local
            // space.
            positionCenter.z = positionLeft.z = positionRight.z = 0f;

            positionCenter = cachedTransform.InverseTransformPoint(positionCenter);
            positionRight = cachedTransform.InverseTransformPoint(positionRight);
            positionLeft = cachedTransform.InverseTransformPoint(positionLeft);

            float h = 0f;
            UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);

            if (null != root)
            {
                // Example: screen height 1080 with pixelSizeAdjustment 0.5 gives 542. Without a
                // UIRoot, h stays 0.
                h = Screen.height * root.pixelSizeAdjustment + 2f;
            }

            // Only x follows the target; the widget's own y is kept.
            widget.cachedTransform.localPosition = new Vector3(positionCenter.x, widget.cachedTransform.localPosition.y);
            // Example: left at -40 and right at 60 give a width of 100.
            widget.width = Mathf.RoundToInt(Mathf.Abs(positionRight.x - positionLeft.x));
            widget.height = (int)h;
            widget.ResizeCollider();
        }
        else
        {
            if (widget.gameObject.activeSelf)
            {
                widget.gameObject.SetActive(false);
            }
        }
    }
}
