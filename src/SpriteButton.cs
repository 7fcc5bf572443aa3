/*
 * Flashes the pressed sprite on the button's Image for 0.05 seconds when SelectButton is called,
 * then restores the normal sprite through overrideSprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SpriteButton : MonoBehaviour {

    public Image m_SpriteButton;

    public Sprite m_NormalSprite;
    public Sprite m_PressedSprite;

    // Use this for initialization
    void Start () {

        // Replaces any Image set in the inspector with this object's own.
        m_SpriteButton = GetComponent<Image>();
    }
	
	public void SelectButton () {

        m_SpriteButton.overrideSprite = m_PressedSprite;

        StartCoroutine(DelayChangeSprite());
    }

    IEnumerator DelayChangeSprite()
    {
        yield return new WaitForSeconds(0.05f);

        m_SpriteButton.overrideSprite = m_NormalSprite;
    }
}
