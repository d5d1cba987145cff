/*
 * Wraps one native banner ad slot. The constructor builds a BannerPlugin with this object as its
 * callback listener, then creates the banner view for the given spot key and gravity. Start,
 * pause, stop and visibility calls are forwarded to the plugin. Load results come back through the
 * IEventCallbackListener methods and are raised again as C# events.
 */
using DraraVo.Common;
using System;
namespace DraraVo.Banner
{
	public class Banner : IEventCallbackListener
	{
		/// <summary>
		/// These are the values meant for the gravity argument; the constructor passes the int to
		/// the native side without checking it.
		/// </summary>
		public static int GRAVITY_TOP = 0;
		public static int GRAVITY_BOTTOM = 1;

		private BannerPlugin bannerPlugin;
		private string spotKey;
		private int gravity;

		/// <summary>
		/// Starts with a no-op handler, so raising the event works even when nothing has
		/// subscribed.
		/// </summary>
		public event EventHandler<System.EventArgs> OnBannerAdReceiveSuccess = new EventHandler<System.EventArgs>((object sender, EventArgs args)=>{});
		public event EventHandler<ErrorResult> OnBannerAdReceiveFailed = new EventHandler<ErrorResult>((object sender, ErrorResult args)=>{});

		public Banner(string spotKey, int gravity)
		{
            this.spotKey = spotKey;
			this.gravity = gravity;

            bannerPlugin = new BannerPlugin(this);
            bannerPlugin.createBannerView(spotKey, gravity);
		}

		void IEventCallbackListener.AdLoadSuccess()
		{
			UnityEngine.Debug.Log(Module1.pr<string>(3021505732U));
			if (OnBannerAdReceiveSuccess != null)
			{
				OnBannerAdReceiveSuccess(this, System.EventArgs.Empty);
			}
		}

		void IEventCallbackListener.AdLoadFailed(int errorCode, string errorMessage)
		{
			UnityEngine.Debug.Log(Module1.ps<string>(554560697U) + errorCode + Module1.pp<string>(2850083717U) + errorMessage);
			if (OnBannerAdReceiveFailed != null)
			{
				ErrorResult result = new ErrorResult();
				result.errorCode = errorCode;
				result.errorMessage = errorMessage;
				OnBannerAdReceiveFailed(this, result);
			}
		}

		/// <summary>
		/// Left empty; the proxy's own AdClose only logs and does not forward here.
		/// </summary>
		void IEventCallbackListener.AdClose()
		{
		}

		public void startBannerAd()
		{
			bannerPlugin.startBannerAd(spotKey);
		}

		public void pauseBannerAd()
		{
			bannerPlugin.pauseBannerAd(spotKey);
		}

		public void stopBannerAd()
		{
			bannerPlugin.stopBannerAd(spotKey);
		}

		public void setVisibility (bool visible)
		{
            UnityEngine.Debug.Log(Module1.pp<string>(4249175799U) + visible);
            bannerPlugin.setVisibility(visible);
		}
	}
}
