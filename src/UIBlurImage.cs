/*
 * Shows the part of CameraBlur's render texture that lies behind this UITexture, through a
 * material copy of its own. When the widget moves or resizes, Update recomputes the texture offset
 * and scale. When the widget colour changes, Update copies it into the material and then nudges
 * the widget so the change is picked up.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class UIBlurImage : MonoBehaviour
{    
    [SerializeField]
    Texture maskTexture = null;
    private UITexture uiTex;
    private Material mat;
    private Transform cachedTransform;

    private Color lastColor;
    private Vector2 lastSize = Vector2.zero;
    private Vector2 lastPos = Vector2.zero;

    void Awake()
    {
        cachedTransform = transform;
        uiTex = GetComponent<UITexture>();
        mat = GameHelper.Instantiate("Material/m_blur_render") as Material;
        mat.mainTexture = CameraBlur.renderTexture;

        if (maskTexture != null)
        {
            mat.SetTexture("_MaskTex", maskTexture);
        }

        uiTex.material = mat;
    }

    void OnDestroy()
    {
        // The material was made in Awake for this widget alone, so it is destroyed along with it.
        Destroy(mat);
    }

    void Update()
    {
        bool dirty = false;

        Vector2 size = new Vector2(uiTex.width, uiTex.height);
        Vector2 pos = new Vector2(cachedTransform.localPosition.x, cachedTransform.localPosition.y);

        if (pos != lastPos || size != lastSize)
        {
            lastPos = pos;
            lastSize = size;

            pos = UISystem.instance.cachedTransform.InverseTransformPoint(cachedTransform.position);

            Vector2 pivot = uiTex.pivotOffset;

            // pos is now in UISystem root space; this moves it from the pivot to the widget
            // centre. A TopLeft pivot (0,1) adds half the width and subtracts half the height.
            pos.x -= (pivot.x - 0.5f) * size.x;
            pos.y -= (pivot.y - 0.5f) * size.y;

            Vector2 totalSize = UISystem.instance.GetTotalSize();

            float w = totalSize.x;
            float h = totalSize.y;

            float x = pos.x - size.x / 2;
            float y = pos.y - size.y / 2;

            // Maps the bottom-left corner into 0–1 UI space. With a 1280x720 total size and a
            // 200x100 widget centred at 0,0, the offset is (540/1280, 310/720) ≈ (0.42, 0.43) and
            // the scale is about (0.156, 0.139).
            float _uOffset = (x + w * 0.5f) / w;
            float _vOffset = (y + h * 0.5f) / h;


            float _uScale = size.x / w;
            float _vScale = size.y / h;

            mat.SetTextureOffset("_MainTex", new Vector2(_uOffset, _vOffset));
            mat.SetTextureScale("_MainTex", new Vector2(_uScale, _vScale));

            dirty = true;
        }


        if (lastColor != uiTex.color)
        {
            lastColor = uiTex.color;
            mat.SetColor("_Color", uiTex.color);
            dirty = true;
        }

        if (dirty)
        {
            SetDirty();
        }
    }

    public void SetDirty()
    {
        if (uiTex != null)
        {
            // Raising and then restoring the depth leaves it unchanged, but it runs through the
            // depth setter so NGUI processes the widget again.
            uiTex.depth++;
            uiTex.depth--;
        }
    }
}
