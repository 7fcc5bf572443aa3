/*
 * Runs the VR camera's gaze interface. While an ExitRaycast target is gazed at, a radial slider
 * fills from its look timer. When the slider is full, the choice is carried out by fading to a
 * scene, going to the select or main screen, or quitting. The component also walks the parent rig
 * forward in FixedUpdate while _isWalk is set; WalkObjChecker toggles that flag and
 * PlayerCollisionCheck clears it. Its forward Gaze ray serves those checks.
 */
using UnityEngine;
using UnityEngine.UI;

public class RayMoveController : MonoBehaviour
{

    public bool _isWalk;
    public Transform _player;
    public float _moveSpeed;

    public Image m_ParentImage;
    public Image m_TimerSlider;

    public ExitRaycast m_ExitRay;
    public GameObject m_moveEffect;

    bool m_IsExit;

    GameObject m_prevObj;
    GameObject m_crossHair;
    AudioSource _audio;

    void Start()
    {
        m_prevObj = null;

        Transform crossTrans = transform.FindChild("Crosshair3D");
        if (crossTrans != null)
        {
            m_crossHair = crossTrans.gameObject;
        }

        _isWalk = m_IsExit = false;
        // Start always replaces any inspector value with this transform's parent, which is the
        // rigidbody moved when walking.
        _player = transform.parent;

        _audio = GetComponent<AudioSource>();
    }

    void Update()
    {
        // Once the gaze timer fills, input is frozen until a scene loads, except when the target
        // name is not recognised or its animal is locked.
        if (m_IsExit)
            return;

        if (m_ExitRay != null && m_ExitRay._isLookAt)
        {
            // m_prevObj holds last frame's target, so the action fires only when the same object
            // was gazed at on consecutive frames; a new target only shows its fill.
            if(m_prevObj == m_ExitRay.gameObject)
            {
                m_ParentImage.enabled = true;
                m_TimerSlider.fillAmount = m_ExitRay._lookAtTimer / ExitRaycast.MAX_LOOK_TIME;

                if (m_TimerSlider.fillAmount >= 1.0f)
                {
                    _audio.Play();

                    m_IsExit = true;
                    m_TimerSlider.enabled = false;

                    FadeInOut lc_FadeManager = GameObject.Find("FadeManager").GetComponent<FadeInOut>();

                    // Same rule as Escape in PlayerCollisionCheck: from the select scene go to
                    // Main, and from elsewhere go to select only when any animal is unlocked.
                    if (m_ExitRay._sceneName == "Main")
                    {
                        if(Application.loadedLevelName == "Scene00_Select")
                        {
                            lc_FadeManager.FadeOut("Main");
                        }
                        else
                        {
                            bool b_AnyEnabled = false;
                            for (int i = 0; i < GlobalVariance.gvEnableAnimals.Length; i++)
                                b_AnyEnabled |= GlobalVariance.gvEnableAnimals[i];

                            if (b_AnyEnabled)
                                lc_FadeManager.FadeOut("Scene00_Select");
                            else
                                lc_FadeManager.FadeOut("Main");
                        }
                    }
                    else if(m_ExitRay._sceneName == "Exit")
                    {
                        Application.Quit();
                    }
                    else if(m_ExitRay._sceneName.StartsWith("Scene"))
                    {
                        // The two digits after "Scene" pick the animal: "Scene03_Seal" reads 03,
                        // which is index 2 in gvEnableAnimals. "Scene00_..." gives -1 and always
                        // loads.
                        string sceneNumber = m_ExitRay._sceneName.Substring(5, 2);
                        int animalIndex = int.Parse(sceneNumber) - 1;

                        if(animalIndex == - 1)
                        {
                            lc_FadeManager.FadeOut(m_ExitRay._sceneName);
                        }
                        else if (GlobalVariance.gvEnableAnimals[animalIndex])
                        {
                            lc_FadeManager.FadeOut(m_ExitRay._sceneName);
                        }
                        else
                        {
                            // A locked animal drops the target and re-arms the slider and input
                            // instead of loading.
                            m_ExitRay = null;
                            m_TimerSlider.fillAmount = 0;
                            m_TimerSlider.enabled = true;

                            m_IsExit = false;
                        }
                    }
                    else
                    {
                        m_ExitRay = null;
                        m_TimerSlider.fillAmount = 0;
                        m_TimerSlider.enabled = true;

                        m_IsExit = false;
                    }
                }
            }
            else
            {
                m_ParentImage.enabled = true;
                m_TimerSlider.fillAmount = m_ExitRay._lookAtTimer / ExitRaycast.MAX_LOOK_TIME;
            }
        }
        else if(m_ExitRay != null && !m_ExitRay._isLookAt)
        {
            m_ParentImage.enabled = false;
            m_TimerSlider.fillAmount = 0;
        }

        // With no target, the crosshair is shown and the fill hidden. With a target, the crosshair
        // is hidden and the target is remembered for the next frame.
        if (m_ExitRay == null)
        {
            m_prevObj = null;
            m_ParentImage.enabled = false;
            m_TimerSlider.fillAmount = 0f;

            if (m_crossHair != null)
            {
                m_crossHair.SetActive(true);
            }
        }
        else
        {
            m_prevObj = m_ExitRay.gameObject;

            if (m_crossHair != null)
            {
                m_crossHair.SetActive(false);
            }
        }
    }

    void FixedUpdate()
    {
        if (_isWalk)
        {
            // Moves the parent to this camera's position plus one step along its gaze (speed ×
            // deltaTime), so walking follows where the head points.
            _player.GetComponent<Rigidbody>().MovePosition(transform.position +
                transform.forward * _moveSpeed * Time.deltaTime);
        }
    }

    public Ray Gaze
    {
        get { return new Ray(transform.position, transform.forward); }
    }

    void OnCollisionEnter(Collision other)
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
    }
}
