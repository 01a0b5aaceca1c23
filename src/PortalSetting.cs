using UnityEngine;

public class PortalSetting : MonoBehaviour
{
    private static PortalSetting _instance = null;

    /// <summary>
    /// 설정 정보 파일
    /// </summary>
    public static PortalSetting instance
    {
        get
        {
            // Loaded once from a resource prefab and cached; returns null if the prefab or
            // component is missing.
            if(_instance == null)
            {
                GameObject prefab = ResourceSystem.Load("Portal Setting") as GameObject;
               
                if(prefab != null)
                {
                    // Uses the prefab asset's component without instantiating it, so values match
                    // the asset.
                    _instance = prefab.GetComponent<PortalSetting>();
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// 전투 상점 이동 포탈 특수 오브젝트 리소스
    /// </summary>
    public Object battleSourceObject;

    /// <summary>
    /// 전투 룸 복귀 포탈 특수 오브젝트 리소스
    /// </summary>
    public Object battleBackSourceObject;

    /// <summary>
    /// 전투 룸 이동 포탈 특수 오브젝트 리소스
    /// </summary>
    public Object battleEnterSourceObject;

    /// <summary>
    /// 체크 포인트 세이브 포탈 오브젝트 리소스
    /// </summary>
    public Object saveSourceObject;

    /// <summary>
    /// 체크 포인트 전투 포탈 오브젝트 리소스
    /// </summary>
    public Object checkpointRoomSourceObject;

    /// <summary>
    /// 플레이어 포탈에 지정된 S로부터 이격 거리
    /// </summary>
    public float playerSpawnDistance = 5;
    
    /// <summary>
    /// 포탈 오브젝트 생성 위치 : 왼 > 오 > 위 > 아래
    /// </summary>
    public Vector3[] portalObjectSpawnPositions = new Vector3[4];

    /// <summary>
    /// 세이브 포탈 추가 이동 값. : 오브젝트 장식
    /// </summary>
    public Vector3 saveAddPosition = new Vector3();

    /// <summary>
    /// 전투 포탈 추가 이동 값 : 오브젝트 장식
    /// </summary>
    public Vector3 checkpointRoomAddPosition = new Vector3();
}
