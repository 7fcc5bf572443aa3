using UnityEngine;
using UnityEngine.UI;
using System;

public class PermissionPopup : MonoBehaviour {

    Action callback = null;

    [SerializeField] Text m_description;

    /// <summary>
    /// The callback is stored and runs once on Hide, then it is cleared so a second Hide does
    /// nothing.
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
        if (callback != null)
        {
            callback();
            callback = null;
        }

        gameObject.SetActive(false);
    }
}
