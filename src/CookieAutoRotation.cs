/*
 * Spins this object around its local forward axis at scrollSpeedY degrees per second.
 */
using UnityEngine;

public class CookieAutoRotation : MonoBehaviour
{
    public float scrollSpeedY;

    void Update()
    {
        float deltaSpeed = Time.deltaTime * scrollSpeedY;
        transform.Rotate(Vector3.forward, deltaSpeed);
    }
}
