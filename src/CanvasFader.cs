/*
 * Keeps a CanvasGroup's opacity at one minus the fade material's alpha while the fade manager is
 * fading, so the canvas appears as the screen clears.
 */
using UnityEngine;

public class CanvasFader : MonoBehaviour
{
    FadeInOut m_FadeManager;

    CanvasGroup m_canvasGroup;

    // Use this for initialization
    void Start()
    {
        m_FadeManager = GameObject.Find("FadeManager").GetComponent<FadeInOut>();
        m_canvasGroup = GetComponent<CanvasGroup>();
    }

    void Update()
    {
        if(m_FadeManager != null && m_FadeManager.m_IsFading)
        {
            m_canvasGroup.alpha = Mathf.Clamp01(1 - m_FadeManager.m_FadeMaterial.color.a);
        }
    }
}
