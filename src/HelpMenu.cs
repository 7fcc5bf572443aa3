/*
 * Shows one help page at a time, marks the current page's indicator image, and resets to the first
 * page whenever enabled. Next and previous wrap around the page count, hiding the old page and its
 * indicator before showing the new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpMenu : MonoBehaviour
{
    public GameObject[] m_HelpPages;
    /// <summary>
    /// Needs at least as many indicators as help pages, since paging indexes both arrays with the
    /// same number.
    /// </summary>
    public Image[] m_PageImages;

    public Sprite m_PageNormalSprite;
    public Sprite m_PagePresentSprite;

    private int m_PageNum;

    void OnEnable()
    {
        m_PageNum = 0;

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

        for (int i = 0; i < m_HelpPages.Length; ++i)
        {
            if (i == 0)
            {
                m_HelpPages[i].SetActive(true);
            }
            else m_HelpPages[i].SetActive(false);
        }
    }

    public void OnNextPage()
    {
        m_HelpPages[m_PageNum].SetActive(false);
        m_PageImages[m_PageNum].overrideSprite = m_PageNormalSprite;

        m_PageNum = (m_PageNum + 1) % m_HelpPages.Length;

        m_PageImages[m_PageNum].overrideSprite = m_PagePresentSprite;
        m_HelpPages[m_PageNum].SetActive(true);
    }

    public void OnPrevPage()
    {
        m_HelpPages[m_PageNum].SetActive(false);
        m_PageImages[m_PageNum].overrideSprite = m_PageNormalSprite;

        // With 3 pages, page 0 wraps to 2; any other page steps back by one.
        m_PageNum = (m_PageNum == 0) ? m_HelpPages.Length - 1 : (m_PageNum - 1) % m_HelpPages.Length;

        m_PageImages[m_PageNum].overrideSprite = m_PagePresentSprite;
        m_HelpPages[m_PageNum].SetActive(true);
    }

}
