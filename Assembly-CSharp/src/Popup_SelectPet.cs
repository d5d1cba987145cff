/*
 * Lists the local player's pets as shop cells in a grid and hands the chosen pet to the caller's
 * callback. Show opens the prefab, and Initialize sorts the pet list and builds one cell per pet.
 * Each cell gets a SelectPetBehaviour, and OnSelectPet forwards a selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using lesiam;

public class Popup_SelectPet : PopupBase
{
	[SerializeField]
	private Text _title;

	[SerializeField]
	private ScrollRect _scrollRect;

	[SerializeField]
	private GridLayoutGroup _layout;

	[SerializeField]
	private BasicShopCell _prefab;

	private Action<TPet> _callback;

	private List<TPet> _pets;

	public static Popup_SelectPet Show(string title, Action<TPet> callback)
	{
		Popup_SelectPet popup_SelectPet = Singleton<PopupManager>.Get().OpenFromPrefab<Popup_SelectPet>(PopupManager.Type.Popup_SelectPet, true, true);
		if (popup_SelectPet != null)
		{
			popup_SelectPet.Initialize(title, callback);
		}
		return popup_SelectPet;
	}

	public void Initialize(string title, Action<TPet> callback)
	{
		_callback = callback;
		_title.text = title;
		// This is the player's own list, not a copy, so the sort below reorders the player data
		// too.
		_pets = GameManager.Get().myPlayer.tplayer.@private.pets;
		// Pets with state 1 go first. If a has state 1 and b does not, false.CompareTo(true) is
		// -1, which places a ahead. List.Sort is unstable, so the order within each group can
		// change.
		_pets.Sort((TPet a, TPet b) => (b.state == 1).CompareTo(a.state == 1));
		Refresh();
	}

	private void Refresh()
	{
		for (int i = 0; i < _pets.Count; i++)
		{
			TPet tPet = _pets[i];
			BasicShopCell basicShopCell = UnityEngine.Object.Instantiate(_prefab);
			ResourceItem item = ResourceManager.Get().getItemByID(tPet.unitID);
			basicShopCell.Initialize(item);
			basicShopCell.transform.SetParent(_layout.transform);
			RectTransform rectTransform = basicShopCell.rectTransform;
			// Top-left anchors and pivot fix each cell's reference corner. Assigning the 2D
			// position to anchoredPosition3D zeroes its z.
			rectTransform.anchorMin = new Vector2(0f, 1f);
			rectTransform.anchorMax = new Vector2(0f, 1f);
			rectTransform.pivot = new Vector2(0f, 1f);
			rectTransform.localScale = Vector2.one;
			Vector2 anchoredPosition = rectTransform.anchoredPosition;
			rectTransform.anchoredPosition3D = anchoredPosition;
			basicShopCell.SelectBehaviour(new SelectPetBehaviour());
		}
	}

	/// <summary>
	/// This only forwards the selection; the popup is not closed here.
	/// </summary>
	public void OnSelectPet(TPet selected)
	{
		if (_callback != null)
		{
			_callback(selected);
		}
	}
}
