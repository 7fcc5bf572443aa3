/*
 * Toggles walking when the gaze enters this object. Each frame it turns to the controller's
 * heading and raycasts the controller's Gaze against its collider. On the first frame of a hit, it
 * flips _isWalk, the move effect, its textures and the animator's Walk flag, and plays its sound
 * when walking starts.
 */
using UnityEngine;

public class WalkObjChecker : MonoBehaviour {

    public RayMoveController _controller;

    public Animator _walkAnimator;
    public bool _isLookedAt;

    public Texture _nonWalkTx;
    public Texture _walkTx;

    AudioSource _audio;

	// Use this for initialization
	void Start ()
    {
        _audio = GetComponent<AudioSource>();
        _isLookedAt = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
        transform.rotation = _controller.transform.rotation;
        // Keeps only the yaw, so the object stays upright while following the head.
        transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y, 0));

        RaycastHit hit;
        bool isLookedAt = GetComponent<Collider>().Raycast(_controller.Gaze, out hit, Mathf.Infinity);

        Renderer[] renders = GetComponentsInChildren<Renderer>();

        // _isLookedAt is cleared when the gaze leaves, so each new look toggles once rather than
        // every frame.
        if (!isLookedAt && _isLookedAt)
            _isLookedAt = false;

        if (isLookedAt)
        {
            if (_isLookedAt)
                return;
            _isLookedAt = isLookedAt;

            _controller._isWalk = !_controller._isWalk;
            _controller.m_moveEffect.SetActive(_controller._isWalk);
            if (_controller._isWalk)
            {
                _audio.Play();
            }

            for (int i = 0; i < renders.Length; i++)
            {
                if (_controller._isWalk)
                {
                    renders[i].material.SetTexture("_MainTex", _walkTx);
                }
                else
                {
                    renders[i].material.SetTexture("_MainTex", _nonWalkTx);
                }
            }

            _walkAnimator.SetBool("Walk", _controller._isWalk);
        }
    }
}
