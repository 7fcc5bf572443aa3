/*
 * Steers a flocking shark through its Rigidbody. At random intervals, the Start coroutine nudges
 * velocity toward the flock's velocity, its target and some noise, then clamps the speed and
 * restarts the turn. Update then eases the rotation from that moment's heading toward the new
 * velocity. m_Controller must be set before Start runs, since it is read there and in every steer.
 */
using UnityEngine;
using System.Collections;

public class SharkMoving : MonoBehaviour
{
    Rigidbody m_RigidBody;
    float rotStep = 0f;
    Quaternion curRot;

    public float m_RotSpeed;
    public float m_MaxVelocity;
    public float m_MinVelocity;
    public Vector2 m_RandomWaitTime;
    public float m_Randomness;


    public Transform m_Target;

    public Animator m_FishAnimator;

    internal BoidControllerShark m_Controller;

    // Use this for initialization
    IEnumerator Start()
    {
        m_RigidBody = GetComponent<Rigidbody>();

        if (m_Controller.m_IsTargetRotate)
        {
            // Target-rotating flocks swim 1.3 times faster at both limits.
            m_MaxVelocity *= 1.3f;
            m_MinVelocity *= 1.3f;
        }

        while (true)
        {
            // rotStep and curRot restart the slerp in TargetRotation from the current rotation
            // after each velocity change.
            rotStep = 0f;
            curRot = transform.rotation;

            m_RigidBody.velocity += Steer() * Time.deltaTime;

            float f_curSpeed = m_RigidBody.velocity.magnitude;
            if (f_curSpeed > m_MaxVelocity)
            {
                m_RigidBody.velocity = m_RigidBody.velocity.normalized * m_MaxVelocity;
            }
            else if (f_curSpeed < m_MinVelocity)
            {
                m_RigidBody.velocity = m_RigidBody.velocity.normalized * m_MinVelocity;
            }

            float waitTime = Random.Range(m_RandomWaitTime.x, m_RandomWaitTime.y);

            yield return new WaitForSeconds(waitTime);
        }
    }

    // Update is called once per frame
    void Update()
    {
        TargetRotation();
    }

    /* DIRECTION ROTATION */
    void TargetRotation()
    {
        Vector3 AheadPos = m_RigidBody.velocity + transform.localPosition;
        Vector3 ForwardDir = AheadPos - transform.localPosition;

        if (ForwardDir == Vector3.zero)
            return;

        rotStep += Time.deltaTime * m_RotSpeed;

        // At m_RotSpeed 2, the turn completes in half a second, and the rotation then holds until
        // the next steer.
        if (rotStep < 1f)
        {
            transform.rotation = Quaternion.Slerp(curRot, Quaternion.LookRotation(ForwardDir), rotStep);
        }

        if (m_FishAnimator)
        {
            // Animation speed follows swim speed: at m_MinVelocity it plays at 1.4, and at twice
            // that speed at 2.8.
            m_FishAnimator.speed = m_RigidBody.velocity.magnitude / m_MinVelocity * 1.4f;
        }
    }

    Vector3 Steer()
    {
        Vector3 randomize = new Vector3((Random.value * 2) - 1, (Random.value * 2) - 1, (Random.value * 2) - 1);
        randomize.Normalize();
        randomize *= m_Randomness;

        Vector3 flockPos = m_Controller.flockVelocity - m_RigidBody.velocity;
        Vector3 targetPos = m_Target.position - transform.position;

        return flockPos + (targetPos * 2) + randomize;
    }
}
