/*
 * Connects the on-screen skill buttons to a ClientSkillController. Initialize puts the left and
 * right buttons into one list, resets them, places each skill by its slot number, and hides the
 * buttons from index 5 on. It then hands its own slot methods to the controller as callbacks, so
 * later slot changes reach the buttons by index. The last started instance is exposed through
 * current. Reservation requests go out as "RequestReserveSkill" messages unless DisableReservation
 * was called.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISkillController : MonoBehaviour
{
    /// <summary>
    /// Set in Start and cleared in OnDestroy only while it still points at that instance, so
    /// destroying an older instance does not clear a newer one.
    /// </summary>
    public static UISkillController	current;

    public AudioSource audioChangeSlot;
    public AudioSource audioMoveUpSlot;
    public AudioSource audioMoveDownSlot;
    public AudioSource lightingSound;
    public GameObject prefab;

    private List<UIUseSkillButton> skillButtons = new List<UIUseSkillButton>();

    private bool isDisable;


    void Start()
    {
        current = this;

        //처음에 한번 실행하고 비활성화 해줘서 사용시 부하를 줄인다.
        audioChangeSlot.Play();
        audioChangeSlot.Stop();

        audioMoveUpSlot.Play();
        audioMoveUpSlot.Stop();

        audioMoveDownSlot.Play();
        audioMoveDownSlot.Stop();

        lightingSound.Play();
        lightingSound.Stop();
    }

    void OnDestroy()
    {
        if (current == this)
        {
            current = null;
        }
    }

    /// <summary>
    /// Can be called again for a new controller, since the button list is cleared and rebuilt.
    /// </summary>
    public void Initialize(ClientSkillController skillController, UIUseSkillButton[] leftbuttons, UIUseSkillButton[] rightbuttons)
    {
        // 캐릭터 정보 UI가 열려있다면 예약을 닫는다
        Messenger<int>.Broadcast("RequestReserveSkill", -1, MessengerMode.DONT_REQUIRE_LISTENER);

        // Left buttons come first, then right ones: with five left buttons, the first right button
        // is index 5.
        skillButtons.Clear();
        if (leftbuttons != null)
        {
            skillButtons.AddRange(leftbuttons);
        }
        if (rightbuttons != null)
        {
            skillButtons.AddRange(rightbuttons);
        }

        for (int i = 0; i < skillButtons.Count; i++)
        {
            // Every button is reset and made visible before skills are placed, so buttons with no
            // skill stay cleared.
            skillButtons[i].Initialize(this, i, false);
            skillButtons[i].Clear();
            VisibleSlot(i);
        }

        // 기본 설정에서 스킬 정보 입력
        List<ClientSkill> skillList = skillController.GetSkillList();
        for (int i = 0; i < skillList.Count; i++)
        {
            ClientSkill skill = skillList[i];
            // Only slots below 10 are used, and the slot number is the button index. Example: slot
            // 3 goes to button 3, while slot 13 is skipped even though 13 % 10 is 3.
            int index = skill.data.slot % 10;

            if (skill.data.slot < 10 &&
                index < skillButtons.Count)
            {
                skillButtons[index].Setup(skill);
            }
        }

        // 마지막 5개의 하단 버튼은 보여주지 않는다.
        for (int i = 5; i < skillButtons.Count; i ++)
        {
            skillButtons[i].SetVisible(false);
        }

        // From here on, the controller drives the buttons through these callbacks, using the same
        // list indexes.
        skillController.onEnableSkill = EnableSkill;
        skillController.onActiveSlot = ActiveSlot;
        skillController.onInactiveSlot = InactiveSlot;
        skillController.onVisibleSlot = VisibleSlot;
        skillController.onInvisibleSlot = InvisibleSlot;
        skillController.onChangeIcon = ChangeIcon;
    }

    private void EnableSkill(int index, ClientSkill skill)
    {
        // This and the other index-based methods ignore any index at or past the button count.
        if (index < skillButtons.Count)
        {
            skillButtons[index].Setup(skill);
        }
    }

    public void ActiveSlot(int index)
    {
        if (index < skillButtons.Count)
        {
            skillButtons[index].SetActive(true);
        }
    }

    public void InactiveSlot(int index)
    {
        if (index < skillButtons.Count)
        {
            skillButtons[index].SetActive(false);
        }
    }

    public void VisibleSlot(int index)
    {
        if (index < skillButtons.Count)
        {
            skillButtons[index].SetVisible(true);
        }
    }

    public void InvisibleSlot(int index)
    {
        if (index < skillButtons.Count)
        {
            skillButtons[index].SetVisible(false);
        }
    }

    public void Reserve(UIUseSkillButton slot)
    {
        if (!isDisable)
        {
            // The button's index is broadcast, whether or not any listener is present.
            Messenger<int>.Broadcast("RequestReserveSkill", slot.index, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// 넉다운 캔슬등의 비활성화 되는 스킬의 경우 누르고 있어도 예약을 하지 않기 위해 사용하는 플레그
    /// </summary>
    public void DisableReservation()
    {
        // The flag stays set until EnableReservation, and Reserve checks it on every call.
        isDisable = true;
    }

    public void EnableReservation()
    {
        isDisable = false;
    }

    public void ChangeIcon(int index, string name)
    {
        if (index < skillButtons.Count)
        {
            skillButtons[index].ChangeIcon(name);
        }
    }

    public void Highlight(int index, float time)
    {
        if(index < skillButtons.Count)
        {
            skillButtons[index].Highlight(time);
        }
    }

    public void FocusOn(int index)
    {
        if(index < skillButtons.Count)
        {
            skillButtons[index].FocusOn();
        }
    }

    public void FocusOff(int index)
    {
        if(index < skillButtons.Count)
        {
            skillButtons[index].FocusOff();
        }
    }
    

    public void PlayChangeSlotSound()
    {
        // A sound that is already playing is not restarted, so rapid calls don't cut it off.
        if (audioChangeSlot != null && !audioChangeSlot.isPlaying)
        {
            audioChangeSlot.Stop();
            audioChangeSlot.Play();
        }
    }

    public void PlayMoveUpSound()
    {
        if (audioMoveUpSlot != null && !audioMoveUpSlot.isPlaying)
        {
            audioMoveUpSlot.Stop();
            audioMoveUpSlot.Play();
        }
    }

    public void PlayMoveDownSound()
    {
        if (audioMoveDownSlot != null && !audioMoveDownSlot.isPlaying)
        {
            audioMoveDownSlot.Stop();
            audioMoveDownSlot.Play();
        }
    }

    public void PlayLightingSound()
    {
        if (lightingSound != null && !lightingSound.isPlaying)
        {
            lightingSound.Stop();
            lightingSound.Play();
        }
    }
}
