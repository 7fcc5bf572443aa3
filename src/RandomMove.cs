/*
 * Wanders an object in its local space. It glides in a straight line at m_MoveSpeed units per
 * second to a random point with each axis between -0.5 and 0.5, then picks another point from
 * where it arrived.
 */
using UnityEngine;

public class RandomMove : MonoBehaviour 
{
	public float m_MoveSpeed;

    float m_MoveTimer;
    float m_JourneyLength;

    Vector3 m_OriginPos;
    Vector3 m_RndPos;

    // Use this for initialization
    void Start () 
	{
        m_MoveTimer = 0;

        m_RndPos = RandomMoveChildTarget();
        m_OriginPos = transform.localPosition;

        m_JourneyLength = Vector3.Distance(m_OriginPos, m_RndPos);
    }
	
	// Update is called once per frame
	void Update () 
	{
        MoveTarget();
	}

	/* MOVE TO TARGET POSITION */
	void MoveTarget()
	{
        m_MoveTimer += Time.deltaTime;
        float distCovered = m_MoveTimer * m_MoveSpeed;
        // Progress is time × speed over leg length: a 0.5-unit leg at speed 0.25 reaches 1 after
        // two seconds, then the object snaps to the target and a new leg starts.
        float fracJourney = distCovered / m_JourneyLength;

        if (fracJourney < 1.0f)
        {
            transform.localPosition = Vector3.Lerp(m_OriginPos, m_RndPos, fracJourney);
        }
        else
        {
            transform.localPosition = m_RndPos;

            m_OriginPos = transform.localPosition;
            m_RndPos = RandomMoveChildTarget();
            m_JourneyLength = Vector3.Distance(m_OriginPos, m_RndPos);
            m_MoveTimer = 0;
        }
   }

	/* SET RANDOM POSITION OF THE CHILD QUAD */
	Vector3 RandomMoveChildTarget()
	{
        float f_Min = -0.5f;
        float f_Max = 0.5f;

        float f_RndX, f_RndY, f_RndZ;
		f_RndX = Random.Range(f_Min, f_Max);
		f_RndY = Random.Range(f_Min, f_Max);
		f_RndZ = Random.Range(f_Min, f_Max);

		return new Vector3(f_RndX, f_RndY, f_RndZ);
    }
}
