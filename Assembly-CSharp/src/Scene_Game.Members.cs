using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using lesiam;

public partial class Scene_Game : Scene_Base
{
	// Numbers of the FireCustomEvent types the room handles itself.
	public enum FireCustomEventType
	{
		ROUND_LEVEL_CHANGED = 59,
		CIRCLE_MASK_FLICKER = 61,
	}

	// The boss stages' staging objects.
	[SerializeField]
	private GameObject defense2;
	[SerializeField]
	private Transform bossEffect;
	[SerializeField]
	private Camera worldUiCamera;
	[SerializeField]
	private Transform EffectByBomb;

	private MovableUnit _archWizard;
	private bool _dialogReceived;
	private const string npcName = "surprise";

	private SpawnPool spawnPoolEffect
	{
		get { return PoolManager.Pools["[POOL] EffectByBomb"]; }
	}

	// The room's players in the label rows; all also rewrites names and medals.
	public void refreshPlayerList(bool all)
	{
		List<TPlayer> players = room.troom.players;
		long myID = GameManager.Get().myPlayer.id;
		bool canKick = room.isStarted || room.troom.masterPlayerID == myID;
		for (int i = 0; i < roomPlayerLabels.Length; i++)
		{
			RoomPlayerLabel row = roomPlayerLabels[i];
			Utility.SetActive(row, i < players.Count);
			if (i >= players.Count)
				continue;
			TPlayer player = players[i];
			if (all)
			{
				row.label.text = Utility.NickColor(player.@public.name, player.@public.nameColor);
				row.medal.spriteName = Mathf.Clamp(player.@public.level, 1, 100).ToString();
			}
			Utility.SetActive(row.kickButton, canKick && player.id != myID);
			Utility.SetActive(row.observeIcon, _observerMode && i == _observeTargetIndex);
		}
	}

	// After an effect the rows are drawn again once the scene has settled.
	private IEnumerator ResetPlayersLabel(bool all)
	{
		yield return null;
		refreshPlayerList(all);
	}

	// The upgrade asks for the next level of the weapon the player holds.
	private WeaponUpgrade MakeUpgradeInfo()
	{
		return new WeaponUpgrade();
	}

	// A stage's intro or outro animation, ended after its time.
	private IEnumerator StartResourceAnimation(bool intro, ResourceAnimation animation, float time)
	{
		PlayAnimation(animation.id);
		yield return new WaitForSeconds(time);
		if (intro)
			OnDefense2IntroEnd(false);
		else
			OnDefense2OutroEnd(false);
	}

	// A named fade, played forward or back over duration milliseconds; progress runs from 0 to 1.
	private ResourceAnimation playAnimation(string name, int duration, bool forward)
	{
		ResourceAnimation animation = new ResourceAnimation(-1);
		animation.prefabName = name;
		animation.progress = forward ? 0f : 1f;
		StartCoroutine(RunAnimation(animation, duration / 1000f, forward));
		return animation;
	}

	private IEnumerator RunAnimation(ResourceAnimation animation, float seconds, bool forward)
	{
		for (float t = 0f; t < seconds; t += Time.deltaTime)
		{
			animation.progress = forward ? t / seconds : 1f - t / seconds;
			yield return null;
		}
		animation.progress = forward ? 1f : 0f;
	}

	private void playFromMasterWithStaus(string id, bool play, bool loop)
	{
		if (play)
			AudioController.Play(id);
	}

	// The ending shows the rainbow or the story background.
	private void setLobbySceneMode(LobbyState mode)
	{
		Utility.SetActive(defense2_ending.gameObject.Search(LobbyState._Rainbow.ToString()), mode == LobbyState._Rainbow);
		Utility.SetActive(defense2_ending.gameObject.Search(LobbyState._Story.ToString()), mode == LobbyState._Story);
	}

	// A unit that dies in a story stage leaves a balloon item where it fell.
	public void SpawnBalloonItem(MovableUnit unit)
	{
		Transform item = PoolManager.Pools["item"].Spawn("BalloonItem");
		item.position = unit.transform.position;
	}
}
