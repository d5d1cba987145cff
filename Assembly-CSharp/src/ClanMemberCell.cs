/*
 * Row for one clan member. init stores the scene, player and clan and hooks drag input to the
 * list's scroll view, so it must run before the button handlers. Ban asks for confirmation before
 * calling the scene, and Info opens the friend panel for this row's player.
 */
using UnityEngine;

public class ClanMemberCell : MonoBehaviour
{
	private Scene_Clan scene;
	private lesiam.TPlayer tplayer;
	private lesiam.TClan tclan;
	
	public Panel_FriendInfo	friendInfo;
	
	// UI
	public UILabel			rank;
	public UILabel			level;
	public UILabel			name;
	public UISprite			medal;
	public UILabel			recent;
	public UILabel			mineral;
	public UILabel			ladder;
	public UILabel			clanLadderScoreLabel;

	public GameObject		scoreBox;

	private bool isAdmin;

	public void init( Scene_Clan scene, UIScrollView scrollView, lesiam.TPlayer tplayer, bool isAdmin, lesiam.TClan tclan) {
		this.scene = scene;
		this.tplayer = tplayer;

		this.tclan = tclan;
		this.isAdmin = isAdmin;

		GetComponent<UIDragScrollView>().scrollView = scrollView;
	}

	public void onBan() {
		MyPlayer myPlayer = GameManager.Get().myPlayer;
		// Sub-owners get their own confirmation text and are removed by name through
		// PostBanSemiAdmin; other members go through the scene's general ban handler.
		if (Utility.IsSubOwner(tplayer.id, myPlayer.mTClan)) 
		{	
			GameManager.Get().showAlert( string.Format(LocalizerUtility.Localized("CC_24"), tplayer.@public.name ), Panel_Alert.ButtonType.YES_NO, delegate(Panel_Alert alert, int result) 
			{
				// Only a result of 1 triggers the ban; other results do nothing.
				if ( result == 1 )
				{
					scene.PostBanSemiAdmin(tplayer.@public.name);
				}
			});
		}
		else
		{
			GameManager.Get().showAlert( string.Format(LocalizerUtility.Localized("CC_6"), tplayer.@public.name ), Panel_Alert.ButtonType.YES_NO, delegate(Panel_Alert alert, int result) 
			{
				if ( result == 1 )
				{
					scene.OnClickBanPlayerFromInfo();
				}
			});
		}
	}
	
	public void OnInfo() {
		friendInfo.ShowInfo(tplayer);
	}


}
