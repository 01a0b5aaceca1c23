/*
 * At Awake, instantiates a prefab as a child with an optional name, a local transform and this
 * object's layer, then removes this component.
 */
using UnityEngine;

public class DynamicPrefab : MonoBehaviour
{
    public GameObject prefab;

    public string rename;

    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale = Vector3.one;

    void Awake()
    {
        if(prefab != null)
        {
            GameObject clone = GameObject.Instantiate(prefab) as GameObject;

            if(clone != null)
            {
                if(!string.IsNullOrEmpty(rename))
                {
                    clone.name = rename;
                }

                // The clone is parented first and the local values are set afterwards, so the
                // offsets are relative to this object.
                clone.transform.parent = transform;
                clone.transform.localPosition = position;
                clone.transform.localRotation = Quaternion.Euler(rotation);
                clone.transform.localScale = scale;

                Utility.ChangeLayersRecursively(clone.transform, gameObject.layer);
            }
        }

        // Removes only this component, even when no prefab was set; the clone and this GameObject
        // remain.
        Destroy(this);
    }
}
