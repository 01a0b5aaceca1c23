using UnityEngine;

/// <summary>
/// Static entry points for battle logic; each call is ignored when the matching UI controller is
/// not present.
/// </summary>
public class BattleController
{
    // 스킬슬롯 하이라이트 설정
    public static void HighlightSlot(int index, float time)
    {
        if (UISkillController.current != null)
        {
            UISkillController.current.Highlight(index, time);
        }
    }

    // 스킬슬롯 포커스 표지 표시
    public static void FocusSlotOn(int index)
    {
        if (UISkillController.current != null)
        {
            UISkillController.current.FocusOn(index);
        }
    }

    // 스킬슬롯 포커스 표지 끔
    public static void FocusSlotOff(int index)
    {
        if (UISkillController.current != null)
        {
            UISkillController.current.FocusOff(index);
        }
    }

    // 상태변경버튼 하이라이트 설정
    public static void HighlightStance(int number, float time)
    {
        if (UIChangeState.current != null)
        {
            UIChangeState.current.Highlight(number, time);
        }
    }

    // 상태변경버튼 포커스 표지 표시
    public static void FocusStanceOn(int number)
    {
        if (UIChangeState.current != null)
        {
            UIChangeState.current.FocusOn(number);
        }
    }

    // 상태변경버튼 포커스 표지 끔
    public static void FocusStanceOff(int number)
    {
        if (UIChangeState.current != null)
        {
            UIChangeState.current.FocusOff(number);
        }
    }

    // 거대몬스터 접근 경고창 표시
    public static void ShowWarning()
    {
        // Unlike the other methods, this one has no null check and relies on UISystem.instance
        // existing.
        UISystem.instance.ShowPanel("Panel Warning", false);
    }
}
