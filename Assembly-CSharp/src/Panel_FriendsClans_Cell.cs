/*
 * A list cell that shows a player's level and nickname and needs two clicks: the first click
 * highlights it, and a click while it is highlighted passes the cell and its player to the parent
 * panel.
 */
using UnityEngine;
using lesiam;

public class Panel_FriendsClans_Cell : MonoBehaviour {
	[SerializeField]
	private UILabel label;
	
	private bool _isSelected;
	
	private Panel_FriendsClans _parent;
	
	private TPlayer _tPlayer;
	
	public void Initialize(Panel_FriendsClans parent, TPlayer tPlayer, bool isSelected) {
		_parent = parent;
		
		label.text = Utility.UserLevelAndNick(tPlayer.@public);
		
		if (isSelected) OnSelected();
		else OnUnselected();
		
		_tPlayer = tPlayer; 
	}
	
	private void OnSelected() {
		_isSelected = true;
		
		// Components of 1, about 1 and about 0 give a yellow highlight.
		label.color = new Color(255f/255f,254f/255f,1f/255f);
	}
	
	public void OnUnselected() {
		_isSelected = false;
		
		label.color = Color.white;
	}
	
	public void OnClickCell() {
		if (_isSelected) {
			_parent.OnUserSelected(this, _tPlayer);
		}
		else {
			OnSelected();
		}
	}
}
