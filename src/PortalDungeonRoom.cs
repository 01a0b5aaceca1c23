/*
 * Sets up a room-exit portal for one EnterDirection. Setup picks a prefab by PortalType; for Next,
 * the choice depends on whether the callback reports that room as already built. It then parents
 * the prefab here and places it at that direction's PortalSetting offset. When the player touches
 * the trigger, input is frozen, the actor is set to idle and a Back or Next message is broadcast.
 * GetSpawnPosition and GetSpawnRotation give where an arriving player is placed.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class PortalDungeonRoom : MonoBehaviour
{
    public EnterDirection direction;

    [HideInInspector]
    public PortalType portalType;

    private GameObject portalObject;

    /// <summary>
    /// Maps direction to a zero-based slot clamped to 0..3. For example, a direction value of 1
    /// gives 0, a value of 0 gives 0 after clamping, and 6 gives 3.
    /// </summary>
    public int index
    {
        get
        {
            return Mathf.Clamp((int)direction - 1, 0, 3);
        }
    }

    /// <summary>
    /// 초기 설정.
    /// </summary>
    /// <param name="portalType">포탈 타입 : None, Back, Next</param>
    /// <param name="callbackJoinRoom">해당 스테이지의 방향정보를 알려주면 현재 오브젝트 타입이 Next 라면 이미 구성된 스테이지인지 검사한 결과를 반환해줌. 이미 스테이지가 구성되어 있다면 true, 아니라면 false </param>
    public void Setup(PortalType portalType, CallbackResult<bool, EnterDirection> callbackJoinRoom)
    {
        this.portalType = portalType;

        switch (portalType)
        {
            case PortalType.None :
                {
                    portalObject = null;
                    // None deactivates the object and returns before any placement, so
                    // portalObject stays null.
                    gameObject.SetActive(false);
                }
                return;

            case PortalType.Back :
                {
                    portalObject = GameHelper.Instantiate("Background/" + PortalSetting.instance.battleBackSourceObject.name) as GameObject;
                }
                break;

            case PortalType.Next:
                {
                    // A null callback counts as not joined, so the plain battleSourceObject prefab
                    // is used.
                    if (callbackJoinRoom != null && callbackJoinRoom(this.direction) == true)
                    {
                        portalObject = GameHelper.Instantiate("Background/" + PortalSetting.instance.battleEnterSourceObject.name) as GameObject;
                    }
                    else
                    {
                        portalObject = GameHelper.Instantiate("Background/" + PortalSetting.instance.battleSourceObject.name) as GameObject;
                    }
                }
                break;
        }

        // Portal Spawn Position 설정. (지형에 있는 포탈 스파우너 위치에 포탈 등장. 포탈 스파우너는 총 4개가 존재하며 그 순서를 가지고 스폰될 위치를 결정.)
        Vector3 position = Vector3.zero;
        // Slot 0 is used when direction minus 1 is not below the array length. For example, with 4
        // positions a direction value of 5 gives 4, which is not below 4, so it falls back to slot
        // 0.
        int spawnIndex = 0;

        // Enter Direction 이 갯수보다 Direction 의 값이 클 수가 없음.
        if((int)direction - 1 < PortalSetting.instance.portalObjectSpawnPositions.Length)
        {
            spawnIndex = (int)direction - 1;
        }
        position = PortalSetting.instance.portalObjectSpawnPositions[spawnIndex];

        // 부모 - 자식 관계 설정
        Utility.SetParent(transform, portalObject.transform, false);

        // The offset is read along this portal's own right, up and forward axes, so it turns with
        // the portal.
        portalObject.transform.position = transform.position
                    + (transform.right * position.x)
                    + (transform.up * position.y)
                    + (transform.forward * position.z);
    }

    void OnTriggerEnter(Collider collider)
    {
        // The joystick release, UI input lock and nonbattle_idle state run for any type; only Back
        // and Next then broadcast.
        if (collider.gameObject.CompareTag("Player"))
        {
            if(PlayerJoystick.current != null)
            {
                PlayerJoystick.current.Release();
            }

            UISystem.instance.SetInputState(false);

            ClientActor actor = collider.GetComponent<ClientActor>();

            if(actor != null)
            {
                actor.ChangeState("nonbattle_idle");
            }
            
            switch (portalType)
            {
                case PortalType.Back :
                    {
                        Messenger.Broadcast("EnterPrevPortal", MessengerMode.DONT_REQUIRE_LISTENER);
                    }
                    break;

                case PortalType.Next:
                    {
                        Messenger<EnterDirection>.Broadcast("EnterNextPortal", direction, MessengerMode.DONT_REQUIRE_LISTENER);
                    }
                    break;
            }
        }
    }

    public Vector3 GetSpawnPosition()
    {
        // Puts the player playerSpawnDistance units behind the portal along -forward; for example,
        // a distance of 5 places them 5 units back.
        return transform.position + (-transform.forward * PortalSetting.instance.playerSpawnDistance);
    }

    public Quaternion GetSpawnRotation()
    {
        // Faces the arriving player along -forward, the same way the spawn offset points.
        return Quaternion.LookRotation(-transform.forward);
    }
}
