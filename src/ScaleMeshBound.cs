/*
 * Multiplies the mesh's bounding box size by scale once in Awake, keeping the box's center where
 * it was.
 */
using UnityEngine;

public class ScaleMeshBound : MonoBehaviour
{
	public float scale = 1.0f;
	
	void Awake ()
	{
		MeshFilter filter = GetComponent<MeshFilter>();
		if(filter != null) {
			Mesh mesh = filter.mesh;
			Bounds bounds = mesh.bounds;
			bounds.size = new Vector3(bounds.size.x  * scale, bounds.size.y * scale, bounds.size.z * scale);
			mesh.bounds = bounds;
		}
	}
}
