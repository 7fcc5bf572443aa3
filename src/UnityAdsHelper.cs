using UnityEngine;
using System;
using Ads;

/// <summary>
/// The ADsHelper object's ads: an interstitial before a dive, and the rewarded video that unlocks
/// an animal in the animals menu.
/// </summary>
public class UnityAdsHelper : MonoBehaviour
{
    private Interstitial m_Interstitial;
    private Action m_OnClosed;

    public bool isAdLoaded
    {
        get { return m_Interstitial.IsLoaded; }
    }

    void Awake()
    {
        m_Interstitial = new Interstitial();
        m_Interstitial.Closed += OnInterstitialClosed;
        m_Interstitial.Load();
    }

    /// <summary>
    /// onClosed runs when the user closes the ad; the next ad is requested after it.
    /// </summary>
    public void ShowGoogleADS(Action onClosed)
    {
        m_OnClosed = onClosed;
        m_Interstitial.Show();
    }

    void OnInterstitialClosed()
    {
        if (m_OnClosed != null)
            m_OnClosed();
        m_OnClosed = null;

        m_Interstitial.Load();
    }

    /// <summary>
    /// Closing the rewarded video unlocks the animal selected in the animals menu on screen.
    /// </summary>
    public static void ShowUnityADS()
    {
        RewardedVideo.Show(() =>
        {
            AnimalsMenu menu = FindObjectOfType<AnimalsMenu>();
            if (menu != null)
                menu.OnAdClosed();
        });
    }
}
