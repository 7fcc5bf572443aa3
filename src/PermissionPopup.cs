using UnityEngine;
using UnityEngine.UI;
using System;

public class PermissionPopup : MonoBehaviour {

    Action callback = null;

    [SerializeField] Text m_description;

    /// <summary>
    /// The callback is stored and runs once on Hide; it is cleared before it runs, so a second Hide
    /// does nothing and a Show from within it keeps its own callback and stays shown.
    /// </summary>
    public void Show(Action hideCallback = null)
    {
        callback = hideCallback;

        // Only Korean gets the Korean text; every other language gets English.
        if(Application.systemLanguage == SystemLanguage.Korean)
        {
            m_description.text = "[필수적 접근 권한]\n저장 공간 : 구글 카드보드 사용 시 필요한 권한입니다.";
        }
        else
        {
            m_description.text = "[Request Essential Permissions]\nExternal Storage : This permission is required to use the Google card board.";
        }

        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);

        if (callback != null)
        {
            Action lc_Callback = callback;
            callback = null;
            lc_Callback();
        }
    }
}
