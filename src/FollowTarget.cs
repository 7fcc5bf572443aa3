/*
 * Each frame moves along its own forward direction by the target's per-frame speed, scaled by 0.6
 * when m_IsMosa is set, then turns to face m_LookAt.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{    
    public RotateAroundObject m_TargetObj;
    public Transform m_LookAt;
	public bool m_IsMosa;
	
	void Start () {
        Debug.Log(transform.forward);
	}
	
	// Update is called once per frame
	void Update () {
		if( m_IsMosa)
			transform.Translate(transform.forward * (m_TargetObj.GetDeltaSpeed() * 0.6f), Space.World );
		else
        	transform.Translate(transform.forward * m_TargetObj.GetDeltaSpeed(), Space.World);
		
        Vector3 dir = m_LookAt.position - transform.position;

        transform.rotation = Quaternion.LookRotation(dir);
	}

}
