/*
 * Handles the main menu buttons: opening the animals or help submenu, backing out with Escape, and
 * leaving for a scene after an optional ad. The static __ButtonDepth is 0 on the main menu and 1
 * while a submenu is open. While it is 1, scene loads and reopening a submenu are blocked until
 * the submenu is closed.
 */
using UnityEngine;

public class ButtonEventList : MonoBehaviour
{
    public GameObject m_MainMenu;
    public GameObject m_AnimalsMenu;
    public GameObject m_HelpMenu;

    public AudioSource m_Source;

    public static int __ButtonDepth = 0;
    private GameObject m_SelectedMenu;

    private FadeInOut m_FadeManager;

    private void Awake()
    {
        m_FadeManager = GameObject.Find("FadeManager").GetComponent<FadeInOut>();
        m_FadeManager.InitializeScale();
        m_FadeManager.FadeIn();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (__ButtonDepth > 0) OnExitMenu();
            else Application.Quit();
        }
    }


    public void OnSceneLoad(int buttonNum)
    {
        if (__ButtonDepth > 0)
            return;
        // Button 0 picks non-VR mode; any other index turns VR mode on.
        GlobalVariance.gv3DVRMode = buttonNum != 0;
        UnityAdsHelper helper = GameObject.Find("ADsHelper").GetComponent<UnityAdsHelper>();
        if (helper.isAdLoaded)
            helper.ShowGoogleADS(LoadSceneOnAdClosed);
        else LoadSceneOnAdClosed();
    }

    public void LoadSceneOnAdClosed()
    {
        // The depth is static and outlives the scene, so it is cleared before leaving; any
        // unlocked animal sends the player to the select scene instead of the demo.
        __ButtonDepth = 0;
        bool selectMenu = false;
        for (int i = 0; i < GlobalVariance.gvEnableAnimals.Length; ++i) selectMenu |= GlobalVariance.gvEnableAnimals[i];
        if (selectMenu) m_FadeManager.FadeOut("Scene00_Select");
        else m_FadeManager.FadeOut("Scene00_Demo");
    }

    public void OnShowMenu(int buttonNum)
    {
        if (__ButtonDepth != 0)
            return;
        PlaySound();
        m_MainMenu.SetActive(false);
        m_SelectedMenu = (buttonNum == 0) ? m_AnimalsMenu : m_HelpMenu;
        m_SelectedMenu.SetActive(true);
        ++__ButtonDepth;
    }

    public void OnExitMenu()
    {
        PlaySound();
        m_SelectedMenu.SetActive(false);
        m_MainMenu.SetActive(true);
        __ButtonDepth = 0;
    }

    private void PlaySound()
    {
        m_Source.Play();
    }
}
