/*
 * Runs screen fades and scene changes from one object kept across scene loads. Each fade animates
 * the alpha of both a full-screen sprite and a shared material over half a second. FadeOut ends
 * fully opaque and then loads the named scene, while FadeIn ends fully clear. At start the object
 * keeps the screen awake, loads saved unlocks, fades in, waits two seconds and fades out into the
 * Main scene. m_IsFading stays true from the start of that chain to the end of the fade out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class FadeInOut : MonoBehaviour 
{
    private const float FADE_TIME = 0.5f;
    private const float WAIT_TIME = 2f;
    private const int MAX_ANIMALS = 9;

    private SpriteRenderer m_SpriteRender;
    private string m_SceneName;

    public bool m_IsFading;
    public Material m_FadeMaterial;

    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        m_SceneName = null;
        m_SpriteRender = GetComponent<SpriteRenderer>();
        DontDestroyOnLoad(gameObject);

        InitializeScale();
        m_IsFading = false;

        GlobalVariance.InitializeFirstGame();
        FadeIn(true, "Main");
    }

    public void InitializeScale()
    {
        // For scene index 0 or 1, the sprite is centered on the camera and scaled to fill the view
        // at the camera's distance from z 0; later scenes hide it and leave fading to the material
        // alone.
        if (Application.loadedLevel <= 1)
        {
            m_SpriteRender.enabled = true;
            transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);
            Rect rect = Utility.bound3D(-Camera.main.transform.position.z);
            transform.localScale = Utility.FullSizeSprite(transform.localScale, m_SpriteRender, rect);

            m_FadeMaterial.color = Color.white;
        }
        else
        {
            m_SpriteRender.enabled = false;
            m_FadeMaterial.color = Color.white;
        }
    }

    public void FadeIn(bool isFadeOut = false, string sceneName = null)
    {
        m_SceneName = sceneName;

        if (isFadeOut)
        {
            StartCoroutine(FadeInUpdate(isFadeOut, sceneName));
        }
        else
        {
            StartCoroutine(FadeInUpdate());
        }
    }

    public void FadeOut(string sceneName = null)
    {
        if (sceneName != null)
        {
            StartCoroutine(FadeOutUpdate(sceneName));
        }
        else
        {
            StartCoroutine(FadeOutUpdate());
        }
    }

    IEnumerator FadeInUpdate(bool isFadeOut = false, string sceneName = null)
    {
        m_IsFading = true;
        // Holds the screen opaque for FADE_TIME before fading in.
        yield return new WaitForSeconds(FADE_TIME);

        float elapsedTime = 0f;
        Color fadeColor = Color.white;

        while (elapsedTime < FADE_TIME)
        {
            yield return new WaitForEndOfFrame();
            elapsedTime += Time.deltaTime;

            // Alpha falls linearly: 0.25 s into the fade it is 1 - 0.5 = 0.5.
            fadeColor.a = 1 - Mathf.Clamp01(elapsedTime / FADE_TIME);
            m_FadeMaterial.color = m_SpriteRender.color = fadeColor;
        }

        fadeColor.a = 0;
        m_FadeMaterial.color = m_SpriteRender.color = fadeColor;

        // 씬 시작할 때
        if (isFadeOut)
        {
            yield return new WaitForSeconds(WAIT_TIME);
            StartCoroutine(FadeOutUpdate(sceneName));
        }
        else
        {
            m_IsFading = false;
        }
    }

    IEnumerator FadeOutUpdate(string sceneName = null)
    {
        float elapsedTime = 0f; 
        Color fadeColor = Color.white;

        m_IsFading = true;

        while (elapsedTime < FADE_TIME)
        {

            yield return new WaitForEndOfFrame();
            elapsedTime += Time.deltaTime;

            fadeColor.a = Mathf.Clamp01(elapsedTime / FADE_TIME);
            m_FadeMaterial.color = m_SpriteRender.color = fadeColor;
        }

        fadeColor.a = 1;
        m_FadeMaterial.color = m_SpriteRender.color = fadeColor;
        m_IsFading = false;

        if (sceneName != null)
        {
            SceneManager.LoadScene(sceneName);
        }
    }

    public void LoadScene()
    {
        // Loads the scene name stored by the last FadeIn call, and does nothing if that call
        // passed none.
        if (m_SceneName != null)
        {
            SceneManager.LoadScene(m_SceneName);
        }
    }
}
