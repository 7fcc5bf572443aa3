/*
 * After this camera renders, draws a quad over the whole viewport in the fade material's current
 * color, so the alpha that FadeInOut animates also covers this view.
 */
using UnityEngine;

public class CardBoardScreeFade : MonoBehaviour {
    FadeInOut m_FadeManager;

    void Awake()
    {
        m_FadeManager = GameObject.Find("FadeManager").GetComponent<FadeInOut>();
    }

    void OnPostRender()
    {
        m_FadeManager.m_FadeMaterial.SetPass(0);
        GL.PushMatrix();
        GL.LoadOrtho();

        GL.Color(m_FadeManager.m_FadeMaterial.color);
        GL.Begin(GL.QUADS);
            GL.Vertex3(0, 0, 0);
            GL.Vertex3(0, 1, 0);
            GL.Vertex3(1, 1, 0);
            GL.Vertex3(1, 0, 0);
        GL.End();
        GL.PopMatrix();
    }
}
