/*
 * Runs once when this scene wakes: it marks the init scene as loaded, sets up the shared services
 * in a fixed order, including localization, Android keyboard options and resources, and then
 * leaves for the next scene.
 */
using Global;
using UnityEngine;
using UnityEngine.SceneManagement;
using lesiam;

public class Scene_Init : MonoBehaviour {
    private void Awake() {
        GameManager.Get().isSceneInitLoaded = true;

        Application.targetFrameRate = 60;

        //just in case : clear resources (DuplicatedbyName)
        AssetBundleManager.Get().Clear();

        ExceptionHandler.Get().Init();

        // The asset name is a fixed prefix plus the current language's short name, so each
        // language needs its own text resource.
        var localization_asset = Resources.Load<TextAsset>(Module1.pq<string>(2230630771u) + GlobalManager.Get().LanguageShortName());

        Localizer.Get().Clear();
        Localizer.Get().PreInitialize(localization_asset);

        AndroidKeyboardManager.Install();

        AndroidKeyboard.AdditionalOptions.fullScreen = false;
        AndroidKeyboard.AdditionalOptions.noSuggestions = true;
        AndroidKeyboard.AdditionalOptions.softInputMode =
            AndroidKeyboard.InputAdjustType.SOFT_INPUT_ADJUST_PAN;

        ResourceManager.Get().InitAll();
        BadWordFilter.init();

        // This comes last so that every service above is set up before the next scene starts.
        SceneManager.LoadScene(Module1.ps<string>(953206678u));
    }
}
