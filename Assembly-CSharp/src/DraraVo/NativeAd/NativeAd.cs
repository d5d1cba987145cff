/*
 * Exposes an Android native ad to C#. The constructor builds the plugin with this instance as the
 * callback target and calls create with the spot key straight away; loadAd then requests content.
 * On success, the load result comes back through the listener interface, is packed into a
 * NativeAdModel and is raised with OnNativeAdRequestSucceeded. On failure, it is packed into an
 * ErrorResult and raised with OnNativeAdRequestFailed. The remaining public methods forward to the
 * plugin: destroyAd, the string getters and the impression and click actions.
 */
using DraraVo.Common;
using System;
using UnityEngine;

namespace DraraVo.NativeAd
{
    public class NativeAd : INativeAdEventCallbackListener
    {
        private NativeAdPlugin nativeAdPlugin;

        private NativeAdEventCallbackListener listener;

        private string spotKey;


        public event EventHandler<NativeAdModel> OnNativeAdRequestSucceeded = (sender, e) => { };

        public event EventHandler<ErrorResult> OnNativeAdRequestFailed = (sender, e) => { };

        public NativeAd(string spotKey)
        {
            this.spotKey = spotKey;
            nativeAdPlugin = new NativeAdPlugin(this);
            // create runs right after the plugin is built, so the Java ad already holds the spot
            // key when loadAd is first called.
            nativeAdPlugin.create(spotKey);
        }

        void INativeAdEventCallbackListener.AdLoadSuccess(string title, string iconImgURL, int iconHeight, int iconWidth, string summary_description, string detail_description, string screenshotsImgURL, int screenShotsHeight, int screenShotsWidth, string rating, string action)
        {
            Debug.Log("AdLoadSuccess");

            // Each callback argument is copied into the matching model property, so subscribers
            // receive the whole ad as one event argument.
            NativeAdModel nativeAd = new NativeAdModel();
            nativeAd.title = title;
            nativeAd.iconImgURL = iconImgURL;
            nativeAd.iconHeight = iconHeight;
            nativeAd.iconWidth = iconWidth;
            nativeAd.summary_description = summary_description;
            nativeAd.detail_description = detail_description;
            nativeAd.screenshotsImgURL = screenshotsImgURL;
            nativeAd.screenShotsHeight = screenShotsHeight;
            nativeAd.screenShotsWidth = screenShotsWidth;
            nativeAd.rating = rating;
            nativeAd.action = action;

            if (OnNativeAdRequestSucceeded != null)
                OnNativeAdRequestSucceeded(this, nativeAd);
        }

        void INativeAdEventCallbackListener.AdLoadFailed(int errorCode, string errorMessage)
        {
            Debug.Log("errorCode: " + errorCode + ", errorMessage: " + errorMessage);
            if (OnNativeAdRequestFailed != null)
            {
                ErrorResult errorResult = new ErrorResult();
                errorResult.errorCode = errorCode;
                errorResult.errorMessage = errorMessage;
                OnNativeAdRequestFailed(this, errorResult);
            }
        }

        /// <summary>
        /// Returns nothing; the outcome reaches subscribers only through the two events, raised
        /// when the Java side calls back.
        /// </summary>
        public void loadAd()
        {
            nativeAdPlugin.loadAd();
        }

        public void destroyAd()
        {
            nativeAdPlugin.destroyAd();
        }

        public string getNativeAdContents()
        {
            return nativeAdPlugin.getNativeAdContents();
        }

        public string getNativeAdImpressionURL()
        {
            return nativeAdPlugin.getNativeAdImpressionURL();
        }

        public string getNativeAdClickURL()
        {
            return nativeAdPlugin.getNativeAdClickURL();
        }

        public void impressionAction()
        {
            nativeAdPlugin.impressionAction();
        }

        public void clickAction()
        {
            nativeAdPlugin.clickAction();
        }
    }
}
