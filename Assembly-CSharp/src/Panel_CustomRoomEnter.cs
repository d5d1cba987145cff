/*
 * A confirmation popup shown before joining a custom lobby room. SetRoomInfo is expected before
 * Show. If no info was ever set, Refresh skips confirmation and joins at once through OnClickOK.
 * OK asks the scene to join the stored room with the stored invite flag. Cancel only deactivates
 * the panel, and the report button opens the scene's room report panel.
 */
using UnityEngine;

public class Panel_CustomRoomEnter : PopupPanel 
{
	public class CustomRoomInfo
	{
		public string roomName;
		public string masterName;
		public int nowPlayers;
		public int maxPlayers;
		public int like;
	}

	#region InspectorData

	[SerializeField]
	UILabel roomInfo;
	[SerializeField]
	UILabel roomName;
	[SerializeField]
	UILabel likeLabel;
	[SerializeField]
	UISprite likeIcon;

	#endregion

	private static string CUSTOM_ROOM_INFO = "Panel_CustomRoomEnter.CustomRoomInfo";

	CustomRoomInfo _customRoomInfo;
	Scene_Lobby _scene;
	long _roomID;
	bool _byinvite;

	public void Show(Scene_Lobby scene, long roomID, bool byinvite)
	{
		_scene = scene;
		_roomID = roomID;
		_byinvite = byinvite;
		gameObject.SetActive(true);
		Refresh();
	}

	private void Refresh()
	{
		if(_customRoomInfo == null)
		{
			OnClickOK();
			return;
		}

		// Format arguments: {0} is the master name, {1} the current player count and {2} the
		// maximum.
		roomInfo.text = string.Format(LocalizerUtility.Localized(CUSTOM_ROOM_INFO),
		                                         _customRoomInfo.masterName, _customRoomInfo.nowPlayers, _customRoomInfo.maxPlayers);
		roomName.text = _customRoomInfo.roomName;
		likeLabel.text = _customRoomInfo.like.ToString();
		// Shifts the like icon left 13 units per digit, so a like count of 250 (three characters)
		// puts it at x = -39.
		likeIcon.transform.localPosition = new Vector3( -13*likeLabel.text.Length , likeIcon.transform.localPosition.y, likeIcon.transform.localPosition.z);
	}

	public void SetRoomInfo(string name, string masterName, int nowPlayers, int maxPlayers, int like)
	{
		// The info object is reused and never cleared here, so a later Show without SetRoomInfo
		// displays the previous room's details.
		if(_customRoomInfo == null) _customRoomInfo = new CustomRoomInfo();
		_customRoomInfo.roomName = name;
		_customRoomInfo.masterName = masterName;
		_customRoomInfo.nowPlayers = nowPlayers;
		_customRoomInfo.maxPlayers = maxPlayers;
		_customRoomInfo.like = like;
	}
	public void OnClickReportBtn()
	{
		if(_scene != null)
		{
			_scene.reportPanel.Show(Panel_Report.ReportType.ROOM_REPORT);
		}
	}
	public void OnClickOK()
	{
		if(_scene != null)
		{
			_scene.sendJoinRoom(_roomID, null, _byinvite);
		}
		// The panel closes even when no scene was set and no join was sent.
		gameObject.SetActive(false);
	}
	public void OnClickCancel()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns true when the back press closed this panel, and false to let it pass on when the
	/// panel was already closed.
	/// </summary>
	public override bool OnBack()
	{
		if (isOpen) {
			OnClickCancel();
			return true;
		}
		return false;
	}

}
