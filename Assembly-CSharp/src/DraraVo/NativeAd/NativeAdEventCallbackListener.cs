/*
 * Receives calls from the Java native-ad listener interface named by the constant, logs them and
 * forwards them to the wrapped INativeAdEventCallbackListener. Unlike the interstitial bridge, on
 * success it carries the ad's fields as eleven separate arguments.
 */
using UnityEngine;

namespace DraraVo.NativeAd
{
    internal class NativeAdEventCallbackListener : AndroidJavaProxy
    {
        public const string ANDROID_NATIVEAD_CALLBACK_CLASS_NAME = "com.prirelin.nativead.unity.SolmemexNativeAdUnityCallbackListener";

        private INativeAdEventCallbackListener listener;

        /// <summary>
        /// The base constructor binds this proxy to the Java interface name, so calls made through
        /// that interface are dispatched here.
        /// </summary>
        internal NativeAdEventCallbackListener(INativeAdEventCallbackListener listener) : base(ANDROID_NATIVEAD_CALLBACK_CLASS_NAME)
        {
            this.listener = listener;
        }

        /// <summary>
        /// The argument order and types must match the Java interface method, because
        /// AndroidJavaProxy dispatches by name and signature. The values are passed on unchanged.
        /// </summary>
        private void AdLoadSuccess(string title, string iconImgURL, int iconHeight, int iconWidth, string summary_description, string detail_description, string screenshotsImgURL, int screenShotsHeight, int screenShotsWidth, string rating, string action)
        {
            Debug.Log("[CallbackListener] AdLoadSuccess");
            if (listener != null)
            {
                listener.AdLoadSuccess(title, iconImgURL, iconHeight, iconWidth, summary_description, detail_description, screenshotsImgURL, screenShotsHeight, screenShotsWidth, rating, action);
            }
        }

        private void AdLoadFailed(int errorCode, string errorMessage)
        {
            Debug.Log("[CallbackListener] errorCode: " + errorCode + ", errorMessage: " + errorMessage);
            if (listener != null)
            {
                listener.AdLoadFailed(errorCode, errorMessage);
            }
        }
    }
}
