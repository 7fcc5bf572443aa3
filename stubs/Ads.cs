// Stand-in for the ad networks behind UnityAdsHelper: an interstitial and a rewarded video.
// Nothing is fetched or shown; a shown ad stays open until the host (the user) closes it.
using System;
using System.Collections.Generic;

namespace Ads
{
    public static class AdNetwork
    {
        /// <summary>Whether the network has an interstitial to give when one is requested.</summary>
        public static bool HasFill = true;
        static readonly List<Action> open = new List<Action>();

        public static int OpenAds => open.Count;

        /// <summary>The user closes the ad shown first; it reports that it closed.</summary>
        public static void CloseAd()
        {
            Action closed = open[0];
            open.RemoveAt(0);
            closed?.Invoke();
        }

        internal static void Open(Action closed) => open.Add(closed);

        internal static void Reset()
        {
            HasFill = true;
            open.Clear();
        }
    }

    public class Interstitial
    {
        public event Action Closed;
        public bool IsLoaded { get; private set; }

        public void Load() => IsLoaded = AdNetwork.HasFill;

        public void Show()
        {
            if (!IsLoaded) return;
            IsLoaded = false;
            AdNetwork.Open(() => Closed?.Invoke());
        }
    }

    public static class RewardedVideo
    {
        public static void Show(Action closed) => AdNetwork.Open(closed);
    }
}
