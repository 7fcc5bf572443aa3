/*
 * Tests the main, animals and help menus in the Main scene built by BuildMain, together with their
 * ads. ButtonEventList opens and closes the menus and starts a dive. AnimalsMenu pages through
 * nine animals three at a time and unlocks one through a rewarded ad, and HelpMenu pages through
 * three pages. AdNetwork counts the open ads and closes them when asked, so each test can hold the
 * flow at the ad. Shown checks which items are visible and which page dot is lit.
 */
using Ads;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
    ButtonEventList m_Buttons;
    AnimalsMenu m_Animals;
    HelpMenu m_Help;
    /// <summary>
    /// Nine animals share three dots at three to a page; the three help pages have one dot each.
    /// </summary>
    GameObject[] m_AnimalButtons = new GameObject[9], m_HelpPages = new GameObject[3];
    Image[] m_AnimalDots = new Image[3], m_HelpDots = new Image[3];
    Material[] m_Materials = new Material[9];
    /// <summary>
    /// Locked animals show this material in place of their own.
    /// </summary>
    Material m_Lock = new Material();
    Sprite m_Normal = new Sprite(), m_Present = new Sprite();

    /// <summary>The main menu, the animals menu (nine animals, each with an unlock button) and three help pages.</summary>
    void BuildMain()
    {
        Add<UnityAdsHelper>("ADsHelper");
        m_Animals = Add<AnimalsMenu>("AnimalsMenu");
        for (int i = 0; i < 9; i++)
        {
            m_Materials[i] = new Material();
            m_AnimalButtons[i] = Add<MeshRenderer>("Animal" + i).gameObject;
            m_AnimalButtons[i].transform.parent = m_Animals.transform;
            // Each animal's unlock button is its child named "Unlock", and the tests find it by
            // that name.
            Add<Image>("Unlock").gameObject.AddComponent<SpriteButton>().transform.parent = m_AnimalButtons[i].transform;
        }
        m_Help = Add<HelpMenu>("HelpMenu");
        for (int i = 0; i < 3; i++)
        {
            m_AnimalDots[i] = Add<Image>("AnimalDot");
            m_HelpDots[i] = Add<Image>("HelpDot");
            m_HelpPages[i] = new GameObject("Page" + i);
        }
        m_Animals.m_AnimalButtons = m_AnimalButtons;
        m_Animals.m_PageImages = m_AnimalDots;
        m_Animals.m_BasicMaterials = m_Materials;
        m_Animals.m_LockMT = m_Lock;
        m_Animals.m_PageNormalSprite = m_Help.m_PageNormalSprite = m_Normal;
        m_Animals.m_PagePresentSprite = m_Help.m_PagePresentSprite = m_Present;
        m_Help.m_HelpPages = m_HelpPages;
        m_Help.m_PageImages = m_HelpDots;
        // Both menus start hidden, and ButtonEventList shows them.
        m_Animals.gameObject.SetActive(false);
        m_Help.gameObject.SetActive(false);

        m_Buttons = Add<ButtonEventList>("ButtonEventList");
        m_Buttons.m_MainMenu = new GameObject("MainMenu");
        m_Buttons.m_AnimalsMenu = m_Animals.gameObject;
        m_Buttons.m_HelpMenu = m_Help.gameObject;
        m_Buttons.m_Source = Add<AudioSource>("Click");
        // Giving the clip a length lets the test see the click still playing right after the
        // button call.
        m_Buttons.m_Source.clip = new AudioClip { length = 0.2f };
    }

    void Shown(GameObject[] items, Image[] dots, params int[] shown)
    {
        for (int i = 0; i < items.Length; i++) Assert.Equal(System.Array.IndexOf(shown, i) >= 0, items[i].activeSelf);
        // The lit dot is the page of the first shown item, a page being items.Length / dots.Length
        // long: animals 6, 7, 8 give 6 / 3 = page 2, and help page 2 gives 2 / 1 = 2.
        for (int i = 0; i < dots.Length; i++) Assert.Same(i == shown[0] / (items.Length / dots.Length) ? m_Present : m_Normal, dots[i].overrideSprite);
    }

    [Fact]
    public void MenusOpenWithAClickAndBackClosesThemThenQuits()
    {
        Arrive("Main", BuildMain);
        m_Buttons.OnShowMenu(1);
        Assert.True(m_Buttons.m_Source.isPlaying);
        Assert.True(m_Help.gameObject.activeSelf);
        Assert.False(m_Buttons.m_MainMenu.activeSelf);
        // A second menu call while the help is open must leave the animals menu closed.
        m_Buttons.OnShowMenu(0);
        Assert.False(m_Animals.gameObject.activeSelf);

        // The first back closes the open menu, and the second, from the main menu, quits.
        Engine.PressBack();
        Engine.Frame();
        Assert.False(m_Help.gameObject.activeSelf);
        Assert.True(m_Buttons.m_MainMenu.activeSelf);
        Assert.False(Engine.HasQuit);
        Engine.PressBack();
        Engine.Frame();
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void DiveWaitsForTheInterstitialToCloseThenFadesToTheDemo()
    {
        Arrive("Main", BuildMain);
        // With no animal unlocked, the dive must wait for the interstitial and stay in Main until
        // it closes.
        m_Buttons.OnSceneLoad(1);
        Engine.Run(1);
        Assert.Equal(1, AdNetwork.OpenAds);
        Assert.Equal("Main", Application.loadedLevelName);

        // Closing the ad turns VR mode on, the helper must report an ad loaded again, and the fade
        // to the Demo must finish within a second.
        AdNetwork.CloseAd();
        Assert.True(GlobalVariance.gv3DVRMode);
        Assert.True(GameObject.Find("ADsHelper").GetComponent<UnityAdsHelper>().isAdLoaded);
        RunUntilLoaded("Scene00_Demo", 1);
    }

    [Fact]
    public void WithNoAdLoadedTheDiveGoesAtOnceToTheSelectSceneWhenAnAnimalIsUnlocked()
    {
        // Without fill no ad opens. With argument 0 VR mode stays off, and with animal 4 unlocked
        // the dive goes to the Select scene.
        AdNetwork.HasFill = false;
        Arrive("Main", BuildMain, 4);
        m_Buttons.OnSceneLoad(0);
        Assert.Equal(0, AdNetwork.OpenAds);
        Assert.False(GlobalVariance.gv3DVRMode);
        RunUntilLoaded("Scene00_Select", 1);
    }

    [Fact]
    public void WatchingTheRewardedAdUnlocksTheSelectedAnimal()
    {
        Arrive("Main", BuildMain);
        m_Buttons.OnShowMenu(0);
        Engine.Frame();
        Renderer seal = m_AnimalButtons[2].GetComponent<Renderer>();
        GameObject unlock = m_AnimalButtons[2].GetComponentInChildren<SpriteButton>().gameObject;
        Assert.Same(m_Lock, seal.material);

        // Selecting a locked animal opens the rewarded ad and shows its unlock button.
        m_Animals.OnSelectAnimal(2);
        Assert.Equal(1, AdNetwork.OpenAds);
        Assert.True(unlock.activeSelf);
        AdNetwork.CloseAd();
        // The unlock is saved in PlayerPrefs under "Seal" for index 2.
        Assert.Equal(1, PlayerPrefs.GetInt("Seal"));
        Assert.True(GlobalVariance.gvEnableAnimals[2]);
        Assert.Same(m_Materials[2], seal.material);
        Assert.False(unlock.activeSelf);

        // After the close, selecting neither the now unlocked seal nor animal 7 may open an ad.
        m_Animals.OnSelectAnimal(2);
        m_Animals.OnSelectAnimal(7);
        Assert.Equal(0, AdNetwork.OpenAds);
    }

    [Fact]
    public void AnimalPagesWrapBothWaysWithTheirDots()
    {
        Arrive("Main", BuildMain, 0);
        m_Buttons.OnShowMenu(0);
        Shown(m_AnimalButtons, m_AnimalDots, 0, 1, 2);
        Assert.Same(m_Materials[0], m_AnimalButtons[0].GetComponent<Renderer>().material);
        Assert.Same(m_Lock, m_AnimalButtons[1].GetComponent<Renderer>().material);
        // An unlocked animal's unlock button stays hidden.
        Assert.False(m_AnimalButtons[0].transform.FindChild("Unlock").gameObject.activeSelf);

        // Back from the first page wraps to the last, and two steps forward from there land on the
        // middle page.
        m_Animals.OnPrevPage();
        Shown(m_AnimalButtons, m_AnimalDots, 6, 7, 8);
        // A locked animal's unlock button is also hidden when its page is shown.
        Assert.False(m_AnimalButtons[7].transform.FindChild("Unlock").gameObject.activeSelf);
        m_Animals.OnNextPage();
        m_Animals.OnNextPage();
        Shown(m_AnimalButtons, m_AnimalDots, 3, 4, 5);
    }

    [Fact]
    public void HelpPagesOpenOnTheFirstAndWrapBothWays()
    {
        Arrive("Main", BuildMain);
        m_Buttons.OnShowMenu(1);
        m_Help.OnNextPage();
        // Leaving the help on page 1 and reopening it must start again at page 0.
        Engine.PressBack();
        Engine.Frame();
        m_Buttons.OnShowMenu(1);
        Shown(m_HelpPages, m_HelpDots, 0);

        // Wrapping goes from 0 back to 2, then forward from 2 to 0 to 1.
        m_Help.OnPrevPage();
        Shown(m_HelpPages, m_HelpDots, 2);
        m_Help.OnNextPage();
        m_Help.OnNextPage();
        Shown(m_HelpPages, m_HelpDots, 1);
    }
}
