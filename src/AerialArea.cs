using UnityEngine;

/// <summary>
/// The area that shark targets roam: the bounds of this object's collider.
/// </summary>
public class AerialArea : MonoBehaviour
{
    public Vector3 GetRandomTargetPos()
    {
        Bounds area = GetComponent<Collider>().bounds;

        return new Vector3(Random.Range(area.min.x, area.max.x),
                           Random.Range(area.min.y, area.max.y),
                           Random.Range(area.min.z, area.max.z));
    }
}
