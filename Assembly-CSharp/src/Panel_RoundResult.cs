/*
 * Shows the end-of-round banner from the local player's point of view. A winner of team 0 or 1
 * picks a win or loss sprite, any other winner value shows a draw, and a destroy count of zero or
 * more adds an info row.
 */
using lesiam;
using UnityEngine;

public class Panel_RoundResult : MonoBehaviour
{
	[SerializeField]
	private UISprite resultImage;
	[SerializeField]
	private UILabel roundLabel;
	[SerializeField]
	private UISprite infoImage;
	[SerializeField]
	private UILabel infoLabel;

	private static readonly Color RedTeam = new Color(1.0f, 0.03529412f, 0.03529412f);
	private static readonly Color BlueTeam = new Color(0.28627452f, 0.5294118f, 0.9882353f);
    private static readonly Color Draw = new Color(0.8509804f, 0.8509804f, 0.8509804f);
	
	public void Show(int round, int winner, int destroy = -1)
	{
		gameObject.SetActive(true);
		var player = Scene_Game.Get().room.GetTPlayerByID(Scene_Game.Get().player.unitInfo.playerID);
		if (player == null)
		{
			// If the local player is not in the room, the panel stays active but is not updated.
			return;
		}
		var mine = player.game.team;
		roundLabel.color = mine == 0 ? RedTeam : BlueTeam;
        string spriteName;
        if (winner == 0)
        {
            // For example, when mine is 1 and winner is 0 the sprite is "End_T1L"; the round label
            // keeps the local team's color except on a draw.
            spriteName = mine == 0 ? "End_T1W" : "End_T2L";
        }
        else if (winner == 1)
        {
            spriteName = mine == 1 ? "End_T2W" : "End_T1L";
        }
        else
        {
            spriteName = "Panel_Win01_end_end_lose";
            roundLabel.color = Draw;
        }
		resultImage.spriteName = spriteName;
		resultImage.MakePixelPerfect();
		roundLabel.text = string.Format("round {0}", round);
		Utility.SetActive(infoImage, destroy >= 0);
		if (destroy >= 0)
		{
			infoImage.spriteName = (winner == mine ? "Panel_Win01_end_win02_icon2" : "Panel_Win01_end_win02_lose_icon2");
			infoLabel.text = string.Format("{0} {1}", LocalizerUtility.L("pyramid_destory"), destroy);
		}
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
