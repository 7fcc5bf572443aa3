/*
 * Runs a paged menu of animal buttons, three per page, where a locked animal can be picked to show
 * an ad. Awake hides the unlock button of each animal that is already unlocked or past the
 * openable count, and gives every openable animal the lock material. OnEnable then resets to page
 * zero and swaps unlocked animals back to their basic material. OnNextPage and OnPrevPage hide the
 * current three buttons and show the next three. OnSelectAnimal records the chosen index before
 * showing the ad, and OnAdClosed relies on that recorded index to save the unlock and update the
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimalsMenu : MonoBehaviour 
{
    const int ANIMALS_IN_PAGE = 3;

    /// <summary>
    /// Number of leading animal slots that can be unlocked; buttons at or above this index never
    /// keep a working unlock button.
    /// </summary>
    public static int __OpenAnimalNum = 7;

    public GameObject[] m_AnimalButtons;
    public Image[] m_PageImages;
    public Material[] m_BasicMaterials;
    public Material m_LockMT;

    public Sprite m_PageNormalSprite;
    public Sprite m_PagePresentSprite;

    private int m_PageNum;
    private int m_PageLength;

    private int m_SelectedButtonNum;

    private void Awake()
    {
        // Integer division, so 9 buttons give 3 pages, and any leftover buttons past the last full
        // page are never shown by paging.
        m_PageLength = m_AnimalButtons.Length / ANIMALS_IN_PAGE;

        // Needs __OpenAnimalNum to fit both the button array and the unlock flag table; the lock
        // material set here is replaced for unlocked animals when OnEnable calls
        // SetAnimalsMaterial.
        for (int i = 0; i < __OpenAnimalNum; ++i)
        {
            SpriteButton button = m_AnimalButtons[i].GetComponentInChildren<SpriteButton>();

            if (GlobalVariance.gvEnableAnimals[i])
            {
                button.gameObject.SetActive(false);
            }

            Renderer[] render = m_AnimalButtons[i].GetComponentsInChildren<Renderer>();
            for (int j = 0; j < render.Length; ++j)
            {
                render[j].material = m_LockMT;
            }
        }
        for (int i = __OpenAnimalNum; i < m_AnimalButtons.Length; ++i)
        {
            SpriteButton button = m_AnimalButtons[i].GetComponentInChildren<SpriteButton>();
            button.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        m_PageNum = 0;
        m_SelectedButtonNum = 0;

        for (int i = 0; i < m_PageImages.Length; ++i)
        {
            if (i == m_PageNum)
            {
                m_PageImages[i].overrideSprite = m_PagePresentSprite;
            }
            else
            {
                m_PageImages[i].overrideSprite = m_PageNormalSprite;
            }
        }

        SetAnimalsMaterial();

        for (int i = 0; i < m_AnimalButtons.Length; ++i)
        {
            if (i < ANIMALS_IN_PAGE)
            {
                m_AnimalButtons[i].SetActive(true);
            }
            else
            {
                m_AnimalButtons[i].SetActive(false);
            }
        }
    }


    void OnDisable()
    {

    }

    void SetAnimalsMaterial()
    {
        for (int i = 0; i < m_AnimalButtons.Length; ++i)
        {
            if (GlobalVariance.gvEnableAnimals[i])
            {
                Renderer[] render = m_AnimalButtons[i].GetComponentsInChildren<Renderer>();
                for (int j = 0; j < render.Length; ++j)
                {
                    render[j].material = m_BasicMaterials[i];
                }
            }
        }
    }

    void DisableAnimals()
    {
        int startIdx = m_PageNum * ANIMALS_IN_PAGE;
        int endIdx = (m_PageNum + 1) * ANIMALS_IN_PAGE;
        for (int i = startIdx; i < endIdx; ++i)
        {
            m_AnimalButtons[i].SetActive(false);
        }
        m_PageImages[m_PageNum].overrideSprite = m_PageNormalSprite;
    }

    void EnableAnimals()
    {
        int startIdx = m_PageNum * ANIMALS_IN_PAGE;
        int endIdx = (m_PageNum + 1) * ANIMALS_IN_PAGE;
        for (int i = startIdx; i < endIdx; ++i)
        {
            m_AnimalButtons[i].SetActive(true);
        }
        m_PageImages[m_PageNum].overrideSprite = m_PagePresentSprite;
    }

    public void OnNextPage()
    {
        DisableAnimals();
        m_PageNum = (m_PageNum + 1) % m_PageLength;
        EnableAnimals();
    }

    public void OnPrevPage()
    {
        DisableAnimals();
        // Wraps page 0 to the last page: with 3 pages, page 0 goes to 2 and page 2 goes to 1.
        m_PageNum = (m_PageNum == 0) ? m_PageLength - 1 : (m_PageNum - 1) % m_PageLength;
        EnableAnimals();
    }

    public void OnSelectAnimal(int buttonNum)
    {
        // An animal that is already unlocked or not openable is ignored, so no ad is shown and the
        // previously selected index stays.
        if (GlobalVariance.gvEnableAnimals[buttonNum] || buttonNum >= __OpenAnimalNum)
            return;

        m_SelectedButtonNum = buttonNum;

        UnityAdsHelper.ShowUnityADS();
   }

    public void OnAdClosed()
    {
        // Uses the index stored by the last accepted OnSelectAnimal; if none was accepted since
        // OnEnable, it is 0.
        GlobalVariance.SaveAnimalOnOpened(m_SelectedButtonNum);

        SpriteButton button = m_AnimalButtons[m_SelectedButtonNum].GetComponentInChildren<SpriteButton>();
        button.SelectButton();
        ChangeMaterial(m_SelectedButtonNum);

        button.gameObject.SetActive(false);
    }

    void ChangeMaterial(int buttonNum)
    {
        Renderer[] render = m_AnimalButtons[buttonNum].GetComponentsInChildren<Renderer>();
        for (int j = 0; j < render.Length; ++j)
        {
            render[j].material = m_BasicMaterials[buttonNum];
        }
    }
}
