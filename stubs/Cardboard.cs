// Stand-in for the Cardboard SDK (Cardboard, CardboardHead, StereoController, CardboardOnGUI):
// VR mode, recentering, the trigger, the head's gaze and the GUI callback; no lenses, no rendering.
using System;
using UnityEngine;

public class Cardboard : MonoBehaviour
{
    static Cardboard sdk;
    internal static bool triggered;

    public bool VRModeEnabled = true;

    /// <summary>The Cardboard of the scene, made on first use when there is none.</summary>
    public static Cardboard SDK
    {
        get
        {
            if (!sdk) sdk = FindObjectOfType<Cardboard>() ?? new GameObject("Cardboard").AddComponent<Cardboard>();
            return sdk;
        }
    }

    /// <summary>True in the one frame after the host pulls the trigger.</summary>
    public bool CardboardTriggered => triggered;

    public static void PullTrigger() => triggered = true;

    public void ToggleVRMode() => VRModeEnabled = !VRModeEnabled;

    /// <summary>Turns the head of the main camera back to straight ahead.</summary>
    public void Recenter()
    {
        Camera main = Camera.main;
        if (main) main.GetComponent<StereoController>().Head.transform.localRotation = Quaternion.identity;
    }

    internal static void ResetAll()
    {
        sdk = null;
        triggered = false;
        CardboardOnGUI.Reset();
    }
}

public class CardboardHead : MonoBehaviour
{
    public Ray Gaze => new Ray(transform.position, transform.forward);
}

public class StereoController : MonoBehaviour
{
    /// <summary>The CardboardHead on this object or the nearest parent.</summary>
    public CardboardHead Head
    {
        get
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<CardboardHead>() != null) return t.GetComponent<CardboardHead>();
            return null;
        }
    }
}

public static class CardboardOnGUI
{
    static bool drawing;
    public static bool IsGUIVisible;
    public static event Action onGUICallback;

    /// <summary>True only while the callback runs.</summary>
    public static bool OKToDraw(MonoBehaviour caller) => drawing;

    /// <summary>Runs the callback once a frame while the GUI is visible.</summary>
    internal static void Draw()
    {
        GUI.drawn.Clear();
        if (!IsGUIVisible) return;
        drawing = true;
        try { onGUICallback?.Invoke(); }
        finally { drawing = false; }
    }

    internal static void Reset()
    {
        IsGUIVisible = drawing = false;
        onGUICallback = null;
    }
}
