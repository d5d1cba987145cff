/*
 * Lists the player's mailbox posts in a scrolling panel and reacts to server replies about them.
 * Initialize only sends a request; the reply comes back through OnGetPostResult, which stores the
 * list in _posts, updates the badge and rebuilds the cells. Every other method reads that shared
 * list. While the lobby allows a video ad, an extra cell sits at index 0, each post shifts down by
 * one, and the badge counts the ad too.
 */
using UnityEngine;
using lesiam;
using System.Collections.Generic;

public class Panel_PostBox : PopupPanel
{
	public GameObject cellPrefab;
	public UIDraggablePanel2 draggablePanel;
	public GameObject postBoxBadge;
	public UILabel postBoxBadgeLabel;

	List<TPost> _posts;

	public void Initialize()
	{
		RequestPosts();
	}

	public void RequestPosts()
	{
		ClientManager.SendPacket( Packet.Type.REQUEST_POSTBOX, new RequestPostbox() );
	}

	public void Refresh()
	{
		draggablePanel.RemoveAll();
		draggablePanel.ResetPosition();
		if ( _posts != null && _posts.Count > 0 || Scene_Lobby.Get().isCanWatchVideoAdv )
		{
			// Example: 3 posts with the ad allowed make 4 cells; index 0 is the video cell and
			// index 2 shows _posts[1].
			draggablePanel.Init( _posts.Count + ( Scene_Lobby.Get().isCanWatchVideoAdv ? 1 : 0 ), delegate ( UIListItem item, int index )
			{
				if ( Scene_Lobby.Get().isCanWatchVideoAdv && index == 0 )
				{
					var videoCell = item.Target.GetComponent<PostBoxCell>();
					videoCell.InitializeVideoAdv( this, draggablePanel );
				}
				else
				{
					TPost p = Scene_Lobby.Get().isCanWatchVideoAdv ? _posts[ index - 1 ] : _posts[ index ];
					PostBoxCell cell = item.Target.GetComponent<PostBoxCell>();
					cell.Initialize( p, this, draggablePanel );
				}
			}, false );
		}
	}

	// 하트, 메시지, 아이템 전부 받기
	public void OnGetAll()
	{
		// 선물 독촉을 방지하기 위해 추가
		bool isPresent = false;
		// The claim-all request is sent only if some post has a non-zero type; postID -1 asks the
		// server for all of them.
		if ( _posts != null )
		{
			for ( var i = 0; i < _posts.Count; i++ )
			{
				if ( _posts[ i ].type != 0 )
					isPresent = true;
			}

			if ( isPresent )
				ClientManager.SendPacket( Packet.Type.REQUEST_GET_POST, new RequestGetPost() { postID = -1 } );
		}
	}

	public void OnClose()
	{
		gameObject.SetActive( false );
	}

	// 보관함 리스트 받기
	public void OnGetPostResult( List<TPost> posts, bool refresh = true )
	{
		// RefreshBadge reads _posts, so the list must be set before it runs.
		_posts = posts;

		// 배지 업데이트
		RefreshBadge();

		if ( refresh )
			Refresh();
	}

	public void OnGetAllSuccess( string message )
	{
		// 아이템 받기가 성공하면
		DestroyAll();
		GameManager.Get().showAlert( message, Panel_Alert.ButtonType.OKAY );

		// 배지 업데이트
		RefreshBadge();
	}

	// 선물 받기가 성공했다
	public void OnGetSuccess( long postID, string message, int gachaSkinID, int gachaSkinDayCount )
	{
		TPost p = null;
		int idx = 0;

		// Linear search for the claimed post by postID, after which the match is removed from the
		// list.
		for ( ; idx < _posts.Count; ++idx )
		{
			p = _posts[ idx ];
			if ( p.postID == postID )
				break;
		}

		if ( idx >= 0 && idx < _posts.Count )
			_posts.RemoveAt( idx );

		// For a gacha skin the post's item and count are replaced with the skin ID and its day
		// count before the result is shown.
		if ( gachaSkinID > 0 )
		{
			p.itemID = gachaSkinID;
			p.itemCount = gachaSkinDayCount;
		}

		Refresh();

		// 배지 업데이트
		RefreshBadge();

		// The post type picks the result view. Types 1, 2 and 8 go to the video result, 9 to the
		// chat balloon panel, 10 and 17 to a gacha popup with exchange or lottery text followed by
		// a fresh post request, 11 to the name-tag popup, and 0 to a plain alert.
		if ( p.type == 1 || p.type == 2 || p.type == 8 )
		{
			if ( Scene_Lobby.Get() != null )
				Scene_Lobby.Get().videoAdvResult.Show( p );
		}
		else if ( p.type == 9 )
		{
			Scene_Lobby.Get().chatballoonGachaPanel.ShowItems( new List<int>() { p.itemID }, new List<int>() { p.itemCount } );
		}
		else if ( p.type == 17 || p.type == 10 )
		{
			Popup_Gacha popup = Singleton<PopupManager>.Get().OpenFromPrefab<Popup_Gacha>( PopupManager.Type.Popup_AwesomePack, false, true );
			if ( popup != null )
			{
				List<GainedItems> gis = new List<GainedItems>();
				gis.Add( new GainedItems( new List<int>() { p.itemID }, new List<int>() { p.itemCount }, null ) );

				popup.Initialize( gis, p.type == 10 ? "NOTIFY_EXCHANGE_CONTENT" : "NOTIFY_LOTTERY_CONTENT" );
			}

			RequestPosts();
		}
		else if ( p.type == 11 )
		{
			Popup_NameTag popup = Singleton<PopupManager>.Get().OpenFromPrefab<Popup_NameTag>( PopupManager.Type.Popup_NameTag, false, true );
			if ( popup != null )
				popup.Initialize( new GainedItems( new List<int>() { p.itemID }, new List<int>() { p.itemCount }, null ) );
		}
		else if ( p.type == 0 )
		{
			GameManager.Get().showAlert( message, Panel_Alert.ButtonType.OKAY );
		}
	}

	void DestroyAll()
	{
		// Walking backwards lets RemoveAt drop type-0 posts without shifting entries that have not
		// been checked yet.
		int i = _posts.Count - 1;
		while ( i >= 0 )
		{
			if ( _posts[ i ].type == 0 )
			{
				_posts.RemoveAt( i );
			}

			--i;
		}

		Refresh();
	}

	public void RefreshBadge()
	{
		int count = _posts.Count + ( Scene_Lobby.Get().isCanWatchVideoAdv ? 1 : 0 );
		postBoxBadge.SetActive( count > 0 );
		postBoxBadgeLabel.text = count.ToString();
	}

    /// <summary>
    /// The back key is consumed only while the panel is open, and it closes the panel.
    /// </summary>
    public override bool OnBack()
    {
        if (isOpen)
        {
            OnClose();
            return true;
        }
        return false;
    }
}
