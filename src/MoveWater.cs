/*
 * Sets the main and bump texture offsets of each renderer to Time.time times the speeds, and spins
 * this object about local Y at -80 times scrollSpeedY degrees per second.
 */
using UnityEngine;

public class MoveWater : MonoBehaviour
{
	public Renderer[] waterRender;
	
	public float scrollSpeedX = 0.005f;
	public float scrollSpeedY = 0.005f;

	void Start () 
	{
	}

	void FixedUpdate () 
	{		
		float offsetX = Time.time * scrollSpeedX;
        float offsetY = Time.time * scrollSpeedY;

		for( int i = 0; i < waterRender.Length; ++i )
		{
			waterRender[i].material.SetTextureOffset ("_MainTex", new Vector2(offsetX, offsetY));
			waterRender[i].material.SetTextureOffset ("_BumpMap", new Vector2(offsetX, offsetY));
		}

        transform.Rotate(new Vector3(0, Time.deltaTime * scrollSpeedY * -80, 0), Space.Self);
    }
}
