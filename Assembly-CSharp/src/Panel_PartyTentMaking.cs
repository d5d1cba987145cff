/*
 * Builds and drives a popup for creating a party room. Init fills a scrollable grid with one cell
 * per party mode that GetPartyModes collected from the login result. Clicking a cell highlights it
 * and, through SetCreateMode and ReloadOption, rebuilds the player-limit choices for that mode.
 * OnClickCreate parses the chosen limit back out of the list text and sends a PARTY_CREATE packet
 * with the mode and trimmed password. The info sub-panel shows per-mode details.
 */
using lesiam;
using ProtoBuf;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Panel_PartyTentMaking : PopupPanel
{
	[SerializeField]
	private UIInput _passwordInput;

	[SerializeField]
	private UIPopupList _playerLimitList;

	private List<int> _partyModes = new List<int>();

	private int _createSelectedMode;

	private int _lastMode;

	[SerializeField]
	private UIScrollView _modeScrollView;

	[SerializeField]
	private UIGrid _modeGrid;

	[SerializeField]
	private GameObject _modePrefab;

	[SerializeField]
	private GameObject _infoPanel;

	[SerializeField]
	private UILabel _infoModeName;

	[SerializeField]
	private UILabel _infoTime;

	[SerializeField]
	private UILabel _infoPlayerLimits;

	[SerializeField]
	private UILabel _infoRound;

	[SerializeField]
	private UILabel _infoDesc;

	public void Init()
	{
		// Shared by every cell's click handler; filled during this loop and read only on click, so
		// by then they hold every cell's images.
		List<UITexture> modeButtonImages = new List<UITexture>();
		List<UITexture> modeNameImages = new List<UITexture>();
		this.GetPartyModes();
		this._infoPanel.SetActive(false);
		for (int i = 0; i < _partyModes.Count; i++)
		{
			// Per-iteration copy so each click handler keeps its own cell position rather than the
			// final loop value.
			int index = i;
			GameObject gameObject = NGUITools.AddChild(this._modeGrid.gameObject, this._modePrefab);
			InfoModeCell cell = gameObject.GetComponent<InfoModeCell>();
			UITexture texture = cell.background;
			UITexture modeNameTexture = cell.modeNameImage;
			cell.modeID = this._partyModes[i];
			cell.dragScrollView.scrollView = this._modeScrollView;
			UIEventTrigger component = cell.eventTrigger;
			component.onClick.Add(new EventDelegate(delegate
			{
				// Highlighting happens only if SetCreateMode succeeds, which fails just when the
				// mode list is empty.
				if (this.SetCreateMode(index))
				{
					for (int j = 0; j < modeButtonImages.Count; j++)
					{
						modeButtonImages[j].color = new Color(0.25f, 0.25f, 0.25f);
						modeNameImages[j].color = new Color(0.25f, 0.25f, 0.25f);
					}
					texture.color = new Color(1f, 1f, 1f);
					modeNameTexture.color = new Color(1f, 1f, 1f);
					_lastMode = index;
				}
			}));
			// Mode 32 gets no info button; its name image is also raised 25 units further down.
			if (this._partyModes[i] != 32)
			{
				Utility.SetActive(cell.infoButton, true);
				component = cell.infoButton.GetComponent<UIEventTrigger>();
				component.onRelease.Add(new EventDelegate(delegate
				{
					// Re-checks the mode against the current list, which GetPartyModes may have
					// rebuilt since this handler was attached.
					if (_partyModes.Contains(cell.modeID))
					{
						OnClickInfo(cell.modeID);
					}
				}));
			}
			else
			{
				Utility.SetActive(cell.infoButton, false);
			}
			texture.mainTexture = (Utility.LoadResource($"{"Textures/CharacterCard/Listbutton/"}{_partyModes[i]}", typeof(Texture2D), true) as Texture2D);
			modeNameTexture.MakePixelPerfect();
			modeButtonImages.Add(texture);
			// The first cell starts bright and the rest dimmed, matching the SetCreateMode(0) call
			// after the loop.
			if (i == 0)
			{
				texture.color = new Color(1f, 1f, 1f);
			}
			else
			{
				texture.color = new Color(0.25f, 0.25f, 0.25f);
			}
			modeNameTexture.mainTexture = (Utility.LoadResource(Localizer.LocalizingPath() + $"{"Textures/CharacterCard/ModeNameImage/info_mode_name_"}{_partyModes[i]}", typeof(Texture2D), true) as Texture2D);
			modeNameTexture.MakePixelPerfect();
			modeNameImages.Add(modeNameTexture);
			if (i == 0)
			{
				modeNameTexture.color = new Color(1f, 1f, 1f);
			}
			else
			{
				modeNameTexture.color = new Color(0.25f, 0.25f, 0.25f);
			}
			if (this._partyModes[i] == 32)
			{
				modeNameTexture.transform.localPosition += new Vector3(0f, 25f, 0f);
			}
			gameObject.SetActive(true);
		}
		this._modeGrid.repositionNow = true;
		this.SetCreateMode(0);
	}

	public void Refresh()
	{
		// Restores the player-limit options for the last clicked mode, falling back to index 0 if
		// the list has shrunk below it.
		this.SetCreateMode(this._lastMode);
		this._passwordInput.value = string.Empty;
	}

	public void GetPartyModes()
	{
		// Unless on a test server or channel type 2, the method returns without clearing, so
		// _partyModes keeps whatever it held before.
		if (!GameManager.Get().IsTestServer() && GameManager.Get().channel.type != 2)
		{
			return;
		}
		this._partyModes.Clear();
		List<TMode> modes = GameManager.Get().loginResult.modes;
		// Sorts the login result's own list in place by its sort field; the resulting order
		// becomes the grid order.
		modes.Sort((Comparison<TMode>)((TMode A, TMode B) => A.sort.CompareTo(B.sort)));
		for (int i = 0; i < modes.Count; i++)
		{
			this._partyModes.Add(modes[i].modeId);
		}
		this._partyModes.RemoveAll((int mode) => !Constants.Mode.IsPartyMode(mode));
	}

	public bool SetCreateMode(int idx)
	{
		if (this._partyModes.Count == 0)
		{
			return false;
		}
		// An out-of-range index silently selects the first mode instead.
		if (this._partyModes.Count <= idx)
		{
			idx = 0;
		}
		this._createSelectedMode = this._partyModes[idx];
		this.ReloadOption();
		return true;
	}

	private void ReloadOption()
	{
		int[] playerLimits = Constants.Mode.GetPlayerLimits(this._createSelectedMode);
		this._playerLimitList.items.Clear();
		for (int i = 0; i < playerLimits.Length; i++)
		{
			this._playerLimitList.items.Add($"{playerLimits[i]} {LocalizerUtility.Localized("STRING_PANEL_PARTY_TENT_MAKING_PLAYER_LIMIT_ITEM_FORMAT")}");
		}
		// Preselects the last, normally largest, limit; with limits {4, 8} the items read "4 X"
		// and "8 X" and "8 X" is chosen, X being the localized suffix.
		this._playerLimitList.value = $"{playerLimits[playerLimits.Length - 1]} {LocalizerUtility.Localized("STRING_PANEL_PARTY_TENT_MAKING_PLAYER_LIMIT_ITEM_FORMAT")}";
	}

	public void OnClickCreate()
	{
		string text = LocalizerUtility.Localized("STRING_PANEL_PARTY_TENT_MAKING_PLAYER_LIMIT_ITEM_FORMAT");
		int playerLimit = 8;
		string value = this._playerLimitList.value;
		if (!Utility.IsNullOrEmpty(text))
		{
			// Stripping the suffix from "8 X" leaves "8 ", which int.TryParse accepts because
			// trailing whitespace is allowed by default.
			value = this._playerLimitList.value.Replace(text, string.Empty);
		}
		if (int.TryParse(value, out playerLimit))
		{
			CreateSubRoom createSubRoom = new CreateSubRoom();
			createSubRoom.name = "Create";
			createSubRoom.mode = this._createSelectedMode;
			createSubRoom.playerLimit = playerLimit;
			createSubRoom.secret = this._passwordInput.value.Trim();
			ClientManager.SendPacket(Packet.Type.PARTY_CREATE, createSubRoom);
		}
		// Runs whether or not parsing succeeded, so an unparsable limit closes the panel without
		// sending anything.
		Scene_Game.Get().SetController(true);
		Utility.SetActive(this, false);
	}

	public void OnClickInfo(int modeID)
	{
		ResourceGameMode gameModeById = ResourceManager.Get().GetGameModeById(modeID);
		_infoDesc.text = LocalizerUtility.L($"{"STRING_PANEL_PARTY_TENT_MAKING_INFO_DESC_"}{modeID}");
		this._infoPanel.SetActive(true);
		_infoModeName.text = LocalizerUtility.L("STRING_PANEL_PARTY_TENT_MAKING_MODE_NAME_" + modeID);
		_infoTime.text = LocalizerUtility.L(gameModeById.playTime);
		_infoPlayerLimits.text = LocalizerUtility.L(gameModeById.reqUserNum);
		UILabel infoRound = this._infoRound;
		string text;
		if (gameModeById.partyModeRound > 0)
		{
			object arg = gameModeById.partyModeRound;
			string localized = LocalizerUtility.L("STRING_PANEL_PARTY_TENT_MAKING_INFO_NUM_OF_ROUNDS");
			// A round count of 3 shows as "3 " followed by the localized rounds label; zero or
			// negative counts show "N/A".
			text = string.Format("{0} {1}", arg, localized);
		}
		else
		{
			text = "N/A";
		}
		infoRound.text = text;
	}

	public void OnClickInfoOK()
	{
		this._infoPanel.SetActive(false);
	}

	public void OnClose()
	{
		// Unlike OnClickCreate, closing also refreshes the game scene.
		Scene_Game.Get().SetController(true);
		Utility.SetActive(this, false);
		Scene_Game.Get().refresh();
	}

	public override bool OnBack()
	{
		if (base.isOpen)
		{
			this.OnClose();
			// Returning true here means the back press was handled by closing this panel.
			return true;
		}
		return false;
	}
}
