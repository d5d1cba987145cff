/*
 * Holds the Java interstitial ad object, built from Unity's current Android activity and a
 * callback proxy around the given listener. It forwards each show request to the object's showAd
 * method along with the spot key.
 */
using DraraVo.Common;
using UnityEngine;

namespace DraraVo.Interstitial
{
    internal class InterstitialPlugin
    {
        private AndroidJavaObject interstitialAd;

        public InterstitialPlugin(IEventCallbackListener listener)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            interstitialAd = new AndroidJavaObject("com.prirelin.displayad.interstitial.InterstitialAd", currentActivity, new InterstitialEventCallbackListener(listener));
        }

        public void showInterstitialAd(string spotkey)
        {
            interstitialAd.Call("showAd", spotkey);
        }
    }
}
