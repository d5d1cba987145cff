using UnityEngine;
using DraraVo.Common;

namespace DraraVo.Banner
{
	/// <summary>
	/// Holds one Java object, built from a static field of a Java class plus a
	/// BannerEventCallbackListener proxy, and turns each banner operation into a Call on that
	/// object by method name. Every other method uses bannerAndroidObject, so the constructor must
	/// have succeeded first.
	/// </summary>
	class BannerPlugin
	{
		private AndroidJavaObject bannerAndroidObject;

		public BannerPlugin(IEventCallbackListener listener)
		{
            AndroidJavaClass androidJavaClass = new AndroidJavaClass(Module1.pp<string>(2579126090U));
            AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>(Module1.ps<string>(1685710312U));
            // The proxy is created here, so the listener passed in is the one the Java side calls
            // back.
            bannerAndroidObject = new AndroidJavaObject(Module1.pr<string>(3088624700U), new object[]
			{
				androidJavaObject,
				new BannerEventCallbackListener(listener)
			});
		}
		
		public void createBannerView(string spotkey, int gravity)
		{
			// Unity maps the boxed string and int to Java argument types when it picks the method.
			bannerAndroidObject.Call(Module1.pp<string>(1577208770U), new object[]
			{
				spotkey,
				gravity
			});
		}
		
		public void startBannerAd(string spotkey)
		{

            bannerAndroidObject.Call(Module1.po<string>(1282976568U), new object[]
			{
				spotkey
			});
		}

		public void pauseBannerAd(string spotkey)
		{
            bannerAndroidObject.Call(Module1.ps<string>(2589570877U), new object[]
			{
				spotkey
			});
		}

		public void stopBannerAd(string spotkey)
		{
            bannerAndroidObject.Call(Module1.pp<string>(501278383U), new object[]
			{
				spotkey
			});
		}

		public void setVisibility(bool visible)
		{
            bannerAndroidObject.Call(Module1.pr<string>(3033262329U), new object[]
			{
				visible
			});
		}
	}
}
