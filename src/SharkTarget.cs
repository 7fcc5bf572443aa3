/*
 * Moves the point a shark steers at. With m_IsRotate, it orbits m_Target about world up at 3
 * degrees per second. Otherwise it glides in straight legs at m_MoveSpeed between random positions
 * from m_MoveArea. m_IsRotate is read in Start to set up the first leg.
 */
using UnityEngine;

public class SharkTarget : MonoBehaviour
{
    Vector3 m_RndPos;
    Vector3 m_OriginPos;

    float m_JourneyLength;

    float m_MoveTimer;
    public float m_MoveSpeed;

    public bool m_IsRotate;

    public Transform m_Target;

    public AerialArea m_MoveArea;

    // Use this for initialization
    void Start()
    {
        if (!m_IsRotate)
        {
            m_MoveTimer = 0;

            m_RndPos = m_MoveArea.GetRandomTargetPos();
            m_OriginPos = transform.position;

            m_JourneyLength = Vector3.Distance(m_OriginPos, m_RndPos);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_IsRotate)
        {
            MoveTarget();
        }
        else
        {
            transform.RotateAround(m_Target.position, Vector3.up, Time.deltaTime * 3f);
        }
    }

    /* MOVE TO TARGET POSITION */
    void MoveTarget()
    {
        m_MoveTimer += Time.deltaTime;
        float distCovered = m_MoveTimer * m_MoveSpeed;
        // A 10-unit leg at speed 2 takes 5 seconds; at a fraction of 1 the point snaps to the
        // target and the next leg starts from there.
        float fracJourney = distCovered / m_JourneyLength;

        if (fracJourney < 1.0f)
        {
            transform.position = Vector3.Lerp(m_OriginPos, m_RndPos, fracJourney);
        }
        else
        {
            transform.position = m_RndPos;

            m_OriginPos = transform.position;
            m_RndPos = m_MoveArea.GetRandomTargetPos();
            m_JourneyLength = Vector3.Distance(m_OriginPos, m_RndPos);

            m_MoveTimer = 0;
        }
    }
}
