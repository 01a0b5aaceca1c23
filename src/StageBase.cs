/*
 * Base for stage scenes: it swaps the background prefab, opens the main panel, creates the player
 * camera once and advances the escape handler each frame. Auto-moving rebuilds a waypoint queue
 * from the targets gathered by SearchTarget and AddTarget, detouring around Room Collision walls.
 * It then steers clientPlayer toward each waypoint in turn by setting its move direction and
 * waiting until it is within 0.3 units. StartAutoMoving stops any running move first, and stopping
 * puts the player back to idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageBase : MonoBehaviour
{
	protected ClientActor			clientPlayer;
	protected GameObject			background;
	protected PlayerCamera			playerCamera;
	protected UIPanelMain			mainPanel;
	
	private GameEscape escape = new GameEscape();
	
	// Auto Move
	List<Transform> destinationList = new List<Transform>();
	private Coroutine coroutineMoving;
	Queue<Vector3> pathQueue = new Queue<Vector3>();
	
	protected virtual void SpawnBackground(string prefab)
	{
		// DestroyImmediate removes the old background at once, before the replacement is
		// instantiated.
		if (background != null)
			DestroyImmediate(background);
		background = GameHelper.Instantiate(prefab) as GameObject;
	}
	
	protected virtual void SpawnPlayer() { }
	
	protected virtual void SpawnUI()
	{
		mainPanel = UISystem.instance.ShowPanel<UIPanelMain>("Panel Main", false);
	}
	
	protected void SpawnPlayerCamera(CameraViewType camViewType)
	{
		// Only the first call creates a camera; later view types are ignored.
		if (playerCamera == null)
			playerCamera = GameHelper.CreatePlayerCamera(clientPlayer, camViewType, false);
	}
	
	protected void InitializeEscape(GameEscape.EscapeType type)
	{
		escape.Initialize(this, type);
	}
	
	protected virtual void Update()
	{
		escape.Update();
	}
	
	protected virtual void SearchTarget()
	{
		// Clears the target list; targets added afterwards through AddTarget are visited in the
		// order they were added.
		destinationList.Clear();
	}
	
	/// <summary>
	/// Null targets are dropped.
	/// </summary>
	protected void AddTarget(Transform target)
	{
		if (target != null)
			destinationList.Add(target);
	}
	
	public void StartAutoMoving()
	{
		StopAutoMoving();
		coroutineMoving = StartCoroutine(PlayAutoMoving());
	}
	
	public void StopAutoMoving()
	{
		if (coroutineMoving != null)
		{
			StopCoroutine(coroutineMoving);
			coroutineMoving = null;
			// moveDirection is zeroed because the coroutine may be stopped between waypoints while
			// the player is still running.
			clientPlayer.moveDirection = Vector3.zero;
			clientPlayer.ChangeState("idle");
		}
	}
	
	// 이동 방향 계산
	private Vector3 AddPath(Transform target, Vector3 myPos)
	{
		Vector3 destination = target.position;
		
		RaycastHit hitInfo;
		// Each wall hit between the current point and the target adds a detour waypoint bounced
		// off the wall, at most 10 of them; past that the path goes straight on to the target.
		int detours = 0;
		while (detours++ < 10 && Physics.Linecast(myPos, destination, out hitInfo, 1 << LayerMask.NameToLayer("Room Collision")))
		{
		    Vector3 vec = hitInfo.point;
		    Vector3 dir = vec - myPos;
		    Vector3 reflectDir = Vector3.Reflect(dir, hitInfo.normal);
		    reflectDir.Normalize();
			
		    // The detour point lies 5 to 11 units from the hit point along the reflected
		    // direction: a hit 3 units away still bounces 5, and one 20 units away bounces only
		    // 11. If that leg also hits a wall, the distance is halved.
		    myPos = vec + (reflectDir * Mathf.Clamp(dir.magnitude, 5f, 11f));
			
		    if (Physics.Linecast(vec, myPos, out hitInfo, 1 << LayerMask.NameToLayer("Room Collision")))
		    {
				myPos = Vector3.Lerp(vec, myPos, 0.5f);
		    }
			
	        pathQueue.Enqueue(myPos);
		}
		
		pathQueue.Enqueue(destination);
		
		// Returns the last detour point, or the unchanged start when no wall was hit, so the next
		// target's path begins there rather than at the destination.
		return myPos;
	}
	
	private IEnumerator PlayAutoMoving()
	{
		pathQueue.Clear();
		Vector3 myPos = clientPlayer.cachedTransform.position;
		for (int i = 0; i < destinationList.Count; i++)
		{
			myPos = AddPath(destinationList[i], myPos);
		}
		
		while (pathQueue.Count > 0)
		{
			Vector3 end = pathQueue.Dequeue();
			clientPlayer.ChangeState("run");
			// The direction is fixed once per waypoint and its vertical part dropped.
			Vector3 dir = Vector3.Normalize(end - clientPlayer.cachedTransform.position);
			dir.y = 0;
			clientPlayer.moveDirection = dir;
			
			// The coroutine only waits here and moves nothing itself; reaching within 0.3 units
			// releases the next waypoint.
			while (Vector3.Distance(end, clientPlayer.cachedTransform.position) > 0.3f)
			{
				yield return null;
			}
		}
		
		clientPlayer.moveDirection = Vector3.zero;
		clientPlayer.ChangeState("idle");
	}
}
