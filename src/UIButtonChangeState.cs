/*
 * Controls one state-change button: showing or hiding its event sequence, a focus overlay, and a
 * highlight that hides itself after a set time. Highlight turns the highlight on and stores its
 * duration, and Update counts that duration down with GameTime.deltaTime and hides the highlight
 * once it reaches zero.
 */
using UnityEngine;

public class UIButtonChangeState : MonoBehaviour
{
    [SerializeField]
    private Sequence
        event_sequence_;

    [SerializeField]
    private GameObject
        highlight_objects_;

    [SerializeField]
    private GameObject
        focus_objects_;

    private float
        highlight_time_;

    public void Initialize()
    {
        FocusOff();
        // A zero duration makes Update hide the highlight on the next frame, so initialization
        // leaves it off.
        Highlight(0);
        SetActive(false);
    }

    // 컨트롤러 보이고끄기
    public void SetActive(bool active)
    {
        if(event_sequence_ != null)
        {
            event_sequence_.gameObject.SetActive(active);
        }
    }

    // 하이라이트 설정
    public void Highlight(float time)
    {
        if (highlight_objects_ != null)
        {
            highlight_objects_.SetActive(true);
            highlight_time_ = time;
        }
    }

    // 쉴드를 뒤집어 씌우기(선택된 상태)
    public void FocusOn()
    {
        if(focus_objects_ != null)
        {
            focus_objects_.SetActive(true);
        }
    }

    // 쉴드를 벗기기
    public void FocusOff()
    {
        if (focus_objects_ != null)
        {
            focus_objects_.SetActive(false);
        }
    }

    void Update()
    {
        // 하이라이트 시간 처리
        if (highlight_objects_ != null && highlight_objects_.activeSelf == true)
        {
            highlight_time_ -= GameTime.deltaTime;
            if(highlight_time_ <= 0)
            {
                highlight_objects_.SetActive(false);
            }
        }
    }
}
