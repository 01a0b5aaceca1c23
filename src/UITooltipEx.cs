/*
 * Extends NGUI's UITooltip with a background sized around the text, an optional offset and an
 * optional UIInBoundVolume that can move the final position. Awake registers this object as the
 * shared tooltip instance, and the static Show methods reach it through that instance. SetText
 * anchors the tooltip at the last input position and keeps it on screen. It then sizes the
 * background and places it around the text according to the text widget's pivot.
 */
using UnityEngine;

public class UITooltipEx : UITooltip
{
    protected UIWidget _textWidget = null;

    protected UIInBoundVolume _externBoundVolume;

    [SerializeField]
    protected Vector2 _backgroundBorderExtend = Vector2.one;
    /// <summary>
    /// Offset in local units, added after screen clamping. Only the three-argument SetText sets it,
    /// and it stays in place for later calls.
    /// </summary>
    protected Vector2 _tooltipOffsetPos = Vector2.zero;

    protected virtual void Awake()
    {
        UITooltip.mInstance = this;

        // background pivot 설정 수정
        UIWidget bgWidget = background.gameObject.GetComponent<UIWidget>();
        // The background is centred and both it and the text start at the tooltip origin; the
        // pivot switch in SetText relies on this.
        bgWidget.rawPivot = UIWidget.Pivot.Center;
        background.transform.localPosition = Vector3.zero;

        // text pivot 설정 수정
        _textWidget = text.gameObject.GetComponent<UIWidget>();
        text.transform.localPosition = Vector3.zero;

        // Caches the transform, the child widgets and the starting position that the base tooltip
        // code works from.
        mTrans = transform;
        mWidgets = GetComponentsInChildren<UIWidget>();
        mPos = mTrans.localPosition;

        if (uiCamera == null)
        {
            uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }

        SetAlpha(0f);
    }

