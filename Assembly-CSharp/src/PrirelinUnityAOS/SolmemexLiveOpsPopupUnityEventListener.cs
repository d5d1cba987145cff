// The live-ops popup plug-in's callback interface (AJPLiveOpsPopupUnityEventListener forwards the device's answers here).
namespace PrirelinUnityAOS
{
	public interface SolmemexLiveOpsPopupUnityEventListener
	{
		void onPopupClick();
		void onCancelPopupBtnClick();
	}
}
