/*
 * A pop-up that shows one of four sub-panels, chosen by an integer type, next to the scene's
 * single-game load data view. Init must run first, because OnShow does nothing before it or while
 * the panel is already active. OnShow closes everything, then activates the panel, takes control
 * from the scene, and shows the chosen sub-panel with a matching background height. Refresh
 * re-renders the active sub-panel, and OnClose hides everything and restores control.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class Panel_SingleGamePanel : PopupPanel
{
	public class PanelType
	{
		/// <summary>
		/// Left at its default of 0; the values 0 to 3 select the sub-panel in OnShow and Refresh.
		/// </summary>
		public static int START_BUT_HAS_LOAD;

		public static int COST_NEED_LOAD = 1;

		public static int NORMAL_QUIT_LOAD = 2;

		public static int MENU = 3;
	}

	private const int HEIGHT_264 = 264;

	private const int HEIGHT_184 = 184;

	[SerializeField]
	private UISprite _background;

	[SerializeField]
	private SinglePanelObject _startButHasLoad;

	[SerializeField]
	private SinglePanelObject _costNeedLoad;

	[SerializeField]
	private SinglePanelObject _normalQuitLoad;

	[SerializeField]
	private SinglePanelObject _menu;

	public ModeManager39 modeManager;

	public Scene_Game scene;

	private bool init;

	public void Init(ModeManager39 modeManager, Scene_Game scene)
	{
		this.modeManager = modeManager;
		this.scene = scene;
		this.init = true;
	}

	public void OnShow(bool isLobby, int type)
	{
		if (this.IsActive() || !this.init)
		{
			return;
		}
		// OnClose hides every sub-panel and sets scene control to true, which the next lines undo,
		// so only the chosen sub-panel stays visible.
		this.OnClose();
		this.SetActive(true);
		this.scene.SetController(false);
		this.scene.singleGameLoadData.OnShow(isLobby);
		// A type outside 0 to 3 shows the panel with no sub-panel and leaves the background height
		// unchanged.
		if (type == Panel_SingleGamePanel.PanelType.START_BUT_HAS_LOAD)
		{
			this._startButHasLoad.OnShow(isLobby, this, type);
			this._background.height = HEIGHT_264;
		}
		else if (type == Panel_SingleGamePanel.PanelType.COST_NEED_LOAD)
		{
			this._costNeedLoad.OnShow(isLobby, this, type);
			this._background.height = HEIGHT_264;
		}
		else if (type == Panel_SingleGamePanel.PanelType.NORMAL_QUIT_LOAD)
		{
			this._normalQuitLoad.OnShow(isLobby, this, type);
			// The quit sub-panel uses the shorter 184 background; the other three use 264.
			this._background.height = HEIGHT_184;
		}
		else if (type == Panel_SingleGamePanel.PanelType.MENU)
		{
			this._menu.OnShow(isLobby, this, type);
			this._background.height = HEIGHT_264;
		}
	}

	public void Refresh(bool isLobby)
	{
		// The first active sub-panel is checked in a fixed order; if none is active, nothing is
		// refreshed.
		if (this._startButHasLoad.IsActive())
		{
			this._startButHasLoad.Refresh(isLobby, this, Panel_SingleGamePanel.PanelType.START_BUT_HAS_LOAD);
		}
		else if (this._costNeedLoad.IsActive())
		{
			this._costNeedLoad.Refresh(isLobby, this, Panel_SingleGamePanel.PanelType.COST_NEED_LOAD);
		}
		else if (this._normalQuitLoad.IsActive())
		{
			this._normalQuitLoad.Refresh(isLobby, this, Panel_SingleGamePanel.PanelType.NORMAL_QUIT_LOAD);
		}
		else if (this._menu.IsActive())
		{
			this._menu.Refresh(isLobby, this, Panel_SingleGamePanel.PanelType.MENU);
		}
	}

	public void OnClose()
	{
		this._startButHasLoad.SetActive(false);
		this._costNeedLoad.SetActive(false);
		this._normalQuitLoad.SetActive(false);
		this._menu.SetActive(false);
		// This undoes the SetController(false) from OnShow.
		this.scene.SetController(true);
		this.scene.singleGameLoadData.SetActive(false);
		this.SetActive(false);
	}
}
