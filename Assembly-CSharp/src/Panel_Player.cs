/*
 * Shows the local player's profile in a lobby panel that can be opened and closed. Init places the
 * background, the icon and the fading summary for either state without animation. Reload fills
 * every label and sprite from GameManager's player record. OnClickToggle flips the shared _opened
 * flag, plays the matching animation, saves the state to PlayerPrefs and shows or hides the
 * lobby's best-friend button.
 */
using UnityEngine;
using lesiam;
using System.Collections;

public class Panel_Player : MonoBehaviour
{
	public Transform backgroundTransform;				// 무지개 배경
	public Transform playerSpriteTransform;				// 아이콘 이미지
	public WidgetAlpha playerSimpleInfoAlpha;			// 계급, 닉넴 레벨 정보 알파
	public UISprite levelSprite;						// 계급 이미지
	public UILabel levelLabel;							// 계급 레이블
	public UILabel nameLabel;							// 닉네임 레이블
	public UISprite expGaugeSprite;						// 경험치 게이지
	public UILabel expLabel;							// 경험치 레이블
	public UISprite myCurrentEmblem;					// 나의 대표 문장
	public UISprite myCurrentLadderEmblem;				// 나의 대표 문장
	public UILabel clanLabel;							// 나의 클랜 이름
	public UILabel zombieKillLabel;						// 좀비 킬 레이블
	public UILabel humanKillLabel;						// 인간 킬 레이블
	public UILabel survivalLabel;						// 생존자 레이블
	public UILabel rankingLabel;						// 랭킹 레이블

	public UISprite toggleButtonSprite;					// 토글 버튼 스프라이트
	public Animation anim;

	bool _opened = true;

	/// <summary>
	/// Snaps the layout straight to one state. For example, closed moves the background to x -276
	/// and the icon to -220, and sets the summary alpha to 1, so the summary is visible only while
	/// closed.
	/// </summary>
	public void Init( bool opened = true )
	{
		_opened = opened;
		backgroundTransform.localPosition = new Vector3( opened ? 0.0f : -276.0f, 0.0f );
		playerSpriteTransform.localPosition = new Vector3( opened ? -80.0f : -220.0f, -280.0f );
		playerSimpleInfoAlpha.alpha = opened ? 0.0f : 1.0f;
		toggleButtonSprite.spriteName = opened ? "ui_btn_back" : "ui_profile_infor";
	}

	// 계정 정보를 갱신합니다.
	public void Reload()
	{
		MyPlayer myPlayer = GameManager.Get().myPlayer;
		levelSprite.atlas = DataManager.get().medalAtlas;
		// The level is clamped to 1..100 to pick a medal sprite by name: level 0 gives "1" and 150
		// gives "100", while the label below shows the raw level.
		levelSprite.spriteName = string.Empty + Mathf.Min( 100, Mathf.Max( 1, myPlayer.tplayer.@public.level ) );
		levelSprite.MarkAsChanged();
		levelLabel.text = string.Format( "Lv.{0}", myPlayer.tplayer.@public.level );
		nameLabel.text = Utility.NickColor( myPlayer.tplayer.@public.name, myPlayer.tplayer.@public.nameColor );

		// Experience is measured within the current level band: baseEXP 1000, exp 1250 and maxEXP
		// 1500 give 250 of 500, shown as "(250/500) 50%" with the gauge at 0.5.
		int beforeEXP = myPlayer.tplayer.@private.baseEXP;
		int nowEXp = myPlayer.tplayer.@private.exp - beforeEXP;
		int needEXP = myPlayer.tplayer.@private.maxEXP - beforeEXP;

		// A band of zero or less would divide by zero, so the label shows only the progress value
		// and the gauge is full.
		if ( needEXP <= 0 )
			expLabel.text = string.Format( "({0})", nowEXp );
		else
			expLabel.text = string.Format( "({0}/{1}) {2:0.#}%", nowEXp, needEXP, (float)nowEXp / (float)needEXP * 100.0f );

		expGaugeSprite.fillAmount = needEXP <= 0 ? 1.0f : (float)nowEXp / (float)needEXP;

		TEmblem currentEmblem = myPlayer.tplayer.@private.currentEmblem;
		ResourceEmblem lv = ResourceManager.Get().GetEmblemByID( currentEmblem.dataID );
		myCurrentEmblem.atlas = DataManager.get().newEmblemAtlas;
		myCurrentEmblem.spriteName = lv != null ? lv.imageName : string.Empty;

		int[] emblemIDs = ResourceManager.Get().emblemsByPreorder;
		int idx = myPlayer.tplayer.@public.ladderMarkID;
		myCurrentLadderEmblem.atlas = DataManager.get().newEmblemAtlas;
		// A ladderMarkID of -1 selects the default node sprite; any other value is an index into
		// emblemsByPreorder, whose entry forms the sprite name.
		myCurrentLadderEmblem.spriteName = idx == -1 ? "public_node_active_1" : string.Format( "public_node_active_{0}", emblemIDs[ idx ] );

		clanLabel.text = string.IsNullOrEmpty( myPlayer.tplayer.@public.clanName ) ? string.Format( "{0} {1}", LocalizerUtility.L( "GT_NONE" ), LocalizerUtility.L( "GT_CLAN" ) ) : myPlayer.tplayer.@public.clanName;

		zombieKillLabel.text = myPlayer.tplayer.@private.oniKill.ToString();
		humanKillLabel.text = myPlayer.tplayer.@private.humanKill.ToString();
		survivalLabel.text = myPlayer.tplayer.@private.survival.ToString();
		// A negative rank shows the unranked text instead of a number.
		rankingLabel.text = myPlayer.tplayer.@private.rank < 0 ? LocalizerUtility.Localized( "GT_NONRANK" ) : myPlayer.tplayer.@private.rank + LocalizerUtility.Localized( "GT_Para_Ranking" );
	}

	// 열고 닫을 수 있는 버튼
	public void OnClickToggle()
	{
		_opened = !_opened;
		anim.Play( _opened ? "PlayerInfoOpen" : "PlayerInfoClose" );
		toggleButtonSprite.spriteName = _opened ? "ui_btn_back" : "ui_profile_infor";

		var infoMap = Utility.ToMap( GameManager.Get().loginResult.keyValues );

		var bestFriendFlag = false;
		if ( infoMap.ContainsKey( "IsDisabledBestFriend" ) )
			bestFriendFlag = Utility.BoolValue( infoMap[ "IsDisabledBestFriend" ] );

		// The best-friend button is shown only when closing and the login flag is true, after the
		// coroutine's 0.25 s wait; otherwise it is hidden at once.
		if ( !_opened && bestFriendFlag )
			StartCoroutine( ToggleBestFriendBtn() );
		else
			Scene_Lobby.Get().bestFriendBtn.SetActive( false );

		// Stores the panel state so it can be restored later under the "loginpanel_show" key.
		PlayerPrefs.SetInt( "loginpanel_show", _opened ? 1 : 0 );
		PlayerPrefs.Save();

		Scene_Lobby.Get().RefreshHotTimeBtn();
	}

	public IEnumerator ToggleBestFriendBtn()
	{
		yield return new WaitForSeconds( 0.25f );
		Scene_Lobby.Get().bestFriendBtn.SetActive( true );
	}
}
