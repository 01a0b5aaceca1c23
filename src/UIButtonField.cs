/*
 * Shows one field's background, name, and open or closed state, and enters that field in normal or
 * infinite mode when its buttons are pressed. Setup stores the field entry that both enter methods
 * check.
 */
using UnityEngine;

public class UIButtonField : MonoBehaviour
{
    [SerializeField]
    private UISprite spriteField;
    
    // 필드 정보
    [SerializeField]
    private UILabel labelTitle;
    [SerializeField]
    private UILabel labelBestScore;

    [SerializeField]
    private UILabel labelInfiniteTitle;

    // 이동 가능여부
    [SerializeField]
    private GameObject open;
    [SerializeField]
    private GameObject close;

    [SerializeField]
    private GameObject buttonInfinite;

    private FieldTable.Field fieldInfo;

    public void Setup(FieldTable.Field info)
    {
        this.fieldInfo = info;
        this.spriteField.spriteName = Utility.GetFieldBackgroundSpriteName(info.id);
        this.labelTitle.text = Utility.GetFieldName(info.id);
        this.labelInfiniteTitle.text = Localization.Format("infinity_mode_enter", info.id);

        // The infinite-mode button starts hidden on each Setup and is not shown here.
        this.buttonInfinite.SetActive(false);

        if (info.open)
        {
            this.open.SetActive(true);
            this.close.SetActive(false);

            // An open field shows its best score only once it has been cleared, and a progress
            // text otherwise.
            if (info.clear)
            {
                this.labelBestScore.text = GameInfo.GetFieldBestScore(info.id).ToString();
            }
            else
            {
                this.labelBestScore.text = Localization.Get("difficulty_ progress");
            }
        }
        else
        {
            this.open.SetActive(false);
            this.close.SetActive(true);
        }
    }

    public void OnFieldEnter()
    {
        // Normal entry needs the field to be open and infinite entry below needs it cleared; in
        // any other case the field's error message is shown.
        if (fieldInfo != null && fieldInfo.open)
        {
            Utility.FieldEnter(fieldInfo.id, false);
        }
        else
        {
            Utility.ShowFieldErrorMessage(fieldInfo.id);
        }
    }

    public void OnInfiniteFieldEnter()
    {
        if (fieldInfo != null && fieldInfo.clear)
        {
            Utility.FieldEnter(fieldInfo.id, true);
        }
        else
        {
            Utility.ShowFieldErrorMessage(fieldInfo.id);
        }
    }
}
