/*
 * Plays one clip repeatedly while its object stays active, waiting a random time between
 * m_SoundTimeVariance x and y before each play and the clip's length after it.
 */
using UnityEngine;
using System.Collections;

public class RandomPlaySound : MonoBehaviour {

    AudioSource m_Source;

    public AudioClip m_Clip;
    public Vector2 m_SoundTimeVariance;

	// Use this for initialization
	void Start () {
        m_Source = GetComponent<AudioSource>();

        // Without m_Clip, the AudioSource keeps its own clip.
        if (m_Clip)
        {
            m_Source.clip = m_Clip;
        }

        StartCoroutine(RandomPlay());
    }

    IEnumerator RandomPlay()
    {
        while (gameObject.activeSelf)
        {
            float f_RndTime = Random.Range(m_SoundTimeVariance.x, m_SoundTimeVariance.y);
            yield return new WaitForSeconds(f_RndTime);
            m_Source.Play();
            yield return new WaitForSeconds(m_Source.clip.length);
        }
    }

}
