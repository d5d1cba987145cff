/*
 * Runs an escape mode. The escape panel is shown at start and hidden when the game is about to
 * end. SetSecretMark records whether the local player holds the key, toggles the exit tile's
 * ExitSign animation and shows or hides secret place mark 2. HandleMakeItemTile keeps the exit
 * tile's renderer and applies the current key state to it, so the two stay in sync in either
 * order. Smell targets are added per target with their own timers and removed when each timer
 * ends. The music prefers the exit track, then danger, then normal.
 */
using UnityEngine;using System.Collections.Generic;using lesiam;using PathologicalGames;
public class ModeManager37:ModeManagerBase
{
	public const int EXIT_FLAG = 2;

	public const int KEY_FLAG = 3;

	public const int SECRET_MARK_ID = 2;

	public const int EXIT_TILE = 6411;

	/// <summary>
	/// This is a pooled renderer that may be despawned later, which is why SetSecretMark checks
	/// IsSpawned before using it.
	/// </summary>
	private ItemTileRenderer _exitItemTile;

	public bool playerHasKey
	{
		get;
		private set;
	}

	public ModeManager37(Room room)
		: base(room)
	{
	}

	public override void HandleBeginState(int state)
	{
		base.HandleBeginState(state);
		if (state == Room.State.START)
		{
			Scene_Game.Get().UpdateSkillButtons();
			Scene_Game.Get().panelTargetSmell.ClearTarget();
			Scene_Game.Get().escapePanel.Show(true);
		}
		else if (state == Room.State.GAME_WILL_END)
		{
			Scene_Game.Get().escapePanel.Show(false);
		}
	}

	public override void Update(float dt)
	{
		base.Update(dt);
		if (!Scene_Game.Get().ObserverMode && Scene_Game.Get().player != null)
		{
			if (Scene_Game.Get().player.Contains(UnitState.UNIT_STATE_SHADOW, true))
			{
				Scene_Game.Get().SetGrayscale(true);
			}
		}
		// With no local player, the circle mask is hidden.
		if (Scene_Game.Get().player == null)
		{
			Utility.SetActive(Scene_Game.Get().circleMask, false);
		}
	}

	public override void RefreshGUI()
	{
		Scene_Game.Get().warningPanel.SetWarnDistance(0f, 0f, 96f);
		// When watching after death, chat and the macro panel are hidden.
		if (Scene_Game.Get()._observeAtDead)
		{
			Utility.SetActive(Scene_Game.Get().chattingManager, false);
			Scene_Game.Get().macroPanel.SetActive(false);
		}
	}

	public void AddSmellTarget(long targetID, float time)
	{
		// Only players with enemy tag 1 get smell targets; for anyone else the call does nothing.
		if (Scene_Game.Get().player.unitInfo.enemyTag == 1)
		{
			Utility.SetActive(Scene_Game.Get().panelTargetSmell, true);
			Scene_Game.Get().panelTargetSmell.AddTarget(targetID);
			// Each call queues its own timer, tagged with the target ID, and TimerEnd is its
			// callback.
			this.timers.Add(new ModeManagerBase.Timer(time, targetID, new ModeManagerBase.TimerCallBackFunc(this.TimerEnd)));
		}
	}

	private void TimerEnd(ModeManagerBase.Timer timer)
	{
		Scene_Game.Get().panelTargetSmell.RemoveTarget(timer.targetID);
		// The panel is hidden only after the last target is removed. For example, with two
		// targets, the first expiry leaves one and the panel stays up.
		if (Scene_Game.Get().panelTargetSmell.TargetCounts() < 1)
		{
			Utility.SetActive(Scene_Game.Get().panelTargetSmell, false);
		}
	}

	public override void HandleUnitUpdated(UnitUpdated p)
	{
		// The packet's contents are not used; any unit update refreshes the player list.
		Scene_Game.Get().refreshPlayerList(false);
	}

	public void SetSecretMark(bool set)
	{
		// The flag is stored first so that exit tiles created later pick up the current state in
		// HandleMakeItemTile.
		this.playerHasKey = set;
		Terrain2D terrain = Scene_Game.Get().terrain;
		if (this._exitItemTile != null && this._exitItemTile.animPrefab != null && terrain.itemTilePool.IsSpawned(this._exitItemTile.transform))
		{
			this._exitItemTile.animPrefab.SetBool("ExitSign", set);
		}
		if (set)
		{
			terrain.ShowSecretPlaceMark(SECRET_MARK_ID);
		}
		else
		{
			terrain.HideSecretPlaceMark(SECRET_MARK_ID);
		}
	}

	public override void HandleMakeItemTile(ItemTileRenderer itemTile)
	{
		// Only the exit tile is kept; a later exit tile replaces the stored reference.
		if ((int)itemTile.itemTile.data.id == EXIT_TILE)
		{
			this._exitItemTile = itemTile;
			if (itemTile.animPrefab != null)
			{
				itemTile.animPrefab.SetBool("ExitSign", this.playerHasKey);
			}
		}
	}

	public override string GetModeMusic(bool nearZombie)
	{
		// Holding the key wins: when near a zombie with the key, the exit track still plays.
		if (this.playerHasKey)
		{
			return "Game_Main_HS_exit";
		}
		if (nearZombie)
		{
			return "Game_Main_HS_danger";
		}
		return "Game_Main_HS_normal2";
	}

	public override void GetMaskInfo(ref float range, ref CircleMask.Type maskType, ref bool showQuad, ref bool enableMask)
	{
		base.GetMaskInfo(ref range, ref maskType, ref showQuad, ref enableMask);
		// The range is always 0.33, replacing the base value; players who are not human also get a
		// fan-shaped view.
		range = 0.33f;
		if (!Constants.EnemyTag.IsHuman(this.scene.player.unitInfo.enemyTag))
		{
			maskType = CircleMask.Type.FAN_SHAPED_VIEW;
		}
	}
}
