/*
 * Keeps a stack of open popups. The last entry is the topmost popup. OpenFromPrefab loads a prefab
 * from Resources by its Type name, places it on the current scene's canvas and registers it
 * through PostOpenProcess. Close removes popups from the stack again. It destroys prefab popups
 * and only deactivates popups opened in place, which also pass through PostOpenProcess. NGUI
 * camera input is switched off while any popup flagged disableNGUI is open. The alert helpers send
 * each request either to a UGUI popup or to GameManager's NGUI alerts, depending on the current
 * scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupManager : Singleton<PopupManager>
{
	/// <summary>
	/// Each name other than NOT_PREFAB doubles as a prefab file name under Popups/ and as a popup
	/// class name matched by SetPopupTypeAutomatically.
	/// </summary>
	public enum Type
	{
		NOT_PREFAB,
		Popup_Loading,
		Popup_OneBtn,
		Popup_TwoBtn,
		Popup_ThreeBtn,
		Popup_Input,
		Popup_Mineral,
		Popup_Gas,
		Popup_ChooseUser,
		Popup_OfferWall,
		Popup_SelectPet,
		Popup_Ladder,
		Popup_ShopAction,
		Popup_ShopCloset,
		Popup_AwesomePack,
		Popup_AwesomeBox,
		Popup_NameTag,
		Popup_ColorBalloon,
		Popup_ColorBalloon_Pet,
		Popup_Cube,
		Popup_PrefabTest,
		Popup_NonPrefabTest
	}

	private const string FOLDER_PREFIX = "Popups/{0}";

	/// <summary>
	/// Ordered by opening time, so the last element is the top popup that Close() and Peak use.
	/// </summary>
	private List<PopupBase> _popups = new List<PopupBase>();

	public bool isEmpty
	{
		get
		{
			return _popups.Count == 0;
		}
	}

	// A popup opened in place takes the type named like its class.
	public void SetPopupTypeAutomatically(PopupBase popup)
	{
		Type type;
		// For example, a class named Popup_Gas gets Type.Popup_Gas, while a class whose name
		// matches no member gets NOT_PREFAB.
		popup.SetType(System.Enum.TryParse(popup.GetType().Name, out type) ? type : Type.NOT_PREFAB);
	}

	public T OpenFromPrefab<T>(Type type, bool openEffect = true, bool disableNGUI = true) where T : PopupBase
	{
		// If GameManager's current scene is null or destroyed, the method falls back to any
		// Scene_Base in the loaded scenes.
		Scene_Base scene_Base = GameManager.Get().currentScene;
		if (scene_Base == null || scene_Base.gameObject == null)
		{
			scene_Base = UnityEngine.Object.FindObjectOfType<Scene_Base>();
		}
		if (scene_Base == null || scene_Base.gameObject == null)
		{
			Utility.LogWarning("instantiateCamera: no Scene_Base found, can't parent to camera");
			return (T)null;
		}
		if (scene_Base.canvas == null)
		{
			Utility.LogWarning("instantiateCamera: no Scene_Base.canvas found, can't parent to camera");
			return (T)null;
		}
		// For example, Type.Popup_Gas loads "Popups/Popup_Gas".
		string path = string.Format("Popups/{0}", type);
		T val = Resources.Load(path, typeof(T)) as T;
		if (val == null)
		{
			Utility.LogWarning("can't find prefab");
			return (T)null;
		}
		T val2 = UnityEngine.Object.Instantiate(val) as T;
		if (val2 == null)
		{
			Utility.LogWarning("can't instantiate prefab");
			return (T)null;
		}
		// This blocks mouse and touch on the NGUI camera while the popup is up. Close restores
		// them when the last popup with this flag goes away.
		if (disableNGUI)
		{
			UICamera uICamera = UnityEngine.Object.FindObjectOfType<UICamera>();
			if (uICamera != null)
			{
				uICamera.useMouse = false;
				uICamera.useTouch = false;
			}
		}
		Utility.SetActive(val2, true);
		val2.transform.SetParent(scene_Base.canvas.transform);
		val2.transform.localPosition = Vector3.zero;
		val2.transform.localScale = Vector3.one;
		// Zeroing the offsets makes the popup's edges sit exactly on its anchors inside the
		// canvas.
		RectTransform component = val2.GetComponent<RectTransform>();
		if (component != null)
		{
			component.anchoredPosition = Vector2.zero;
			component.offsetMax = Vector2.zero;
			component.offsetMin = Vector2.zero;
		}
		// Close reads these flags to decide whether to restore NGUI input and whether to destroy
		// or deactivate the popup.
		val2.SetDisableNGUI(disableNGUI);
		val2.SetType(type);
		val2.SetPrefabPopup(true);
		PostOpenProcess(val2, openEffect);
		return val2;
	}

	/// <summary>
	/// The popup is added to the stack before OnPopupOpen runs, so Peak called from that handler
	/// already returns it.
	/// </summary>
	public void PostOpenProcess(PopupBase popup, bool effect)
	{
		ClearNullPopups();
		_popups.Add(popup);
		popup.SetOpen(true);
		if (effect)
		{
			popup.OpenEffect();
		}
		popup.OnPopupOpen();
	}

	public bool Close()
	{
		ClearNullPopups();
		if (_popups.Count <= 0)
		{
			return false;
		}
		// clear is false because the list was just pruned above.
		return Close(_popups[_popups.Count - 1], false);
	}

	public bool Close(Type type)
	{
		ClearNullPopups();
		// ReverseIterator is walked from the end so Close can remove entries mid-walk.
		// Non-matching popups return true to keep going; a matching one stops the walk once it is
		// closed, so the call's result is inverted to report that a popup was found and closed.
		bool result = Utility.ReverseIterator(_popups, (PopupBase p) => p.type != type || !Close(p));
		return !result;
	}

	public bool Close(PopupBase popupToRemove, bool clear = true)
	{
		if (popupToRemove == null)
		{
			return false;
		}
		if (clear)
		{
			ClearNullPopups();
		}
		if (!_popups.Contains(popupToRemove))
		{
			return false;
		}
		popupToRemove.OnPopupClose();
		// The count still includes popupToRemove. With two disableNGUI popups open, closing one
		// gives num 2 and input stays off, while closing the last gives num 1 and input is
		// restored.
		int num = 0;
		for (int i = 0; i < _popups.Count; i++)
		{
			PopupBase result = _popups[i];
			if (result.disableNGUI)
			{
				num++;
			}
		}
		if (popupToRemove.disableNGUI && num == 1)
		{
			UICamera uICamera = UnityEngine.Object.FindObjectOfType<UICamera>();
			if (uICamera != null)
			{
				uICamera.skipOnce = true;
				uICamera.useMouse = true;
				uICamera.useTouch = true;
			}
		}
		// Removal happens only after the count, so the count can still see this popup.
		popupToRemove.SetOpen(false);
		_popups.Remove(popupToRemove);
		// Prefab popups were instantiated by OpenFromPrefab and are destroyed. In-place popups are
		// hidden so they can be reopened.
		if (popupToRemove.isPrefabPopup)
		{
			GameObject gameObject = popupToRemove.gameObject;
			UnityEngine.Object.Destroy(gameObject);
		}
		else
		{
			Utility.SetActive(popupToRemove, false);
		}
		return true;
	}

	/// <summary>
	/// Drops entries whose object is null or whose gameObject is null. Most other methods call this
	/// first.
	/// </summary>
	public void ClearNullPopups()
	{
		Utility.ReverseIterator(_popups, (PopupBase p) =>
		{
			if (p == null || p.gameObject == null)
			{
				_popups.Remove(p);
			}
			return true;
		});
	}

	/// <summary>
	/// Scans from the oldest entry and does not prune null entries first.
	/// </summary>
	public bool Contains(Type type)
	{
		for (int i = 0; i < _popups.Count; i++)
		{
			PopupBase popupBase = _popups[i];
			if (popupBase.type == type)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns null when no live popup remains.
	/// </summary>
	public PopupBase Peak()
	{
		ClearNullPopups();
		if (isEmpty)
		{
			return null;
		}
		return _popups[_popups.Count - 1];
	}

	/// <summary>
	/// Returns the oldest popup of that type. The result is null if that popup is not a T.
	/// </summary>
	public T TryGetPopup<T>(Type type) where T : PopupBase
	{
		for (int i = 0; i < _popups.Count; i++)
		{
			PopupBase popupBase = _popups[i];
			if (popupBase.type == type)
			{
				return popupBase as T;
			}
		}
		return (T)null;
	}

	public bool CloseLoading()
	{
		return Close(Type.Popup_Loading);
	}

	/// <summary>
	/// If no UGUI loading popup was found to close, the NGUI loading alert is hidden instead.
	/// </summary>
	public void HideLoadingAlert()
	{
		if (!CloseLoading())
		{
			GameManager.Get().HideLoadingAlert();
		}
	}

	public void ShowLoadingAlert(string message = null)
	{
		if (Constants.Scene.IsUGUIScene(GameManager.Get().currentScene))
		{
			Popup_Loading.Show((message == null) ? LocalizerUtility.Localized("Tr.Message.Please wait") : message);
		}
		else
		{
			GameManager.Get().ShowLoadingAlert((message == null) ? LocalizerUtility.Localized("Tr.Message.Please wait") : message);
		}
	}

	public Panel_Alert ShowOneBtnAlert(string message, Panel_Alert.Callback callback = null)
	{
		// The UGUI path always reports button result 1 with no Panel_Alert.
		Action onClick = delegate
		{
			if (callback != null)
			{
				callback(null, 1);
			}
		};
		// A Panel_Alert is returned only in NGUI scenes; UGUI scenes get null.
		if (Constants.Scene.IsUGUIScene(GameManager.Get().currentScene))
		{
			Popup_OneBtn.Show(message, onClick);
		}
		else
		{
			return GameManager.Get().showAlert(message, Panel_Alert.ButtonType.OKAY, callback);
		}
		return null;
	}

	public Panel_Alert ShowTwoBtnAlert(string message, Panel_Alert.Callback callback = null)
	{
		Action onClick = delegate
		{
			if (callback != null)
			{
				callback(null, 1);
			}
		};
		if (Constants.Scene.IsUGUIScene(GameManager.Get().currentScene))
		{
			// Only one action is passed here, so the second button gives the callback nothing.
			Popup_TwoBtn.Show(message, onClick);
		}
		else
		{
			return GameManager.Get().showAlert(message, Panel_Alert.ButtonType.YES_NO, callback);
		}
		return null;
	}

	public Panel_Alert ShowTwoBtnCustomAlert(string name, string message, string yesButtonText, string noButtonText, Panel_Alert.Callback callbackLeft = null, Panel_Alert.Callback callbackRight = null)
	{
		Action onLeft = delegate
		{
			if (callbackLeft != null)
			{
				callbackLeft(null, 1);
			}
		};
		Action onRight = delegate
		{
			if (callbackRight != null)
			{
				callbackRight(null, 0);
			}
		};
		if (Constants.Scene.IsUGUIScene(GameManager.Get().currentScene))
		{
			Popup_TwoBtn.Show(message, onLeft, onRight, name, yesButtonText, noButtonText);
		}
		else
		{
			// name is ignored here and a fixed title is used. The alert answers 1 for its left
			// button and 0 for its right one.
			return GameManager.Get().showCustomAlert("Notice", message, delegate(Panel_Alert alert, int result)
			{
				Panel_Alert.Callback callback = result == 1 ? callbackLeft : callbackRight;
				if (callback != null)
				{
					callback(alert, result);
				}
			}, Panel_Alert.ButtonType.YES_NO, yesButtonText, noButtonText, false);
		}
		return null;
	}
}
