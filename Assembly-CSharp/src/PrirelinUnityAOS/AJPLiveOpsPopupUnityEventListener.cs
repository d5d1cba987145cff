// The live-ops popup plug-in's Java proxy: the device calls these methods by name and they are passed on to the listener.
using UnityEngine;

namespace PrirelinUnityAOS
{
	internal class AJPLiveOpsPopupUnityEventListener : AndroidJavaProxy
	{
		public const string ANDROID_LIVEOPS_POPUP_CALLBACK_CLASS_NAME = "com.prirelin.liveops.popups.unity.SolmemexLiveOpsPopupUnityEventListener";

		private SolmemexLiveOpsPopupUnityEventListener listener;

		internal AJPLiveOpsPopupUnityEventListener(SolmemexLiveOpsPopupUnityEventListener listener) : base(ANDROID_LIVEOPS_POPUP_CALLBACK_CLASS_NAME)
		{
			this.listener = listener;
		}

		private void onPopupClick()
		{
			if (listener != null)
				listener.onPopupClick();
		}

		private void onCancelPopupBtnClick()
		{
			if (listener != null)
				listener.onCancelPopupBtnClick();
		}
	}
}
