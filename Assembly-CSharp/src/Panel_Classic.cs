/*
 * Fills a post-game results panel from the current room. It sets a headline label with the local
 * player's placing or outcome, a question label, column headings, and one result row per player,
 * and it handles the per-row friend and report buttons. initialize reads GameManager's room and
 * the Scene_Game flags, sorts the room's player list in place, and writes each sorted player into
 * resultCells. It must therefore run after the room holds final results. The two click handlers
 * find the row through the hovered button's parent Cell_Result, read the tplayer that initialize
 * stored there, and send a packet once the player confirms an alert.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using lesiam;

public class Panel_Classic : MonoBehaviour
{
	public UILabel questionLabel;
	public UILabel myRankLabel;
	public UISprite gameResultBackground;
	public UILabel gameResultEXPColumnLabel;
	public UILabel gameResultGoldColumnLabel;
	public UISprite gameResultGoldColumnSprite;
	public UILabel gameResultColumnLabel;
	/// <summary>
	/// Rows are filled in sorted player order. Rows past the player count are hidden, and players
	/// past the row count get no row.
	/// </summary>
	public Cell_Result[] resultCells;

	public void initialize()
	{
		Room room = GameManager.Get().room;
		TPlayer myTPlayer = room.myTPlayer;
		// Headline priority: observer mode comes first, then a zero score in mode 26, then mode
		// 36's survivor text, and otherwise the formatted rank. The team-mode block below
		// overwrites whatever is set here.
		if (Scene_Game.Get().ObserverMode)
		{
			myRankLabel.text = LocalizerUtility.Localized(Module1.pp<string>(3685378645u));
		}
		else if (room.mode == 26 && myTPlayer.game.score == 0)
		{
			myRankLabel.text = Module1.pq<string>(3912417721u);
		}
		else if (room.mode != 36)
		{
			myRankLabel.text = string.Format(Module1.ps<string>(3580846661u), (object)myTPlayer.gameResult.rank, LocalizerUtility.Localized(Module1.pp<string>(1059599467u)));
		}
		else
		{
			string survivorName = null;
			bool manySurvivors = false;
			// Takes the first player whose team is not 9. A second such player stops the loop and
			// switches the label to a localized text instead of a name. If no player qualifies,
			// survivorName stays null and the label receives null.
			for (int f = 0; f < room.troom.players.Count; f++)
			{
				TPlayer candidate = room.troom.players[f];
				if (candidate.game.team == 9)
				{
					continue;
				}
				if (survivorName != null)
				{
					manySurvivors = true;
					break;
				}
				survivorName = candidate.@public.name;
			}
			myRankLabel.text = manySurvivors ? LocalizerUtility.Localized(Module1.po<string>(1629972562u)) : survivorName;
		}
		// Hidden by default. Only the team-mode branch shows it, and that branch hides it again
		// when winnerTeam is neither 0 nor 1.
		Utility.SetActive(gameResultBackground, false);

		if (room.troom.mode == 0)
		{
			questionLabel.text = LocalizerUtility.Localized(Module1.po<string>(2684383096u));
		}
		else if (Constants.Mode.IsTeamMode(room.troom.mode))
		{
			questionLabel.text = LocalizerUtility.Localized(Module1.pp<string>(2776851880u));
			Utility.SetActive(gameResultBackground, true);
			if (room.troom.winnerTeam == 0)
			{
				gameResultBackground.spriteName = Module1.pr<string>(921817013u);
				myRankLabel.text = LocalizerUtility.Localized(Module1.pp<string>(4185713067u));
			}
			else if (room.troom.winnerTeam == 1)
			{
				gameResultBackground.spriteName = Module1.pp<string>(4195482172u);
				myRankLabel.text = LocalizerUtility.Localized(Module1.pq<string>(3232039704u));
			}
			else
			{
				Utility.SetActive(gameResultBackground, false);
				myRankLabel.text = LocalizerUtility.Localized(Module1.po<string>(1629972562u));
			}
			// In ladder-observe mode the headline becomes the clan name of the first player on the
			// winning team. If no player's team matches winnerTeam, the headline set just above
			// stays.
			if (Scene_Game.Get().LadderObserve)
			{
				List<TPlayer> roomPlayers = room.troom.players;
				for (int i = 0; i < roomPlayers.Count; i++)
				{
					TPlayer winner = roomPlayers[i];
					if (winner.game.team == room.troom.winnerTeam)
					{
						myRankLabel.text = string.Format(Module1.pr<string>(1676150971u), winner.@public.clanName, LocalizerUtility.Localized(Module1.ps<string>(3924461671u)));
						break;
					}
				}
			}
			if (room.troom.winnerTeam < 0)
			{
				questionLabel.text = LocalizerUtility.Localized(Module1.pp<string>(2247210143u));
			}
			else if (room.myTPlayer.game.team == room.troom.winnerTeam)
			{
				questionLabel.text = LocalizerUtility.Localized(Module1.po<string>(1215205056u));
			}
			else
			{
				questionLabel.text = LocalizerUtility.Localized(Module1.ps<string>(2675084640u));
			}
		}

		// This is the room's own list, so the sort reorders room.troom.players itself, and that
		// order persists after this call.
		List<TPlayer> players = room.troom.players;
		if (!Constants.Mode.IsTeamMode(room.troom.mode))
		{
			players.Sort((TPlayer a, TPlayer b) => a.gameResult.rank.CompareTo(b.gameResult.rank));
		}
		else
		{
			// Winners come first, then players are ordered by rank. Example: winnerTeam 1, player
			// a on team 1 with rank 3, player b on team 0 with rank 1. Then aWon is 1, bWon is 0,
			// and -(1.CompareTo(0)) is -1, so a precedes b despite its worse rank. List.Sort is
			// not stable, so players with equal keys may come out in any order.
			players.Sort(delegate(TPlayer a, TPlayer b)
			{
				int aWon = (room.troom.winnerTeam == a.game.team) ? 1 : 0;
				int bWon = (room.troom.winnerTeam == b.game.team) ? 1 : 0;
				int result = -aWon.CompareTo(bWon);
				if (result == 0)
				{
					return a.gameResult.rank.CompareTo(b.gameResult.rank);
				}
				return result;
			});
		}

		// Headings are reset to their defaults on every call before the overrides below. Only the
		// first matching branch applies. Some tests read room.mode and others room.troom.mode.
		Utility.SetActive(gameResultColumnLabel, true);
		gameResultColumnLabel.text = LocalizerUtility.L(Module1.pr<string>(200395883u));
		gameResultGoldColumnLabel.text = LocalizerUtility.L(Module1.po<string>(1848522504u));
		gameResultEXPColumnLabel.text = LocalizerUtility.L(Module1.pr<string>(478702493u));
		if (Constants.Mode.IsLadderMode(room.troom.mode) && room.mode != 33)
		{
			gameResultGoldColumnLabel.text = LocalizerUtility.L(Module1.pp<string>(1289837853u));
		}
		else if (room.troom.mode == 8 || room.troom.mode == 9)
		{
			gameResultColumnLabel.text = LocalizerUtility.L(Module1.pr<string>(3086080403u));
		}
		else if (room.troom.mode == 21 || room.mode == 30)
		{
			gameResultColumnLabel.text = LocalizerUtility.L(Module1.po<string>(108061089u));
		}
		else if (room.troom.mode == 23)
		{
			gameResultColumnLabel.text = LocalizerUtility.L(Module1.ps<string>(1528663881u));
		}
		else if (room.troom.mode == 26)
		{
			gameResultGoldColumnLabel.text = LocalizerUtility.L(Module1.po<string>(1960314950u));
			gameResultEXPColumnLabel.text = LocalizerUtility.L(Module1.po<string>(2448857637u));
			Utility.SetActive(gameResultColumnLabel, false);
		}
		else if (room.troom.mode == 38)
		{
			gameResultGoldColumnLabel.text = LocalizerUtility.L(Module1.ps<string>(149670530u));
			gameResultEXPColumnLabel.text = LocalizerUtility.L(Module1.pr<string>(1299307320u));
			Utility.SetActive(gameResultColumnLabel, false);
		}
		else if (room.troom.mode == 37)
		{
			gameResultColumnLabel.text = LocalizerUtility.L(Module1.pq<string>(1939480432u));
		}
		else if (room.mode == 41)
		{
			Utility.SetActive(gameResultColumnLabel, false);
		}

		// Consecutive rows with equal scores share a rank. Example: sorted scores 50, 50, 30 give
		// ranks 1, 1, 3. Starting lastScore at int.MinValue makes the first row take o+1. Only the
		// previous row is compared, so equal scores that are not adjacent get different ranks.
		// Only the mode 38 branches use this value.
		int lastScore = int.MinValue;
		int lastRank = -1;
		for (int o = 0; o < resultCells.Length; o++)
		{
			if (o >= players.Count)
			{
				Utility.SetActive(resultCells[o], false);
				continue;
			}
			TPlayer tPlayer = players[o];
			Cell_Result cell_Result = resultCells[o];
			UILabel nameLabel = cell_Result.name;
			UISprite medalSprite = cell_Result.medal;
			UILabel killsLabel = cell_Result.kills;
			UILabel expLabel = cell_Result.exp;
			UILabel goldLabel = cell_Result.gold;
			UIImageButton addToFriendButton = cell_Result.addToFriendButton;
			UIImageButton reportButton = cell_Result.reportButton;

			int rank = (lastScore != tPlayer.game.score) ? o + 1 : lastRank;
			lastRank = rank;
			lastScore = tPlayer.game.score;
			cell_Result.tplayer = tPlayer;
			Utility.SetActive(cell_Result, true);

			medalSprite.atlas = DataManager.get().medalAtlas;
			if (Constants.Mode.IsLadderMode(room.mode))
			{
				// Ladder rows pick one of two medal sprites: one for team 0, the other for any
				// other team.
				medalSprite.spriteName = (tPlayer.game.team == 0) ? Module1.ps<string>(3414503363u) : Module1.pr<string>(3030718032u);
				nameLabel.text = Utility.escapeNGUISymbols(tPlayer.@public.name);
			}
			else if (room.mode == 26)
			{
				// Zero-score rows get a medal keyed on the total player count. Scoring rows get
				// one keyed on their position o+1.
				if (tPlayer.game.score != 0)
				{
					medalSprite.spriteName = string.Format(Module1.pp<string>(1143301278u), (object)(o + 1));
					nameLabel.text = string.Format(Module1.po<string>(1665214226u), (object)tPlayer.@public.level, Utility.escapeNGUISymbols(tPlayer.@public.name));
				}
				else
				{
					medalSprite.spriteName = string.Format(Module1.po<string>(58877635u), (object)players.Count);
					nameLabel.text = string.Format(Module1.pr<string>(3149778757u), (object)tPlayer.@public.level, Utility.escapeNGUISymbols(tPlayer.@public.name));
				}
			}
			else if (room.mode == 38)
			{
				medalSprite.spriteName = string.Format(Module1.pr<string>(3175002258u), (object)rank);
				nameLabel.text = string.Format(Module1.ps<string>(3378046294u), (object)tPlayer.@public.level, Utility.escapeNGUISymbols(tPlayer.@public.name));
			}
			else
			{
				// The level is clamped to 1..100 to form the sprite name. For example, level 0
				// gives "1" and level 250 gives "100".
				medalSprite.spriteName = Math.Min(100, Math.Max(1, tPlayer.@public.level)).ToString();
				nameLabel.text = string.Format(Module1.pr<string>(3149778757u), (object)tPlayer.@public.level, (object)Utility.escapeNGUISymbols(tPlayer.@public.name));
			}
			// Forces the widget to redraw with the newly set atlas and sprite name.
			medalSprite.MarkAsChanged();
			Utility.SetActive(killsLabel, true);

			if (room.mode == 21 || room.mode == 30)
			{
				// Team 0 shows scores[0], and every other team value shows scores[1].
				int teamScore = (tPlayer.game.team == 0) ? room.troom.scores[0] : room.troom.scores[1];
				killsLabel.text = string.Format(Module1.pr<string>(831184851u), (object)teamScore);
			}
			else if (room.mode == 23)
			{
				killsLabel.text = string.Format(Module1.po<string>(547420322u), (object)tPlayer.game.humanKill, (object)tPlayer.game.deathCount, (object)tPlayer.game.score);
			}
			else if (room.mode == 26 || room.mode == 38)
			{
				Utility.SetActive(killsLabel, false);
			}
			else if (room.mode == 37)
			{
				killsLabel.text = string.Format(Module1.ps<string>(703461486u), (object)tPlayer.game.humanKill, (object)tPlayer.game.survival);
			}
			else if (room.mode != 41)
			{
				killsLabel.text = string.Format(Module1.pr<string>(1243944949u), (object)tPlayer.game.oniKill, (object)tPlayer.game.humanKill, (object)tPlayer.game.survival);
			}
			else
			{
				Utility.SetActive(killsLabel, false);
			}

			if (room.mode == 41)
			{
				// The score is split into a quotient and a remainder by 100, so 1234 is shown as
				// 12 and 34.
				expLabel.text = string.Format(Module1.po<string>(4276519771u), (object)(tPlayer.game.score / 100), (object)(tPlayer.game.score % 100));
			}
			else if (room.mode == 26)
			{
				if (tPlayer.game.score == 0)
				{
					expLabel.text = Module1.pr<string>(3517639769u);
				}
				else
				{
					expLabel.text = tPlayer.game.score.ToString();
				}
			}
			else if (room.mode == 38)
			{
				expLabel.text = tPlayer.game.score.ToString();
			}
			else
			{
				expLabel.text = string.Format(Module1.pr<string>(3155326673u), (object)tPlayer.gameResult.exp);
			}

			if (Constants.Mode.IsLadderMode(room.troom.mode) && room.mode != 33)
			{
				int ladderScore = tPlayer.gameResult.ladderScore;
				// Positive ladder scores get a fixed prefix string. Zero and negative values are
				// printed as they are, with a negative keeping its minus sign.
				goldLabel.text = string.Format(Module1.pq<string>(1375845363u), (object)((ladderScore > 0) ? (Module1.ps<string>(3954233896u) + ladderScore) : (string.Empty + ladderScore)));
			}
			else if (room.mode == 26)
			{
				if (tPlayer.game.score == 0)
				{
					goldLabel.text = Module1.pq<string>(3912417721u);
				}
				else
				{
					// Mode 26 uses the row position o+1. Mode 38 below uses the shared rank
					// computed above.
					goldLabel.text = string.Format(Module1.ps<string>(3580846661u), (object)(o + 1), (object)LocalizerUtility.L(Module1.ps<string>(1459322410u)));
				}
			}
			else if (room.mode == 38)
			{
				goldLabel.text = string.Format(Module1.ps<string>(3580846661u), (object)rank, (object)LocalizerUtility.L(Module1.pr<string>(1317689593u)));
			}
			else
			{
				goldLabel.text = string.Format(Module1.pr<string>(3155326673u), (object)tPlayer.gameResult.gold);
			}

			Color baseColor = Color.white;
			if (Constants.Mode.IsTeamMode(room.troom.mode) && tPlayer.game.team == room.troom.winnerTeam)
			{
				baseColor = Color.yellow;
			}
			// Despite its name, this is true only for the local player's own row, by id. That row
			// gets green text, the red bar in non-team modes, and no friend or report buttons.
			bool myTeam = tPlayer.id == myTPlayer.id;
			nameLabel.color = (myTeam ? Color.green : baseColor);
			killsLabel.color = (myTeam ? Color.green : baseColor);
			expLabel.color = (myTeam ? Color.green : baseColor);
			goldLabel.color = (myTeam ? Color.green : baseColor);
			GameObject redBar = cell_Result.redBar;
			redBar.SetActive(myTeam && !Constants.Mode.IsTeamMode(room.troom.mode));

			// Scans the local player's friends list by id. The add-friend button appears only for
			// other players who are not already friends.
			bool isFriend = false;
			List<TPlayer> friends = GameManager.Get().myPlayer.tfriends;
			for (int j = 0; j < friends.Count; j++)
			{
				if (friends[j].id == tPlayer.id)
				{
					isFriend = true;
					break;
				}
			}
			Utility.SetActive(addToFriendButton, !myTeam && !isFriend);
			Utility.SetActive(reportButton, !myTeam);
		}
	}

	public void OnClickAddFriend()
	{
		// Assumes the hovered object is the clicked button, whose parent carries the Cell_Result
		// that initialize filled. playerID is captured before the alert opens, so the callback
		// sends the id shown when the alert appeared.
		GameObject hoveredObject = UICamera.hoveredObject;
		if (hoveredObject != null)
		{
			UIImageButton val = hoveredObject.GetComponent<UIImageButton>();
			Cell_Result component = val.transform.parent.GetComponent<Cell_Result>();
			long playerID = component.tplayer.id;
			GameManager.Get().showAlert(string.Format(LocalizerUtility.Localized(Module1.ps<string>(1545106082u)), component.tplayer.@public.name), Panel_Alert.ButtonType.YES_NO, delegate(Panel_Alert alert, int result)
			{
				// Only a result of 1 sends the request. The button is then disabled so the request
				// is not sent again from this row.
				if (result != 1)
				{
					return;
				}
				Packet packet = new Packet();
				packet.type = Packet.Type.AddFriend;
				AddFriend addFriend = new AddFriend();
				addFriend.playerID = playerID;
				Utility.AppendValue(packet, addFriend);
				ClientManager.SendPacket(packet, true);
				val.isEnabled = false;
			});
		}
	}

	public void OnClickReportPlayer()
	{
		GameObject hoveredObject = UICamera.hoveredObject;
		if (hoveredObject != null)
		{
			UIImageButton val = hoveredObject.GetComponent<UIImageButton>();
			Cell_Result component = val.transform.parent.GetComponent<Cell_Result>();
			long playerID = component.tplayer.id;
			GameManager.Get().showCustomAlert(Module1.pq<string>(2776585198u), string.Format(LocalizerUtility.Localized(Module1.pq<string>(4030979444u)), component.tplayer.@public.name), delegate(Panel_Alert alert, int result)
			{
				// Any result of 1 or more is sent as the report reason code. Lower results send
				// nothing and leave the button enabled.
				if (result >= 1)
				{
					Packet packet = new Packet();
					packet.type = Packet.Type.ReportPlayer;
					ReportPlayer reportPlayer = new ReportPlayer();
					reportPlayer.playerID = playerID;
					reportPlayer.reason = result;
					Utility.AppendValue(packet, reportPlayer);
					ClientManager.SendPacket(packet, true);
					val.isEnabled = false;
				}
			}, Panel_Alert.ButtonType.NONE, null, null, false);
		}
	}
}
