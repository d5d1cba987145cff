using UnityEngine;
using DraraVo.Common;

namespace DraraVo.PopupAd
{
	/// <summary>
	/// Java calls reach these methods by name through the listener class named below, so renaming
	/// them breaks that mapping.
	/// </summary>
	internal class PopupAdEventCallbackListener : AndroidJavaProxy {

		/// <summary>
		/// Native 의 DraraVoUnityCallbackListener 클래스와 맵핑.
		/// </summary>
		public const string ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME = "com.prirelin.displayad.unity.DraraVoUnityCallbackListener";

		private IEventCallbackListener listener;

		/// <summary>
		/// listener may be null; each callback then only logs.
		/// </summary>
		internal PopupAdEventCallbackListener(IEventCallbackListener listener)
		:base(ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME) {
			this.listener = listener;
		}

		/// <summary>
		/// 광고 로딩 성공 시점에 호출
		/// </summary>
		private void AdLoadSuccess() {

			Debug.Log("AdLoadSuccess");

			if (listener != null) 
				listener.AdLoadSuccess();
		}

		/// <summary>
		/// 광고 로딩 실패 시점에 호출
		/// </summary>
		private void AdLoadFailed(int errorCode, string errorMessage) {

			Debug.Log("AdLoadFailed." + errorCode + ". " + errorMessage);

			if (listener != null) 
				listener.AdLoadFailed(errorCode, errorMessage);
		}

		/// <summary>
		/// 광고 닫힘 시점에 호출.
		/// </summary>
		private void AdClose(){

			Debug.Log("AdClose");

			if (listener != null) 
				listener.AdClose();
		}

	}

	internal class PopupAdPlugin {

		private AndroidJavaObject popupAd;		// 팝업 객체

		public PopupAdPlugin(IEventCallbackListener listener) {

			AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			// Needs a running Unity activity, since the popup is bound to currentActivity.
			AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");

			// Arguments follow the native constructor order: activity, then callback proxy.
			popupAd = new AndroidJavaObject ("com.prirelin.displayad.popup.unity.DraraVoPopup", 
				new object[] { activity, new PopupAdEventCallbackListener(listener) });
		}

		/// <summary>
		/// 팝업 광고를 노출하는 함수
		/// </summary>
		public void showPopupAd(string spotkey){
			popupAd.Call("showPopupAd", spotkey);
		}
	}
}
