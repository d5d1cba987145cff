/*
 * Drives a popup test scene. Start initializes the localizer before any text is shown. After half
 * a second it opens a prefab popup, then shows the loading popup for two seconds before closing
 * it.
 */
using System;
using System.Collections;
using UnityEngine;

public class Scene_PopupTest : Scene_Base
{
    [SerializeField] private Popup_NonPrefabTest _popupNonPrefabTest;

    private void Start()
    {
        Localizer.Get().Initialize();
        StartCoroutine(PopupTest());
    }

    private IEnumerator PopupTest()
    {
        yield return new WaitForSeconds(0.5f);
        Singleton<PopupManager>.Get().OpenFromPrefab<Popup_PrefabTest>(PopupManager.Type.Popup_PrefabTest);

        StartCoroutine(LoadingTest());
    }

    /// <summary>
    /// Public handler that opens a one-button popup and the serialized non-prefab popup together.
    /// </summary>
    public void OnOpenPopup()
    {
        Popup_OneBtn.Show("TEST");
        _popupNonPrefabTest.Open();
    }

    private IEnumerator LoadingTest()
    {
        Popup_Loading.Show(null, null);
        yield return new WaitForSeconds(2f);
        Singleton<PopupManager>.Get().CloseLoading();
    }
}
