/*
 * Stays active only if its event's animal is unlocked or its number is past the unlock table. A
 * Player-tagged collider entering it loads that event's scene and hides it.
 */
using UnityEngine;
using System;

public class FishEventCheck : MonoBehaviour {
    public int m_MyEventNum;

    void Awake()
    {
        if(m_MyEventNum < GlobalVariance.gvEnableAnimals.Length 
            && GlobalVariance.gvEnableAnimals[m_MyEventNum] == false)
        {
            gameObject.SetActive(false);
        }
    }

	void OnTriggerEnter (Collider other) 
	{
		if (other.tag.Equals("Player"))
		{
			PlayerCollisionCheck player = other.GetComponent<PlayerCollisionCheck>();
			player.LoadScene(m_MyEventNum);
            gameObject.SetActive(false);
		}
	}
}
