/*
 * Wraps an Android interstitial ad behind C# events. Constructing it builds a plugin, which
 * creates the Java ad object and registers this instance to receive its callbacks.
 * showInterstitialAd passes the stored spot key to the Java side. The load success, load failure
 * and close callbacks arrive through the listener interface and are raised again as the three
 * events.
 */
using DraraVo.Common;
using System;
using UnityEngine;

namespace DraraVo.Interstitial
{
    public class Interstitial : IEventCallbackListener
    {
        private InterstitialPlugin interstitialPlugin;

        private string spotKey;

        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers does nothing.
        /// </summary>
        public event EventHandler<EventArgs> OnInterstitialReceiveSuccess = (sender, e) => { };
        public event EventHandler<ErrorResult> OnInterstitialReceiveFailed = (sender, e) => { };
        public event EventHandler<EventArgs> OnInterstitialClosed = (sender, e) => { };

        public Interstitial(string spotKey)
        {
            this.spotKey = spotKey;
            interstitialPlugin = new InterstitialPlugin(this);
        }

        void IEventCallbackListener.AdLoadSuccess()
        {
            Debug.Log("AdLoadSuccess");
            if (OnInterstitialReceiveSuccess != null)
                OnInterstitialReceiveSuccess(this, EventArgs.Empty);

        }

        void IEventCallbackListener.AdLoadFailed(int errorCode, string errorMessage)
        {
            Debug.Log("errorCode: " + errorCode + ", errorMessage: " + errorMessage);
            if (OnInterstitialReceiveFailed != null)
            {
                // The Java error code and message are copied into an ErrorResult, so subscribers
                // receive both as one event argument.
                ErrorResult errorResult = new ErrorResult();
                errorResult.errorCode = errorCode;
                errorResult.errorMessage = errorMessage;
                OnInterstitialReceiveFailed(this, errorResult);
            }
        }

        void IEventCallbackListener.AdClose()
        {
            Debug.Log("AdClose");
            if (OnInterstitialClosed != null)
                OnInterstitialClosed(this, EventArgs.Empty);
        }

        public void showInterstitialAd()
        {
            interstitialPlugin.showInterstitialAd(spotKey);
        }
    }
}
