/*
 * Checks Android permissions when the scene starts. If any in m_multiPermissions are denied, it
 * requests them, through the popup when one is assigned; otherwise it loads Intro.
 * AndroidPermission reports back through the callbacks wired in Start. The request result quits
 * the app when a denied permission is listed in m_needPermissions, and loads Intro otherwise.
 * Escape hides the popup, which sends the stored request.
 */
using UnityEngine;
using System.Collections;

public class PermissionChecker : MonoBehaviour
{
	/// <summary>
	/// Request codes passed with every request, so single and multiple requests carry different
	/// codes.
	/// </summary>
	const int SINGLE_PERMISSION = 0;
	const int MULTIPLE_PERMISSION = 1;
	
	private AndroidPermission m_permissionCheck = null;
	
	[SerializeField] private PermissionPopup m_popup;
	[SerializeField] private string m_singlePermission;
	[SerializeField] private string[] m_multiPermissions;
	[SerializeField] private string[] m_needPermissions;

	FadeInOut m_loading;
	
	void Start()
	{
        m_loading = GetComponentInChildren<FadeInOut>();

		// Setup, callback wiring and the first check run only while no AndroidPermission exists
		// yet.
		if (m_permissionCheck == null)
		{
			m_permissionCheck = new AndroidPermission();
			m_permissionCheck.Init();
			
			m_permissionCheck.OnCheckExplainAction = OnCheckExplain;
			m_permissionCheck.OnCheckNonExplainAction = OnCheckNonExplain;
			m_permissionCheck.OnCheckAlreadyAction = OnCheckAlready;
			m_permissionCheck.OnCheckFailedAction = OnCheckFailed;
			m_permissionCheck.OnResultAction = OnRequestResult;

            // With nothing denied, the app goes straight to Intro and no request is made.
            if (CheckDeninedPermissions())
                CheckMultiPermission();
            else
                Application.LoadLevel("Intro");
        }
	}

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && m_popup != null)
        {
            m_popup.Hide();
        }
    }

    /// <summary>
    /// True only when the checker and the list exist and at least one listed permission comes back
    /// denied; a null or empty result counts as none denied.
    /// </summary>
    bool CheckDeninedPermissions()
    {
        if (m_permissionCheck != null && m_multiPermissions != null)
        {
            string[] deninedPermissions = m_permissionCheck.DeninedPermissions(m_multiPermissions);
            if (deninedPermissions != null && deninedPermissions.Length > 0)
                return true;
        }
        return false;
    }

	//	단일 권한 체크
	public void CheckPermission()
	{
		if (m_permissionCheck != null && !string.IsNullOrEmpty(m_singlePermission))
		{
			m_permissionCheck.CheckPermission(m_singlePermission, SINGLE_PERMISSION);
		}
	}
	
	//	다중 권한 체크
	public void CheckMultiPermission()
	{
        if (CheckDeninedPermissions())
        {
            // The denied list is fetched again and captured by the lambda, so the request sent
            // when the popup hides names exactly these permissions.
            string[] deninedPermissions = m_permissionCheck.DeninedPermissions(m_multiPermissions);
            if (m_popup != null)
            {
                m_popup.Show(() =>
                {
                    m_permissionCheck.RequestPermissions(deninedPermissions, MULTIPLE_PERMISSION);
                });
            }
            else
            {
                m_permissionCheck.RequestPermissions(deninedPermissions, MULTIPLE_PERMISSION);
            }
        }
	}
	
	public void OnCheckExplain(CheckEventArgs args)
	{
	}
	public void OnCheckNonExplain(CheckEventArgs args)
	{
		if (m_permissionCheck != null)
			m_permissionCheck.RequestPermission(args.permission, SINGLE_PERMISSION);
	}
	public void OnCheckAlready(CheckEventArgs args)
	{
	}
	public void OnCheckFailed(ErrorEventArgs args)
	{
	}

	//	request permission result
	public void OnRequestResult(ResultEventArgs args)
	{
        if(args.denined.Length > 0)
        {
            bool b_GotoExit = false;
            // Stops at the first denied permission that is also required. With denied {A, B} and
            // required {B}, A misses, B matches, and both loops break.
            for(int i = 0; i < args.denined.Length; i++)
            {
                for(int j = 0; j < m_needPermissions.Length; j++)
                {
                    if(args.denined[i] == m_needPermissions[j])
                    {
                        b_GotoExit = true;
                        break;
                    }
                }

                if(b_GotoExit)
                {
                    break;
                }
            }

            if(b_GotoExit)
            {
                StartCoroutine(ExitProgram());
            }
            else
            {
                Application.LoadLevel("Intro");
            }
        }
        else
        {
            Application.LoadLevel("Intro");
        }
	}

    IEnumerator ExitProgram()
    {
        yield return new WaitForSeconds(1f);
        Application.Quit();
    }
}
