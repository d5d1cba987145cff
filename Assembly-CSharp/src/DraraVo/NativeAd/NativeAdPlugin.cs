/*
 * Owns the Java native-ad object, created from Unity's current Android activity and a callback
 * proxy around the given listener. Each C# call becomes a call to the Java method of the same
 * name. create is the only call that passes the spot key, and NativeAd makes it right after
 * construction. The getters return the Java method's string result directly.
 */
using UnityEngine;

namespace DraraVo.NativeAd
{
    internal class NativeAdPlugin
    {
        private AndroidJavaObject nativeAd;

        public NativeAdPlugin(INativeAdEventCallbackListener listener)
        {
            // Unity's UnityPlayer class exposes the running activity as the static field
            // currentActivity, which the Java ad constructor takes as its first argument.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            nativeAd = new AndroidJavaObject("com.prirelin.displayad.unity.nativead.SolmemexNativeAdUnity", currentActivity, new NativeAdEventCallbackListener(listener));
        }

        public void create(string spotkey)
        {
            nativeAd.Call("create", spotkey);
        }

        public void loadAd()
        {
            nativeAd.Call("loadAd");
        }

        public void destroyAd()
        {
            nativeAd.Call("destroyAd");
        }

        public string getNativeAdContents()
        {
            string result = nativeAd.Call<string>("getNativeAdContents");
            return result;
        }

        public string getNativeAdImpressionURL()
        {
            string result = nativeAd.Call<string>("getNativeAdImpressionURL");
            return result;
        }

        public string getNativeAdClickURL()
        {
            string result = nativeAd.Call<string>("getNativeAdClickURL");
            return result;
        }
        
        public void impressionAction()
        {
            nativeAd.Call("impressionAction");
        }

        public void clickAction()
        {
            nativeAd.Call("clickAction");
        }
    }
}
