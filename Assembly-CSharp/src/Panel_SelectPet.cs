/*
 * Shows the player's pets in a scrollable grid for one of three modes: summon, rename or name
 * color. Each public Refresh method sets the backgrounds, the title and the summon flag. It then
 * calls ReloadPets before AddPetsToScrollView, so the old rows are destroyed before new ones are
 * cloned from the same template. Closing from summon mode also calls SetController(true) on the
 * game scene and refreshes it.
 */
using lesiam;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Panel_SelectPet : PopupPanel
{
	/// <summary>
	/// Rows built by the last AddPetsToScrollView; ReloadPets destroys them, so each refresh starts
	/// from an empty grid.
	/// </summary>
	private List<PetPrefab> _petItems = new List<PetPrefab>();

	[SerializeField]
	private UIScrollView _scrollView;

	[SerializeField]
	private UIGrid _grid;

	[SerializeField]
	private GameObject _prefab;

	[SerializeField]
	private UILabel _title;

	[SerializeField]
	private GameObject _summonBg;

	[SerializeField]
	private GameObject _renameBg;

	[SerializeField]
	private GameObject _emptyString;

	/// <summary>
	/// This holds the player's own list by reference, so the sort in ReloadPets reorders that list
	/// in place.
	/// </summary>
	private List<TPet> pets;

	/// <summary>
	/// Set by the Refresh methods; OnClose touches the game scene only when it is true, and each
	/// row receives it.
	/// </summary>
	private bool _isSummonUI;

	private int _mode;

	/// <summary>
	/// These are the mode values passed to each row's Initialize; the three Refresh methods pass 0,
	/// 1 and 2 in this order.
	/// </summary>
	public const int Mode_Summon = 0;

	public const int Mode_Rename = 1;

	public const int Mode_NameColor = 2;

	private void ReloadPets()
	{
		for (int i = 0; i < _petItems.Count; i++)
		{
			PetPrefab petPrefab = _petItems[i];
			// DestroyImmediate removes the rows at once, so they are gone before new rows are
			// added to the same grid.
			UnityEngine.Object.DestroyImmediate(petPrefab.gameObject);
		}
		_petItems.Clear();
		// The template stays hidden so it never shows as a row; each clone is activated on its
		// own.
		this._prefab.SetActive(false);
		this.pets = GameManager.Get().myPlayer.tplayer.@private.pets;
		// Pets in state 1 come first: with a in state 1 and b not, false.CompareTo(true) is -1, so
		// a sorts ahead. List.Sort is unstable, so the order inside each group can change.
		this.pets.Sort((TPet a, TPet b) => (b.state == 1).CompareTo(a.state == 1));
	}

	private void AddPetsToScrollView(int mode)
	{
		GameObject gameObject;
		for (int i = 0; i < this.pets.Count; i++)
		{
			gameObject = UnityEngine.Object.Instantiate<GameObject>(this._prefab);
			// With the default SetParent the world scale is kept, so localScale is reset to one to
			// keep rows at template size.
			gameObject.transform.SetParent(this._grid.transform);
			gameObject.transform.localScale = Vector3.one;
			gameObject.SetActive(true);
			PetPrefab component = gameObject.GetComponent<PetPrefab>();
			component.Initialize(this, this.pets[i], this._isSummonUI, mode);
			this._petItems.Add(component);
		}
		// The placeholder shows only when the player has no pets at all.
		this._emptyString.SetActive(this.pets.Count == 0);
		// Asks the grid to lay out the newly added children.
		this._grid.repositionNow = true;
	}

	public void OnClickOKBtn()
	{
		this.OnClose();
	}

	public void OnClose()
	{
		if (this._isSummonUI)
		{
			// Scene control is restored before hiding, and the scene is refreshed after the panel
			// is gone.
			Scene_Game.Get().SetController(true);
		}
		base.gameObject.SetActive(false);
		if (this._isSummonUI)
		{
			Scene_Game.Get().refresh();
		}
	}

	public void RefreshSummonUI()
	{
		this._summonBg.SetActive(true);
		this._renameBg.SetActive(false);
		this._isSummonUI = true;
		this._title.text = LocalizerUtility.Localized("UnitEquipMonster");
		this.ReloadPets();
		this.AddPetsToScrollView(0);
	}

	public void RefreshRenameUI()
	{
		this._summonBg.SetActive(false);
		this._renameBg.SetActive(true);
		this._isSummonUI = false;
		this._title.text = LocalizerUtility.Localized("ModeMonsterTitle");
		this.ReloadPets();
		this.AddPetsToScrollView(1);
	}

	public void RefreshNameColorUI()
	{
		this._summonBg.SetActive(false);
		this._renameBg.SetActive(true);
		this._isSummonUI = false;
		this._title.text = LocalizerUtility.Localized("NameColor_PetMsg");
		this.ReloadPets();
		this.AddPetsToScrollView(2);
	}

	/// <summary>
	/// Returning false lets the back key pass on when the panel is already shut; true means the key
	/// was used to close it.
	/// </summary>
	public override bool OnBack()
	{
		if (!base.isOpen)
		{
			return false;
		}
		this.OnClose();
		return true;
	}
}
