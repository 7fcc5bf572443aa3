/*
 * Spawns a flock of sharks as children of this object and keeps their average velocity for other
 * code to read. Awake places each shark at a random point in this object's collider box. It then
 * either gives each shark its own spawned target in the same box or points every shark at the one
 * target transform. Update sums each shark's rigidbody velocity and divides by flockSize into
 * flockVelocity.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoidControllerShark : MonoBehaviour {

	public SharkMoving m_SharkPrefab;

    public Transform m_TargetPrefab;
    public int flockSize;
	
	public Collider m_InstanceArea;
    public AerialArea m_Area;

    public bool m_IsTargetRotate;


    internal Vector3 flockVelocity = Vector3.zero;

    private List<SharkMoving> boids = new List<SharkMoving>();

    void Awake( )
    {
        for( int i = 0; i < flockSize; i++ )
        {
            SharkMoving boid = Instantiate(m_SharkPrefab, transform.position, transform.rotation) as SharkMoving;
            boid.transform.parent = transform;

            // Random.value times size minus extents spreads each axis from -extents to +extents; a
            // size of 10 on x gives x between -5 and 5.
            boid.transform.localPosition = new Vector3( (Random.value * GetComponent<Collider>().bounds.size.x),
														(Random.value * GetComponent<Collider>().bounds.size.y),
														(Random.value * GetComponent<Collider>().bounds.size.z)) - GetComponent<Collider>().bounds.extents;

            if (!m_IsTargetRotate)
            {
                Transform target = Instantiate(m_TargetPrefab, transform.position, transform.rotation) as Transform;
                target.parent = transform;
                target.GetComponent<SharkTarget>().m_MoveArea = m_Area;

                target.localPosition = new Vector3((Random.value * GetComponent<Collider>().bounds.size.x),
                                                            (Random.value * GetComponent<Collider>().bounds.size.y),
                                                            (Random.value * GetComponent<Collider>().bounds.size.z)) - GetComponent<Collider>().bounds.extents;
                
                boid.m_Target = target;

            }
            else
            {
                boid.m_Target = m_TargetPrefab;
            }

            boid.m_Controller = this;
            boids.Add(boid);

        }
    }

    void Update( )
    {
        Vector3 theVelocity = Vector3.zero;

        foreach( SharkMoving boid in boids)
        {
            theVelocity += boid.GetComponent<Rigidbody>().velocity;
        }

        flockVelocity = theVelocity / flockSize;
    }

	/// <summary>
	/// Needs flockSize of at least 1, since an empty list has no element 0.
	/// </summary>
	public Transform GetShark()
	{
		return boids[0].transform;
	}
}
