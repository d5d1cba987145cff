/*
 * Turns native Android live-ops popup events into C# events. Building the manager creates a plugin
 * that registers this object as the listener for a native event manager. A popup click or
 * cancel-button click then logs and raises OnPopupClick or OnCancelPopupBtnClick.
 */
using System;
using UnityEngine;
using DraraVo.Common;
using DraraVo.PopupAd;

namespace PrirelinUnityAOS
{
	internal class LiveOpsPopupEventManager : SolmemexLiveOpsPopupUnityEventListener
	{
		private LiveOpsPopupEventManagerPlugin mLiveOpsPopupEventManagerPlugin;

		public LiveOpsPopupEventManager ()
		{
			mLiveOpsPopupEventManagerPlugin = new LiveOpsPopupEventManagerPlugin(this);
		}

		/// <summary>
		/// Each event starts with an empty delegate, so it stays non-null even when nobody has
		/// subscribed.
		/// </summary>
		public event EventHandler<EventArgs> OnPopupClick = delegate {};
		public event EventHandler<EventArgs> OnCancelPopupBtnClick = delegate {};

		void SolmemexLiveOpsPopupUnityEventListener.onPopupClick ()
		{
			Debug.Log("onPopupClick");
			if (this.OnPopupClick != null) 
				this.OnPopupClick(this, EventArgs.Empty);
		}

		void SolmemexLiveOpsPopupUnityEventListener.onCancelPopupBtnClick ()
		{
			Debug.Log("onCancelPopupBtnClick");
			if (this.OnCancelPopupBtnClick != null)
				this.OnCancelPopupBtnClick (this, EventArgs.Empty);
		}
	}
}
