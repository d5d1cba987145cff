/*
 * Receives ad callbacks from the Java side as an AndroidJavaProxy and passes load success and
 * failure on to the IEventCallbackListener given at construction. The relay is skipped when that
 * listener is null, and close events are only logged.
 */
using DraraVo.Common;
using System;
namespace DraraVo.Banner
{
	class BannerEventCallbackListener : UnityEngine.AndroidJavaProxy
	{
		public const String ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME = "com.prirelin.displayad.unity.DraraVoUnityCallbackListener";
		
		private IEventCallbackListener listener;
		
		internal BannerEventCallbackListener(IEventCallbackListener listener) : base(Module1.po<string>(464091493U))
		{
			this.listener = listener;
		}
		
		/// <summary>
		/// Unity finds proxy methods by name through reflection, so these can stay private but must
		/// keep their names.
		/// </summary>
		private void AdLoadSuccess()
		{
			UnityEngine.Debug.Log(Module1.pq<string>(1435328581U));
			if (listener != null)
			{
				listener.AdLoadSuccess();
			}
		}
		
		private void AdLoadFailed(int errorCode, string errorMessage)
		{
			UnityEngine.Debug.Log(Module1.pq<string>(789048945U) + errorCode + Module1.pp<string>(2850083717U) + errorMessage);
			if (listener != null)
			{
				listener.AdLoadFailed(errorCode, errorMessage);
			}
		}
		
		private void AdClose()
		{
			UnityEngine.Debug.Log(Module1.pr<string>(147577809U));
		}
	}
}
