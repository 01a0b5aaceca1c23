/*
 * Save portal that ends a dungeon run. Start spawns the save prefab and, outside the Checkpoint
 * scene, arms collision and plays the idle animation. Entering asks for confirmation, which the
 * Tutorial scene skips. It then disarms further entries and runs OnEvent, which blocks the screen,
 * plays the start animation through, switches to the loop and broadcasts EnterExitPortal.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using UnityEngine;

public class PortalSave : PortalDefault
{
    Animation portalAnim;
    bool isCollisionEnable;

    protected override void Start()
    {
        base.Start();

        if (SceneLoad.Instance.sceneName == "Checkpoint")
        {
            // In the Checkpoint scene portalAnim is never fetched and OnEnter does nothing, so
            // OnEvent never starts there.
            isCollisionEnable = false;
        }
        else
        {
            isCollisionEnable = true;
            portalAnim = portalObject.GetComponentInChildren<Animation>();
            portalAnim.CrossFade("Potal_ani_idle");
        }
    }

    protected override string GetResourcePath()
    {
        return "Background/" + PortalSetting.instance.saveSourceObject.name;
    }

    protected override Vector3 GetAddPosition()
    {
        return PortalSetting.instance.saveAddPosition;
    }

    protected override void OnEnter()
    {
        if (isCollisionEnable == true)
        {
            base.OnEnter();

            if(PlayerJoystick.current != null)
            {
                PlayerJoystick.current.Release();
            }

            if(SceneLoad.Instance.sceneName == "Tutorial")
            {
                isCollisionEnable = false;
                StartCoroutine(OnEvent());
            }
            else
            {
                // The treasure list count is shown as the number of cleared stages.
                int clearStage = GameInfo.treasureList.Count;

                Utility.ShowMessageBox(
                    Localization.Get("dungeon_end_title"),
                    Localization.Format("dungeon_end_msg", clearStage),
                    MessageBoxType.YESNO,
                    () =>
                        {
                            // Collision is disarmed only after the player confirms; the no choice
                            // has a null callback and leaves the portal armed for the next entry.
                            isCollisionEnable = false;
                            StartCoroutine(OnEvent());
                        },
                        null
                );
            }
        }
    }

    IEnumerator OnEvent()
    {
        UISystem.instance.ShowPanel("Panel BlockScreen");
        yield return new WaitForSeconds(1f);

        float animationTime = 0;
        portalAnim.CrossFade("potal_ani_start");

        // Loops while the clip reports playing and also until the elapsed GameTime reaches the
        // clip length, so the loop clip starts no earlier than one full start-clip length.
        while (portalAnim.IsPlaying("potal_ani_start") || animationTime < portalAnim["potal_ani_start"].length)
        {
            animationTime += GameTime.deltaTime;
            yield return null;
        }

        portalAnim.CrossFade("potal_ani_loop");
        
        Messenger.Broadcast("EnterExitPortal", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
