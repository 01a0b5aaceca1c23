/*
 * A toggle extension that plays all its tweens forward and runs the onSelect delegates when the
 * state turns on, and plays them in reverse when it turns off. onSelect runs only on the on
 * transition.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIToggleDefault : UIToggleExtension
{
    [SerializeField]
    List<UITweener> tweens;
    public List<EventDelegate> onSelect;

    public virtual void Awake()
    {
    }

    public override void UpdateState(bool state)
    {
        if (state)
        {
            // 트위닝 애니메이션 이벤트
            if(tweens != null)
            {
                for (int i = 0; i < tweens.Count; ++i)
                    tweens[i].PlayForward();
            }

            EventDelegate.Execute(onSelect);
        }
        else
        {
            if(tweens != null)
            {
                for (int i = 0; i < tweens.Count; ++i)
                    tweens[i].PlayReverse();
            }
        }
    }
}
