// Stand-in for the Google Mobile Ads plugin's InterstitialAd: no ad network is reached. A loaded ad
// shows at once and stays on screen until the user closes it, which the host does with Close().
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        static InterstitialAd onScreen;
        bool loaded;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosing;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
                return;
            onScreen = this;
            AdOpened?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The user closes the ad on screen, if any; true when one was shown.</summary>
        public static bool Close()
        {
            InterstitialAd ad = onScreen;
            onScreen = null;
            ad?.AdClosing?.Invoke(ad, EventArgs.Empty);
            return ad != null;
        }

        public void Destroy()
        {
            loaded = false;
        }
    }
}
