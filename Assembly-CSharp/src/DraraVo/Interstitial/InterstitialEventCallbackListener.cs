/*
 * Bridges Java callbacks to C#. As an AndroidJavaProxy for the named Java listener interface, it
 * receives the calls the Java ad object makes on that interface. It logs each call and forwards it
 * to the wrapped IEventCallbackListener.
 */
using DraraVo.Common;
using UnityEngine;

namespace DraraVo.Interstitial
{
    internal class InterstitialEventCallbackListener : AndroidJavaProxy
    {
        public const string ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME = "com.prirelin.displayad.unity.DraraVoUnityCallbackListener";

        private IEventCallbackListener listener;

        internal InterstitialEventCallbackListener(IEventCallbackListener listener) : base(ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME)
        {
            this.listener = listener;
        }

        /// <summary>
        /// These methods are private but still reachable, because AndroidJavaProxy matches incoming
        /// Java interface calls to C# methods by name. Each name must therefore match a method of
        /// the Java interface.
        /// </summary>
        private void AdLoadSuccess()
        {
            Debug.Log("[CallbackListener] AdLoadSuccess");
            if (listener != null)
            {
                listener.AdLoadSuccess();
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

        private void AdClose()
        {
            Debug.Log("[CallbackListener] AdClose");
            listener.AdClose();
        }
    }
}
