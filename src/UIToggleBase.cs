using UnityEngine;

public class UIToggleBase : MonoBehaviour
{
    public UISprite sprtieUp;
    public UILabel label;
    public UIButton button;
    public UITweener tween;
    public CallbackResult<bool> onUpCheck;
    public Callback onSelect;

    /// <summary>
    /// Selection is read back from the sprite name, so it must match the name Select writes.
    /// </summary>
    public bool isSelect { get { return button.normalSprite.Equals("bax_button_01"); } }


    void Awake()
    {
        // 버튼 업 체크 무효화
        if (sprtieUp != null)
            sprtieUp.gameObject.SetActive(false);
    }

    public void UpCheck()
    {
        // Without a callback, the mark stays as Awake left it: hidden.
        if (sprtieUp != null && onUpCheck != null)
            sprtieUp.gameObject.SetActive(onUpCheck());
    }


    // 버튼 클릭함수는 상속해서 사용한다.
    public void Select()
    {
        // onSelect runs before the visuals change. tween, button and label must all be assigned.
        if (onSelect != null)
            onSelect();

        // 트위닝 애니메이션 이벤트
        tween.PlayForward();

        // 버튼 스프라이트
        button.normalSprite = "bax_button_01";

        // 라벨 컬러
        label.color = UISystem.instance.GetColorSetting().tabButtonSelect;
    }

    /// <summary>
    /// The visual reverse of Select. onSelect is not called.
    /// </summary>
    public void SelectClear()
    {
        // 트위닝 애니메이션 이벤트
        tween.PlayReverse();

        // 버튼 스프라이트
        button.normalSprite = "bax_button_00";

        // 라벨 컬러
        label.color = UISystem.instance.GetColorSetting().tabButtonDefault;
    }
}
