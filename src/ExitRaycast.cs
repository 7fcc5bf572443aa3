/*
 * Each frame tests whether the controller's gaze ray hits this object's collider. It counts
 * seconds of continuous gaze in _lookAtTimer and resets the count to zero when the gaze leaves.
 */
using UnityEngine;

public class ExitRaycast : MonoBehaviour {
    public static float MAX_LOOK_TIME = 2f;

    public RayMoveController _controller;

    public float _lookAtTimer;
    public bool _isLookAt;

    public string _sceneName;

    private bool _setIcon;

    void Start()
    {
        _setIcon = false;
        _lookAtTimer = 0f;
    }

    void Update()
    {
        RaycastHit hitInfo;
        _isLookAt = GetComponent<Collider>().Raycast(_controller.Gaze, out hitInfo, Mathf.Infinity);

        if(_isLookAt)
        {
            // Registers only on the first hit frame and clears on leaving, so m_ExitRay points
            // here just while gazed at.
            if(!_setIcon)
            {
                _setIcon = true;
                _controller.m_ExitRay = this;
            }

            _lookAtTimer += Time.deltaTime;
        }
        else
        {
            if(_setIcon)
            {
                _setIcon = false;
                _controller.m_ExitRay = null;
            }

            _lookAtTimer = 0f;
        }
    }
}
