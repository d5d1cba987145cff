/*
 * Relays the Prirelin Android live-ops popup callbacks to C# subscribers. The constructor hands
 * this object to a plugin, which wires it to the native event manager. Each interface callback
 * logs its name and raises the matching event with EventArgs.Empty.
 */
using System;
using UnityEngine;
using DraraVo.Common;
using DraraVo.PopupAd;

namespace PrirelinUnityAOS.SolmemexLiveOpsPopupEventManager
{
	// Prirelin Android SDK 통신을 위해 필요한 Class
	internal class LiveOpsPopupEventManager : SolmemexLiveOpsPopupUnityEventListener
	{
		private LiveOpsPopupEventManagerPlugin mLiveOpsPopupEventManagerPlugin;

		public LiveOpsPopupEventManager ()
		{
			mLiveOpsPopupEventManagerPlugin = new LiveOpsPopupEventManagerPlugin(this);
		}

		/// <summary>
		/// An empty default delegate keeps these events non-null without subscribers.
		/// </summary>
		public event EventHandler<EventArgs> OnPopupClick = delegate {};
		public event EventHandler<EventArgs> OnCancelPopupBtnClick = delegate {};

		void SolmemexLiveOpsPopupUnityEventListener.onPopupClick ()
		{
			Debug.Log("onPopupClick");
			if (OnPopupClick != null) 
				this.OnPopupClick(this, EventArgs.Empty);
		}

		void SolmemexLiveOpsPopupUnityEventListener.onCancelPopupBtnClick ()
		{
			Debug.Log("onCancelPopupBtnClick");
			if (OnCancelPopupBtnClick != null)
				this.OnCancelPopupBtnClick (this, EventArgs.Empty);
		}
	}
}
