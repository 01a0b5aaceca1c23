/*
 * Keeps a secondary camera's viewport fitted to the screen rectangle between two marker
 * transforms, as seen by sourceCamera. The fit is recalculated every LateUpdate, in edit mode too;
 * Setup supplies the camera to drive.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIAdjustViewportCustom : MonoBehaviour
{
    public Camera sourceCamera;
    public float fullSize = 1.0f;

    public Transform topLeft;
    public Transform bottomRight;

    private Camera mCam;

    void Start()
    {
        if (sourceCamera == null)
            sourceCamera = UISystem.instance.mainCamera;
    }

    public void Setup(Camera cam, float depth)
    {
        mCam = cam;
        mCam.depth = depth;
    }

    void LateUpdate()
    {
        if (mCam != null && sourceCamera != null && topLeft != null && bottomRight != null)
        {
            Vector3 left = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 right = sourceCamera.WorldToScreenPoint(bottomRight.position);
            // The viewport rect is in 0–1 screen fractions from the bottom-left. On a 1000x500
            // screen, with topLeft at (100,400) and bottomRight at (600,100), the rect is x 0.1, y
            // 0.2, width 0.5, height 0.6, and orthographicSize becomes fullSize × 0.6.
            Rect r = new Rect(left.x / Screen.width, right.y / Screen.height, (right.x - left.x) / Screen.width, (left.y - right.y) / Screen.height);
            float size = fullSize * r.height;

            if (r != mCam.rect)
            {
                mCam.rect = r;
            }

            if (mCam.orthographicSize != size)
            {
                mCam.orthographicSize = size;
            }
        }
    }
}