    protected override void SetText(string tooltipText)
    {
        if ((text != null) && !string.IsNullOrEmpty(tooltipText))
        {
            // A target alpha of 1 shows the tooltip; the else branch sets it to 0 to hide the
            // tooltip when the text is empty or there is no label.
            mTarget = 1f;
            mTooltip = UICamera.tooltipObject;
            text.text = tooltipText;
            mPos = UICamera.lastEventPosition;

            if (mSize.x != text.width || mSize.y != text.height)
            {
                text.width = 1;                // 강제로 text.cachedTransform.localScale 값을 계산 하게 만듬.
                text.height = 1;               // 강제로 text.cachedTransform.localScale 값을 계산 하게 만듬.
                text.MakePixelPerfect();
            }

            Transform transform = text.transform;
            // Read before any repositioning; used below to pad the background by the text's offset
            // from the origin.
            Vector3 localPosition = transform.localPosition;
            Vector3 localScale = transform.localScale;
            mSize = text.printedSize;
            mSize.x *= localScale.x;
            mSize.y *= localScale.y;

            if (uiCamera != null)
            {
                mPos.x = Mathf.Clamp01(mPos.x / Screen.width);
                mPos.y = Mathf.Clamp01(mPos.y / Screen.height);

                // dy_size is local units per half screen height, so height is screen pixels per
                // local unit, and viewportSize is the tooltip size as a screen fraction. At
                // 1280x720, with orthographic size 1 and parent scale 1/360, that is 1 pixel per
                // unit, so 200x50 text gives (0.156, 0.069).
                float dy_size = uiCamera.orthographicSize / mTrans.parent.lossyScale.y;
                float height = Screen.height * 0.5f / dy_size;
                Vector2 viewportSize = new Vector2(height * mSize.x / Screen.width, height * mSize.y / Screen.height);
                // Keeps the right edge on screen. Because the tooltip hangs down from its anchor,
                // this also keeps the bottom edge above the bottom of the screen.
                mPos.x = Mathf.Min(mPos.x, (1f - viewportSize.x));
                mPos.y = Mathf.Max(mPos.y, viewportSize.y);
                mTrans.position = uiCamera.ViewportToWorldPoint(mPos);
                // Reads the local position back so that the offset and the rounding below work in
                // local units.
                mPos = mTrans.localPosition;

                // 사용자 지정 offset 값 적용
                mPos.x += _tooltipOffsetPos.x;
                mPos.y += _tooltipOffsetPos.y;

                mPos.x = Mathf.Round(mPos.x);
                mPos.y = Mathf.Round(mPos.y);
                mTrans.localPosition = mPos;
            }
            else
            {
                // Without a camera, the same clamping is done in pixels, and then the origin is
                // moved to the screen centre.
                if ((mPos.x + mSize.x) > Screen.width)
                {
                    mPos.x = Screen.width - mSize.x;
                }
                if ((mPos.y - mSize.y) < 0f)
                {
                    mPos.y = mSize.y;
                }
                mPos.x -= Screen.width * 0.5f;
                mPos.y -= Screen.height * 0.5f;
            }

            if (background != null)
            {
                Vector4 padding = background.border;
                // Adds both border sides plus twice the text's inset beyond the border. With a
                // border of 8 on each side and text at (10,-12), the width grows by 16+4=20 and
                // the height by 16+8=24.
                mSize.x += (padding.x + padding.z) + ((localPosition.x - padding.x) * 2f);
                mSize.y += (padding.y + padding.w) + ((-localPosition.y - padding.y) * 2f);

                // 배경 크기 지정.
                float overBgWidth = _backgroundBorderExtend.x;
                float overBgHeight = _backgroundBorderExtend.y;

                // 텍스트 기준 점 위치 갱신.
                float halfTxtWidth = text.printedSize.x * 0.5f;
                float halftxtHeight = text.printedSize.y * 0.5f;
                // Puts the background centre at the text's centre, found from the text's pivot. A
                // TopLeft pivot shifts it half the text width right, half its height down and one
                // unit along z.
                switch (_textWidget.rawPivot)
                {
                    case UIWidget.Pivot.TopLeft: background.transform.localPosition = text.transform.localPosition + new Vector3(halfTxtWidth, -halftxtHeight, 1f); break;
                    case UIWidget.Pivot.Top: background.transform.localPosition = text.transform.localPosition + new Vector3(0f, -halftxtHeight, 1f); break;
                    case UIWidget.Pivot.TopRight: background.transform.localPosition = text.transform.localPosition + new Vector3(-halfTxtWidth, -halftxtHeight, 1f); break;
                    case UIWidget.Pivot.Left: background.transform.localPosition = text.transform.localPosition + new Vector3(halfTxtWidth, 0f, 1f); break;
                    case UIWidget.Pivot.Center: background.transform.localPosition = text.transform.localPosition + new Vector3(0f, 0f, 1f); break;
                    case UIWidget.Pivot.Right: background.transform.localPosition = text.transform.localPosition + new Vector3(-halfTxtWidth, 0f, 1f); break;
                    case UIWidget.Pivot.BottomLeft: background.transform.localPosition = text.transform.localPosition + new Vector3(halfTxtWidth, halftxtHeight, 1f); break;
                    case UIWidget.Pivot.Bottom: background.transform.localPosition = text.transform.localPosition + new Vector3(0f, halftxtHeight, 1f); break;
                    case UIWidget.Pivot.BottomRight: background.transform.localPosition = text.transform.localPosition + new Vector3(-halfTxtWidth, halftxtHeight, 1f); break;
                }

                background.width = Mathf.RoundToInt(mSize.x + overBgWidth);
                background.height = Mathf.RoundToInt(mSize.y + overBgHeight);

                //반대로 화면 바운더리 체크에서도 이루어진다.
                if (_externBoundVolume != null)
                {
                    // The size passed on grows by the distance from the tooltip anchor to the
                    // background centre, so the whole box is tested. The callback replaces mPos
                    // with the adjusted position.
                    Vector2 diff = new Vector2(Mathf.Abs(mPos.x - background.transform.localPosition.x), Mathf.Abs(mPos.y - background.transform.localPosition.y));
                    _externBoundVolume.SetItemInfo(mPos, new Vector2(background.width + diff.x, background.height + diff.y), (Vector2 a_adjustPos) =>
                    {
                        mPos = a_adjustPos;
                    });
                }
            }
        }
        else
        {
            mTooltip = null;
            mTarget = 0f;
        }
    }

    void OnCallbackAdjustPos(Vector2 _adjustPos)
    {
    }

    /// <summary>
    /// 툴팁 출력
    /// </summary>
    public void SetText(string a_text, Vector2 a_offsetPos, UIInBoundVolume a_boundVolume)
    {
        // Stored before SetText runs, so this call uses them, and they stay in place for later
        // one-argument calls.
        _tooltipOffsetPos = a_offsetPos;
        _externBoundVolume = a_boundVolume;
        SetText(a_text);
    }

    public static void Show(string a_text, Vector2 a_offsetPos, UIInBoundVolume a_boundVolume)
    {
        // Does nothing until a tooltip has registered itself. The cast assumes that the registered
        // instance is a UITooltipEx.
        if (null != UITooltip.mInstance)
        {
            UITooltipEx tooltipEx = (UITooltipEx)UITooltip.mInstance;
            tooltipEx.SetText(a_text, a_offsetPos, a_boundVolume);
        }
    }

    public static void Show(string a_text, int a_type)
    {
        if (null != UITooltip.mInstance)
        {
            UITooltipEx tooltipEx = (UITooltipEx)UITooltip.mInstance;
            // Reuses the offset and bound volume from the last three-argument call.
            tooltipEx.SetText(a_text);
        }
    }
}
