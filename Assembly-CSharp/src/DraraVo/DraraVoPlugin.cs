/*
 * Static facade over a Java plugin class. init creates a persistent GameObject that hosts this
 * component, caches the Java class, then calls its init with the test-mode and logging flags.
 * Every other static method forwards to a static Java method, so init must run first or
 * draraVoPluginClass is still null. Native results come back through the public instance methods
 * that take a string, and these turn them into calls on the static delegates.
 */
using UnityEngine;
using DraraVo.Common;

namespace DraraVo
{
	public class DraraVoPlugin : MonoBehaviour
	{
		public delegate void onBtnClickListener(bool finish);
		public static onBtnClickListener OnBtnClickListener = null;
		
		public delegate void onEndingAdShowed();
		public static onEndingAdShowed OnEndingAdShowed;
		
		public delegate void onEndingAdFailedToShow();
		public static onEndingAdFailedToShow OnEndingAdFailedToShow;
		
		private static DraraVoPlugin draraVoPluginInstance = null;
		private static AndroidJavaClass draraVoPluginClass = null;

		/// <summary>
		/// Counts every Awake across instances. Only the first keeps its GameObject alive across
		/// scene loads, and later ones destroy their own GameObject.
		/// </summary>
		private static int numOfObject = 0;
		private int currentObjectIndex;
		
		private void Awake()
		{
			currentObjectIndex = numOfObject;
			numOfObject++;
			if(currentObjectIndex == 0)
			{
				DontDestroyOnLoad (gameObject);
			}
			else if(currentObjectIndex > 0)
			{
				Destroy (gameObject);
			}
		}
		
		public static void init()
		{
			init( false, false);
		}
		
		public static void init(bool isTestMode, bool enableDetailLog)
		{
			// Reusing the cached instance keeps repeated init calls from creating extra objects.
			if (draraVoPluginInstance == null)
			{
				draraVoPluginInstance = new GameObject(Module1.pp<string>(1910139570U)).AddComponent<DraraVoPlugin>();
			}
			
			if (draraVoPluginClass == null)
			{
				Debug.Log(Module1.pr<string>(3665761604U));
				draraVoPluginClass = new AndroidJavaClass(Module1.pq<string>(1892045990U));
			}
			else
			{
				Debug.Log(Module1.pq<string>(1549823659U));
			}
			
			Debug.Log(Module1.po<string>(4087724076U));
			// Runs on every init call, even when the class was already cached, so the flags are
			// sent again each time.
			draraVoPluginClass.CallStatic(Module1.pr<string>(3355390265U), isTestMode, enableDetailLog);
		}
		
		public static void destroy()
		{	
			Debug.Log(Module1.pp<string>(3721644129U));
			// Does not clear draraVoPluginClass or the instance, so a later init reuses both.
			draraVoPluginClass.CallStatic(Module1.pp<string>(21811008U));
		}
		
		public static void loadEndingAd(string spotKey)
		{
			Debug.Log(Module1.pq<string>(3103223598U));
			draraVoPluginClass.CallStatic(Module1.po<string>(4263416144U), new object[]
			{
				spotKey
			});
		}
		
		public static void showEndingAd(string spotKey)
		{
			Debug.Log(Module1.pp<string>(2224860997U));
            draraVoPluginClass.CallStatic(Module1.ps<string>(2764000321U), new object[]
			{
				spotKey
			});
		}
		
		/// <summary>
		/// Uses the same Java method name as the one-argument overload; Unity selects the Java
		/// overload from the two arguments.
		/// </summary>
		public static void showEndingAd(string spotKey, bool hideEndingAdNormalPopup)
		{
			Debug.Log(Module1.pq<string>(3977230487U));
            draraVoPluginClass.CallStatic(Module1.ps<string>(2764000321U), new object[]
			{
				spotKey,
				hideEndingAdNormalPopup
			});
		}
		
		public static void setRefreshTime(int seconds)
		{
			Debug.Log(Module1.pp<string>(3555569344U));
            draraVoPluginClass.CallStatic(Module1.pq<string>(4244385669U), new object[]
			{
				seconds
			});
		}
		
		public static void setLocation(double latitude, double longitude)
		{
			Debug.Log(Module1.pp<string>(2078324422U));
            draraVoPluginClass.CallStatic(Module1.pq<string>(823425262U), new object[]
			{
				latitude,
				longitude
			});
		}
		
		public static void setEndingAdEventCallbackListener(string spotKey)
		{
			Debug.Log(Module1.pr<string>(447902858U));
            draraVoPluginClass.CallStatic(Module1.pr<string>(4055008508U), new object[]
			{
				spotKey
			});
		}
		
		public static void setEndingAdResultCallbackListener(string spotKey)
		{
			Debug.Log(Module1.po<string>(3904932050U));
            draraVoPluginClass.CallStatic(Module1.ps<string>(2057466000U), new object[]
			{
				spotKey
			});
		}
		
		public void OnBtnClickListenerForUnity(string finish)
		{
			Debug.Log(Module1.ps<string>(4059591778U));
			// Any value other than the expected constant, including an empty string, reports
			// false; a null argument throws once a listener is set.
			if (OnBtnClickListener != null)
			{
				if(finish.Equals(Module1.po<string>(1256061707U)))
				{
					OnBtnClickListener(true);
				}
				else
				{
					OnBtnClickListener(false);
				}
			}
		}
		
		/// <summary>
		/// The result string is ignored; only the notification matters.
		/// </summary>
		public void OnEndingAdShowedForUnity(string result)
		{
			Debug.Log(Module1.ps<string>(3827019186U));
			if (OnEndingAdShowed != null)
			{
				OnEndingAdShowed();
			}
		}
		
		public void OnEndingAdFailedToShowForUnity(string result)
		{
			Debug.Log(Module1.pr<string>(281815745U));
			if (OnEndingAdFailedToShow != null)
			{
				OnEndingAdFailedToShow();
			}
		}
	}
}
