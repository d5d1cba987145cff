// The ad plug-in's callback interface for native ads (NativeAdEventCallbackListener forwards the device's answers here).
namespace DraraVo.NativeAd
{
    public interface INativeAdEventCallbackListener
    {
        void AdLoadSuccess(string title, string iconImgURL, int iconHeight, int iconWidth, string summary_description, string detail_description, string screenshotsImgURL, int screenShotsHeight, int screenShotsWidth, string rating, string action);
        void AdLoadFailed(int errorCode, string errorMessage);
    }
}
