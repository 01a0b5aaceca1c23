using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class InteractionElement : MonoBehaviour 
{
	public Material highlightMaterial;
	public Renderer[] renderers;
	public Animation animation;
	public AudioClip soundInteraction;
	public AudioClip soundRelease;
    
    private AudioSource audioSource;
    private Coroutine animCoroutine;
    private List<Material> oldMaterials = new List<Material>();
    private SocialClip socialClip = new SocialClip();

    /// <summary>
    /// Clip table filled from the Animation's state names in Initialize; any slot may stay null.
    /// </summary>
    public class SocialClip
    {
        public AnimationClip idle;
        public AnimationClip start;
        public AnimationClip loop;
        public AnimationClip end;

        /// <summary>
        /// Unknown keys return null, which Play treats as nothing to play.
        /// </summary>
        public AnimationClip GetClip(string key)
        {
            switch (key)
            {
                case "idle":
                    return idle;
                case "start":
                    return start;
                case "loop":
                    return loop;
                case "end":
                    return end;
                default:
                    return null;
            }
        }
    }

    public void Initialize(GameObject target)
    {
        // An AudioSource is fetched or added only when at least one sound is assigned, so
        // PlaySound returns early otherwise.
        if (soundInteraction != null || soundRelease != null)
        {
            audioSource = target.GetComponent<AudioSource>();
            if (audioSource == null)
            {
                // 없다면 Clone 오브젝트에게 추가해줌.
                audioSource = target.AddComponent<AudioSource>();
            }
        }

        if (animation != null)
        {
            var iter = animation.GetEnumerator();
            while (iter.MoveNext())
            {
                AnimationState anim = (AnimationState)iter.Current;
                
                // 애니메이션 이름에 규칙에 맞게 애니메이션을 분류한다. : 규칙은 idle/start/loop/end 이다.
                // 예시 idle   -> action_social_01_idle/action_social_02_idle 으로 애니메이션 이름이 만들어질 경우.
                // 예시 start  -> action_social_01_start/action_social_02_start 으로 애니메이션 이름이 만들어질 경우.
                // 예시 loop   -> action_social_01_loop/action_social_02_loop 으로 애니메이션 이름이 만들어질 경우.
                // 예시 end    -> action_social_01_end/action_social_02_end 으로 애니메이션 이름이 만들어질 경우.
                // 예시 social -> action_social_01/action_social_02 으로 애니메이션 이름이 만들어질 경우. (start 는 생략됨)
                if (anim.name.Contains("idle"))
                {
                    socialClip.idle = anim.clip;
                }
                else if (anim.name.Contains("loop"))
                {
                    socialClip.loop = anim.clip;
                }
                else if (anim.name.Contains("end"))
                {
                    socialClip.end = anim.clip;
                }
                else if (anim.name.Contains("start") || anim.name.Contains("social"))
                {
                    socialClip.start = anim.clip;
                }
            }

            // 루프가 없으면 idle 로...
            if (socialClip.loop == null)
            {
                socialClip.loop = socialClip.idle;
            }
        }

        if(renderers != null)
        {
            // Saved in renderer order; ChangeMaterial(false) restores by the same index, so the
            // renderers array must not change after this.
            for(int i = 0; i < renderers.Length; ++i)
            {
                oldMaterials.Add(renderers[i].sharedMaterial);
            }
        }
	}

    public void ChangeMaterial(bool change)
    {
        if(renderers == null)
        {
            return;
        }

        // A null highlightMaterial leaves the current materials untouched.
        if(change)
        {
            if(highlightMaterial != null)
            {
                for(int i = 0; i < renderers.Length; ++i)
                {
                    renderers[i].sharedMaterial = highlightMaterial;
                }
            }
        }
        else
        {
            for(int i = 0; i < renderers.Length; ++i)
            {
                renderers[i].sharedMaterial = oldMaterials[i];
            }
        }
    }

	public void Play(bool interaction)
	{
        // Coroutines cannot start on an inactive object, so nothing plays while it is hidden.
        if(animation != null && gameObject.activeSelf)
		{
            AnimationClip startClip = null;
            AnimationClip loopClip = null;

            // 상호작용은 시작과 루프.
            if (interaction)
            {
                startClip = socialClip.GetClip("start");
                loopClip = socialClip.GetClip("loop");
            }
            // 상호작용 해제는 End 와 Idle
            else
            {
                startClip = socialClip.GetClip("end");
                loopClip = socialClip.GetClip("idle");
            }


            // 재생될 클립이 있어야 함.
            if (startClip != null)
            {
                // start 클립을 재생시킴. 이때 현재 재생 중인 클립이 Idle 이었던 경우라면 CrossFade 해서 자연스럽게 이어서 재생해줌.
                //                                      아니라면 끊기고 재생되는 것처럼 보일 것임. 이때는 관련 Animation Clip 의 wrap 설정이 default 로 되어있는지 체크해 볼 것.
                if (animation.IsPlaying(startClip.name) == false)
                {
                    PlaySound(interaction);

                    // Only one sequence runs at a time; the previous one is stopped before its
                    // follow-up clip.
                    if (animCoroutine != null)
                    {
                        StopCoroutine(animCoroutine);
                        animCoroutine = null;
                    }

                    animCoroutine = StartCoroutine(PlayAction(startClip, loopClip));
                }
            }
        }
	} 

    /// <summary>
    /// 사운드 재생
    /// </summary>
    /// <param name="interaction"></param>
    void PlaySound(bool interaction)
    {
        if(audioSource == null)
        {
            return;
        }

        // 효과음 재생
        AudioClip targetSoundClip = interaction ? soundInteraction : soundRelease;
        if (targetSoundClip != null)
        {
            audioSource.PlayOneShot(targetSoundClip);
        }
    }

    IEnumerator PlayAction(AnimationClip startClip, AnimationClip endClip)
    {
        animation.CrossFade(startClip.name, 0.3f);

        // Waits until no state is playing, which relies on the start clip not looping.
        while (animation.isPlaying == true)
        {
            yield return null;
        }

        // With no follow-up clip the coroutine ends here without clearing animCoroutine; Play
        // stops it anyway before starting a new one.
        if (endClip == null)
        {
            yield break;
        }

        animation.CrossFade(endClip.name, 0.3f);

        animCoroutine = null;
    }
}
