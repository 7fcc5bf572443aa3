/*
 * Handles the player rig's scene flow and physics reactions. On wake it fades the screen in and
 * applies the global VR mode. Escape fades out to the select or main scene, barrier collisions
 * toggle the out-of-area warning, and LoadScene fades out to a scene picked by index. ShakeCamera,
 * also reached by SendMessage, jitters the rig for two seconds around where it stood.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class PlayerCollisionCheck : MonoBehaviour {

    FadeInOut m_FadeManager;
    /// <summary>
    /// Indexed by LoadScene's fishNum, so index 0 is the first animal scene; the order must match
    /// the numbers callers pass.
    /// </summary>
    static string[] SceneNames = new string[]
    {
        "Scene01_Whale",
        "Scene02_Shark",
        "Scene03_Seal",
        "Scene04_Dolphin",
        "Scene05_Jellyfish",
        "Scene06_Manta",
        "Scene07_Mosa",
        string.Empty,
        string.Empty,
        "Scene00_Demo",
        "Main"
    };

    Rigidbody m_Rigidbody;

    public GameObject _notArea;

    const float SHAKE_TIME = 2f;
    Vector3 m_OriginPos;

    void Awake()
    {
        m_FadeManager = GameObject.Find("FadeManager").GetComponent<FadeInOut>();
        m_FadeManager.InitializeScale();
        m_FadeManager.FadeIn(false, null);

        GetComponent<Cardboard>().VRModeEnabled = GlobalVariance.gv3DVRMode;

        m_Rigidbody = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (SceneManager.GetActiveScene().name.Equals("Scene00_Select"))
                m_FadeManager.FadeOut("Main");
            else
            {
                // Select is offered only when at least one animal is unlocked; with none, Escape
                // returns to Main.
                bool b_AnyEnabled = false;
                for (int i = 0; i < GlobalVariance.gvEnableAnimals.Length; i++)
                    b_AnyEnabled |= GlobalVariance.gvEnableAnimals[i];

                if (b_AnyEnabled)
                    m_FadeManager.FadeOut("Scene00_Select");
                else
                    m_FadeManager.FadeOut("Main");
            }
        }
    }

    void OnCollisionEnter(Collision other)
    {
        // Any collision stops the rig, not only barrier ones.
        m_Rigidbody.velocity = Vector3.zero;

        if (other.gameObject.tag.Equals("OutBarrier"))
        {
            _notArea.SetActive(true);
        }
    }

    void OnCollisionExit(Collision other)
    {
        if (other.gameObject.tag.Equals("OutBarrier"))
        {
            _notArea.SetActive(false);
        }
    }

    public void LoadScene(int fishNum)
    {
        // Stops the gaze walker before the fade starts.
        GetComponentInChildren<RayMoveController>()._isWalk = false;
        m_FadeManager.FadeOut(SceneNames[fishNum]);
    }

    public void ShakeCamera()
    {
        m_OriginPos = transform.position;
        StartCoroutine(StartShake());
    }

    IEnumerator StartShake()
    {
        float f_Timer = 0;
        float f_Variance = 0.2f;
        while (f_Timer < SHAKE_TIME)
        {
            yield return new WaitForEndOfFrame();
            f_Timer += Time.deltaTime;

            // Each frame the position is redrawn within ±0.2 of the stored point on every axis
            // rather than accumulating, and the stored point is restored after SHAKE_TIME.
            float f_RndX = Random.Range(m_OriginPos.x - f_Variance, m_OriginPos.x + f_Variance);
            float f_RndY = Random.Range(m_OriginPos.y - f_Variance, m_OriginPos.y + f_Variance);
            float f_RndZ = Random.Range(m_OriginPos.z - f_Variance, m_OriginPos.z + f_Variance);
            transform.position = new Vector3(f_RndX, f_RndY, f_RndZ);
        }
        transform.position = m_OriginPos;
    }
}
