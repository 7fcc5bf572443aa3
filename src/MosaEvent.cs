/*
 * Drives a chasing creature through its Rigidbody. It turns and accelerates toward the player
 * until its first collision. It then shakes the player's camera and swims off along a
 * sideways-deflected heading for 20 seconds before chasing again. Entering any trigger doubles the
 * turn speed and fires the animator's Attack trigger. m_IsCollision switches Update and
 * FixedUpdate between chase and escape; OnCollisionEnter sets it and the CheckDistance coroutine
 * clears it.
 */
using UnityEngine;
using System.Collections;

public class MosaEvent : MonoBehaviour {
    
    public Animator m_MosaAnimator;

    public PlayerCollisionCheck m_Player;

    public AnimationClip m_MosaClip;

    public float m_MaxVelocity;
    public float m_RotSpeed;

    Rigidbody m_Rigidbody;
    bool m_IsCollision;

    Vector3 m_Direction;

    float m_OriginRot;

	// Use this for initialization
	void Start ()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_IsCollision = false;

        // The inspector turn speed is kept so that later changes scale from it rather than
        // compounding.
        m_OriginRot = m_RotSpeed;

        // The event is added to the shared clip at 0.5 seconds, once however many times this
        // starts, and calls PlayMosaEvent on any receiver the animator finds.
        AnimationEvent a_Event = new AnimationEvent();
        a_Event.time = 0.5f;
        a_Event.functionName = "PlayMosaEvent";

        if (!System.Array.Exists(m_MosaClip.events, e => e.functionName == a_Event.functionName))
            m_MosaClip.AddEvent(a_Event);
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!m_IsCollision)
        {
            Vector3 pos = m_Player.transform.position - transform.position;
            Quaternion rot = Quaternion.LookRotation(pos);

            transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * m_RotSpeed);
        }
        else
        {
            Quaternion rot = Quaternion.LookRotation(m_Direction);
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * m_RotSpeed);
            Debug.DrawRay(transform.position, m_Direction * 300, Color.red);
        }
	}

    void FixedUpdate()
    {
        if (!m_IsCollision)
        {
            Vector3 pos = m_Player.transform.position - transform.position;
            // Each physics step adds the facing plus twice the offset to the player, so the pull
            // grows with distance. Above m_MaxVelocity the velocity becomes the facing at full
            // speed: with a max of 10 and a speed of 12, it becomes forward × 10.
            m_Rigidbody.velocity += (transform.forward + pos * 2);

            if (m_Rigidbody.velocity.magnitude > m_MaxVelocity)
            {
                m_Rigidbody.velocity = transform.forward * m_MaxVelocity;
            }
        }
        else
        {
            m_Rigidbody.velocity += (transform.forward + m_Direction.normalized);
            if (m_Rigidbody.velocity.magnitude > m_MaxVelocity)
            {
                m_Rigidbody.velocity = transform.forward * m_MaxVelocity;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        m_RotSpeed = m_OriginRot * 2f;

        m_MosaAnimator.SetTrigger("Attack");
    }

    void OnCollisionEnter(Collision coll)
    {
        if (m_IsCollision)
            return;

        StartCoroutine(CheckDistance());

        m_IsCollision = true;
        m_Player.SendMessage("ShakeCamera");
        m_Direction = m_Rigidbody.velocity.normalized;

        // Widens the sideways part of the escape heading: (0.6, 0, 0.8) becomes (0.8, 0, 0.8),
        // which normalizes to about (0.71, 0, 0.71). An x of exactly 0 is pushed positive.
        if (m_Direction.x >= 0)
        {
            m_Direction.x += 0.2f;
        }
        else
        {
            m_Direction.x -= 0.2f;
        }

        m_Direction = m_Direction.normalized;
    }

    IEnumerator CheckDistance()
    {
        yield return new WaitForSeconds(20f);
        // Sets the turn speed to half the inspector value, whatever the trigger had raised it to,
        // and re-enables chasing and further collisions.
        m_RotSpeed = m_OriginRot / 2f;
        m_IsCollision = false;
    }
}
