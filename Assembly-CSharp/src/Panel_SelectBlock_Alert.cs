/*
 * Builds one cell for each visible item tile, lets the user pick one, and on OK passes the chosen
 * tile's id to the callback. Selecting a tile marks only cells with that id and shows that tile's
 * name and description. onReset closes the panel and, after a yes/no confirmation, asks the server
 * to clear item tiles and clears them on the local terrain as well.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_SelectBlock_Alert : Panel_Alert {
	public UILabel descLabel;
	public UIGrid grid;
	public GameObject cellPrefab;
	
	private List<Cell_SelectBlock> cells = new List<Cell_SelectBlock>();
	private ResourceItemTile selectedItemTile;
	
	public override void initialize(string message, ButtonType buttonType, Callback callback = null, string okLabel = null, string noLabel = null) {
		base.initialize(message, buttonType, callback, null, null);

		Utility.SetActive(okayButton, true); 
		// The scroll view is taken from the grid's parent and handed to each cell.
		UIScrollView scrollView = grid.transform.parent.gameObject.GetComponent<UIScrollView>();
		
		Dictionary<int, ResourceItemTile> itemTile = ResourceManager.Get().itemTiles;
		foreach (KeyValuePair<int, ResourceItemTile> kv in itemTile) {
			if (! kv.Value.visible)
				continue;
			
			GameObject cell = NGUITools.AddChild(grid.gameObject, cellPrefab);
			cell.SetActive(true);
			Cell_SelectBlock script = cell.GetComponent<Cell_SelectBlock>();
			script.initialize(this, scrollView, kv.Value);
			cells.Add(script);
		}
		// Reposition lays out the cells added above in the grid.
		grid.Reposition();
	}
	
	public void select(int itemTileID) {
		for (int i = 0; i < cells.Count; i++) {
			Cell_SelectBlock cell = cells[i]; 

			// Every cell is updated, so a cell selected earlier is unmarked when a different id is
			// chosen.
			cell.selected = (cell.itemTile.id == itemTileID);
			
			if (cell.selected) {
				selectedItemTile = cell.itemTile;
				descLabel.text = string.Format(Module1.pp<string>(1487330020u), cell.itemTile.name, cell.itemTile.desc);
			}
		}
	}
	
	public void onClickCell(Cell_SelectBlock cell, ResourceItemTile itemTile) {
		select(itemTile.id);
	}
	
	public override void onOK() {
		// With nothing selected, OK only hides the panel and does not invoke the callback.
		if (callback != null && selectedItemTile != null)
		{	
			callback.Invoke(this, selectedItemTile.id);
		}

		hide();
	}

	public void onReset() {
		// The panel is hidden before the confirmation, so choosing No does not bring it back.
		hide();
		
		GameManager.Get().showAlert(LocalizerUtility.Localized(Module1.pq<string>(84548994u)), ButtonType.YES_NO, (Panel_Alert alert, int result) => {
			if (result == (int)Result.YES)
			{
				lesiam.Packet packet = new lesiam.Packet();
				packet.type = lesiam.Packet.Type.CLEAR_ITEM_TILES;
				lesiam.ClearItemTiles pck = new lesiam.ClearItemTiles();
				
				// The ClearItemTiles message is attached to the packet before it is sent.
				Utility.AppendValue(packet, pck);
				ClientManager.SendPacket(packet, true);
				
				Scene_Game.Get().terrain.ClearItemTiles();
			}
		});
	}
}
