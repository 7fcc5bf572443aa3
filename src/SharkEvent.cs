/*
 * Adds animation events to the shark clip and reacts to them. Each entry of m_EventKeyFrame
 * becomes a PlayEvent call carrying its index, plus a final event at the clip's end. With three
 * keyframes, events 0 and 1 play their sounds, 2 hides m_DisableObject and 3 deactivates this
 * object.
 */
using UnityEngine;

public class SharkEvent : MonoBehaviour {

    public AnimationClip m_SharkAniClip;

    public AudioSource m_Source;
    public float[] m_EventKeyFrame;
    public AudioClip[] m_SharkEventSound;

    public GameObject m_DisableObject;

    void Start()
    {
        AnimationEvent[] t_Events = new AnimationEvent[m_EventKeyFrame.Length + 1];

        for(int i = 0; i < t_Events.Length; i++)
        {
            if (i < t_Events.Length - 1)
            {
                t_Events[i] = new AnimationEvent();
                // Keyframes are frame numbers at 30 per second, so frame 45 fires at 1.5 seconds.
                t_Events[i].time = m_EventKeyFrame[i] / 30f;
                t_Events[i].functionName = "PlayEvent";
                t_Events[i].intParameter = i;
            }
            else
            {
                t_Events[i] = new AnimationEvent();
                t_Events[i].time = m_SharkAniClip.length;
                t_Events[i].functionName = "PlayEvent";
                t_Events[i].intParameter = i;
            }

            m_SharkAniClip.AddEvent(t_Events[i]);
        }
    }

    public void PlayEvent(int num)
    {
        if (num < m_EventKeyFrame.Length - 1)
        {
            m_Source.clip = m_SharkEventSound[num];
            m_Source.Play();
        }
        else if (num == m_EventKeyFrame.Length - 1)
        {
            m_DisableObject.SetActive(false);
        }
        else if(num == m_EventKeyFrame.Length)
        {
            gameObject.SetActive(false);
        }
    }

}
