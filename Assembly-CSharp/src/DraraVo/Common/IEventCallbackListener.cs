// The ad plug-in's callback interface for banners, interstitials and popups (its listeners forward the device's answers here).
namespace DraraVo.Common
{
	public interface IEventCallbackListener
	{
		void AdLoadSuccess();
		void AdLoadFailed(int errorCode, string errorMessage);
		void AdClose();
	}
}
