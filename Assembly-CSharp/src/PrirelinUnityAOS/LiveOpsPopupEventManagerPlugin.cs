/*
 * Builds the native live-ops popup event manager. It passes the current Unity activity and the
 * given listener, wrapped in an AJPLiveOpsPopupUnityEventListener, to the Java constructor. The
 * Java object is then only stored.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using DraraVo.Common;
using DraraVo.PopupAd;

namespace PrirelinUnityAOS
{
	internal class LiveOpsPopupEventManagerPlugin
	{
		private AndroidJavaObject popupEventMgrAndroidObject;

		public LiveOpsPopupEventManagerPlugin(SolmemexLiveOpsPopupUnityEventListener listener) {

			AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");

			popupEventMgrAndroidObject 
			= new AndroidJavaObject("com.prirelin.liveops.popups.unity.SolmemexLiveOpsPopupUnityEventManager", 
				new object[] { activity, new AJPLiveOpsPopupUnityEventListener(listener) });
		}
	}
}
