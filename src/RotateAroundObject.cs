/*
 * Orbits m_Target around the world up axis at m_RotAngle degrees per second and records the
 * distance moved in the last frame, which GetDeltaSpeed returns as a per-frame distance.
 */
using UnityEngine;

public class RotateAroundObject : MonoBehaviour {

    public Transform m_Target;
    public float m_RotAngle = 4f;

    float m_DeltaSpeed;

    // Use this for initialization
    void Start () {

        m_DeltaSpeed = 0f;

    }
	
	// Update is called once per frame
	void Update () {

        Vector3 prevPos = transform.position;

        transform.RotateAround(m_Target.position, Vector3.up, -m_RotAngle * Time.deltaTime);

        m_DeltaSpeed = (transform.position - prevPos).magnitude;
    }
    
    public float GetDeltaSpeed()
    {
        return m_DeltaSpeed;
    }
}
