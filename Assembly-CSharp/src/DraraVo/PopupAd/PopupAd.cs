/*
 * Wraps an Android popup ad in the same shape as the interstitial wrapper. The constructor creates
 * a plugin that registers this instance for callbacks, and showPopupAd passes the stored spot key
 * on. The load success, load failure and close callbacks are raised again as the three events.
 */
using DraraVo.Common;
using System;
using UnityEngine;

namespace DraraVo.PopupAd
{
    public class PopupAd : IEventCallbackListener
    {
        private PopupAdPlugin popupAdPlugin;

        private string spotKey;

        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers does nothing.
        /// </summary>
        public event EventHandler<EventArgs> OnPopupAdReceiveSuccess = (sender, e) => { };
        public event EventHandler<ErrorResult> OnPopupAdReceiveFailed = (sender, e) => { };
        public event EventHandler<EventArgs> OnPopupAdClosed = (sender, e) => { };

        public PopupAd(string spotKey)
        {
            this.spotKey = spotKey;
            popupAdPlugin = new PopupAdPlugin(this);
        }

        void IEventCallbackListener.AdLoadSuccess()
        {
            Debug.Log("AdLoadSuccess");
            if (OnPopupAdReceiveSuccess != null)
                OnPopupAdReceiveSuccess(this, EventArgs.Empty);
        }

        void IEventCallbackListener.AdLoadFailed(int errorCode, string errorMessage)
        {
            Debug.Log("errorCode: " + errorCode + ", errorMessage: " + errorMessage);
            if (OnPopupAdReceiveFailed != null)
            {
                // The error code and message from the Java side go into an ErrorResult, so
                // subscribers receive both in one event argument.
                ErrorResult errorResult = new ErrorResult();
                errorResult.errorCode = errorCode;
                errorResult.errorMessage = errorMessage;
                OnPopupAdReceiveFailed(this, errorResult);
            }
        }

        void IEventCallbackListener.AdClose()
        {
            Debug.Log("AdClose");
            if (OnPopupAdClosed != null)
                OnPopupAdClosed(this, EventArgs.Empty);
        }

        public void showPopupAd()
        {
            popupAdPlugin.showPopupAd(spotKey);
        }
    }
}
