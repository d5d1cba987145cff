/*
 * Base component for popups, holding prefab, open, type and NGUI-disable flags that outside code
 * sets through the public setters. Open rejects an object still flagged as a prefab, returns if it
 * is already open, and otherwise activates the object and passes it to PopupManager to assign a
 * type and run post-open processing. Close also delegates to PopupManager. OpenEffect grows the
 * popup from 0.3 scale to full size while fading it in, both over 0.3 seconds.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// PopupManager를 통해서 생성하거나 Prefab이 되는 모든 UI를 담당
/// </summary>
public class PopupBase : CachedRectTransform
{
    protected const string DEFAULT_TITLE = "Alert";
    
    /// <summary>
    /// OpenEffect resets the scale to this value each time, so the growth to Vector3.one always
    /// starts from 0.3.
    /// </summary>
    private static readonly Vector3 openEffectStartScale = new Vector3(0.3f, 0.3f, 0.3f);

    protected bool _isPrefabPopup;
    public bool isPrefabPopup
    {
        get { return _isPrefabPopup; }
    }

    protected bool _isOpen;
    public bool isOpen
    {
        get { return _isOpen; }
    }

    protected PopupManager.Type _type;
    public PopupManager.Type type
    {
        get { return _type; }
    }

    protected bool _disableNGUI;
    public bool disableNGUI
    {
        get { return _disableNGUI; }
    }

    public virtual bool OnBack()
    {
        return false;
    }

    public void Open(bool openEffect = true)
    {
        if (_isPrefabPopup == true)
        {
            Utility.LogWarning("[PopupBase] This object is prefab. Please instantiate before call Open()!");
            return;
        }

        SetPrefabPopup(false);

        // Once open, calling Open again neither reactivates the object nor repeats the
        // PopupManager calls.
        if (_isOpen == true)
        {
            return;
        }

        Utility.SetActive(this, true);
        Singleton<PopupManager>.Get().SetPopupTypeAutomatically(this);
        Singleton<PopupManager>.Get().PostOpenProcess(this, openEffect);
    }

    public void Close()
    {
        Singleton<PopupManager>.Get().Close(this, true);
    }

    public void SetOpen(bool isOpen)
    {
        _isOpen = isOpen;
    }

    public void SetPrefabPopup(bool isPrefab)
    {
        _isPrefabPopup = isPrefab;
    }

    public void SetType(PopupManager.Type type)
    {
        _type = type;
    }

    public void SetDisableNGUI(bool disable)
    {
        _disableNGUI = disable;
    }

    public virtual void OnPopupOpen() { }
    public virtual void OnPopupClose() { }

    public void OpenEffect()
    {
        RectTransform rt = GetComponent<RectTransform>();
        CanvasGroupAlphaTween cgAlphaTween = GetComponent<CanvasGroupAlphaTween>();

        // The fade component is added on first use, and later calls reuse it.
        if (cgAlphaTween == null)
            cgAlphaTween = gameObject.AddComponent<CanvasGroupAlphaTween>();

        if (rt != null)
        {
            rt.localScale = openEffectStartScale;
            // Scaling으로 팝업을 등장시키는 Open 이펙트.
            rt.DOScale(Vector3.one, 0.3f);
        }

        if (cgAlphaTween != null)
        {
            // Scaling이 Alpha 값까지 같이 건드리지 않으므로, Scaling으로 인해 딜레이되어 나타나는 Text를 커버하기 위한 처리.
            cgAlphaTween.DoAlpha(0, 1.0f, 0.3f);
        }
    }
}
