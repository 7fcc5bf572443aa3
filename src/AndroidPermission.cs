/*
 * Checks and requests permissions against the permission system captured by Init, which must run
 * first because every other method reads m_System. CheckPermission fires at most one callback per
 * call, and RequestPermissions reports both lists in one result; a callback left null is skipped.
 */
using System;
using System.Linq;

/// <summary>
/// Checks and requests the phone's permissions, answering through the On...Action callbacks.
/// </summary>
public class AndroidPermission
{
    private PermissionSystem m_System;

    public Action<CheckEventArgs> OnCheckExplainAction;
    public Action<CheckEventArgs> OnCheckNonExplainAction;
    public Action<CheckEventArgs> OnCheckAlreadyAction;
    public Action<ErrorEventArgs> OnCheckFailedAction;
    public Action<ResultEventArgs> OnResultAction;

    public void Init()
    {
        m_System = PermissionSystem.Current;
    }

    public string[] DeninedPermissions(string[] permissions)
    {
        // Keeps the input order, so {A, B} with only B granted gives {A}.
        return permissions.Where(p => !m_System.IsGranted(p)).ToArray();
    }

    /// <summary>
    /// Granted answers already; refused before answers explain; never asked answers non-explain.
    /// </summary>
    public void CheckPermission(string permission, int requestCode)
    {
        if (string.IsNullOrEmpty(permission))
        {
            if (OnCheckFailedAction != null)
                OnCheckFailedAction(new ErrorEventArgs { requestCode = requestCode, permission = permission, message = "No permission to check" });
            return;
        }

        CheckEventArgs args = new CheckEventArgs { requestCode = requestCode, permission = permission };
        Action<CheckEventArgs> answer;
        // Granted is tested first, so a permission that is granted answers already even if it was
        // refused before.
        if (m_System.IsGranted(permission))
            answer = OnCheckAlreadyAction;
        else if (m_System.ShouldShowRationale(permission))
            answer = OnCheckExplainAction;
        else
            answer = OnCheckNonExplainAction;

        if (answer != null)
            answer(args);
    }

    public void RequestPermission(string permission, int requestCode)
    {
        RequestPermissions(new string[] { permission }, requestCode);
    }

    /// <summary>
    /// Asks the user, then answers once with the denied and granted lists.
    /// </summary>
    public void RequestPermissions(string[] permissions, int requestCode)
    {
        string[] denined = m_System.Request(permissions);

        if (OnResultAction != null)
            OnResultAction(new ResultEventArgs { requestCode = requestCode, denined = denined, granted = permissions.Except(denined).ToArray() });
    }
}
