/*
 * Plays the assigned audio source whenever PlayMosaEvent is called.
 */
using UnityEngine;

public class EventMosa : MonoBehaviour {
    public AudioSource m_Source;
    public void PlayMosaEvent()
    {
        m_Source.Play();
    }
}
