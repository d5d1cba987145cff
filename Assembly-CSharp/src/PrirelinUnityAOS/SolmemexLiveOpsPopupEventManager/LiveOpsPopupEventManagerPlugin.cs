/*
 * Creates the native live-ops popup event manager. It gives the manager the activity read from
 * UnityPlayer.currentActivity and the C# listener wrapped in an AJPLiveOpsPopupUnityEventListener.
 * The field then only holds the Java object.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using DraraVo.Common;
using DraraVo.PopupAd;

namespace PrirelinUnityAOS.SolmemexLiveOpsPopupEventManager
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
