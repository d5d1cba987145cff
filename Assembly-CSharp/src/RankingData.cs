/*
 * Serializable ranking row types: each shares rank, name and value from RankingBase and adds the
 * fields of one leaderboard kind (level, personal or clan ladder, story mode, event). EventRanking
 * alone has code, filling itself from the current player when constructed.
 */
using UnityEngine;
using System;
using lesiam;

[Serializable]
public class RankingBase {
	public int rank;
	public string name;
	public int value;
}

[Serializable]
public class LevelRanking:RankingBase{
    public int level;
	public int exp;
}

[Serializable]
public class PersonalLadderRanking:RankingBase{
	public int level;
	public int exp;

	public int player_id;

	public int ladderLevel;
}

[Serializable]
public class ClanLadderRanking:RankingBase{
	public int mark0ID;
	public string mark0Color;
	public int mark1ID;
	public string mark1Color;
	public int score;
	public int ladderLevel;

	public int clan_id;
}

[Serializable]
public class StoryModeRanking:RankingBase{
	public string type;
	public string members;
	public int round;
	public int score;
	/// <summary>
	/// Four fixed slots hold the player ids for a story-mode entry.
	/// </summary>
	public int player1_id;
	public int player2_id;
	public int player3_id;
	public int player4_id;
}

[Serializable]
public class SingleStoryModeRanking:RankingBase{
	public int player_id;
	public float time;
	public int mode_type;
}

[Serializable]
public class EventRanking:RankingBase{
	public int player_id;
	public int level;

	/// <summary>
	/// Reads GameManager.Get().myPlayer, so a player must already be set; the entry starts at rank
	/// -1 and value 0.
	/// </summary>
	public EventRanking(){
		MyPlayer my_player = GameManager.Get().myPlayer;
		player_id = (int)my_player.id;
		level = my_player.tplayer.@public.level;
		rank = -1;
		value = 0;
		name = my_player.tplayer.@public.name;
	}
}
