/*
 * A grid cell that either holds an emblem or is left blank. Init decides which from the emblem ID,
 * toggles the visuals to match, and hooks dragging to the shared scroll view. Clicking an emblem
 * cell asks the challenge panel to select that emblem and refresh its information.
 */
using UnityEngine;

public class ChallengeCell : MonoBehaviour
{
	public UISprite background;

	public UISprite emblemSprite;

	public UILabel challengeNumber;

	public GameObject choiceBox;

	public UIProgressBar acheiveRatio;

	private bool _isNullCell;

	public UIButton clickButton;

	public ResourceEmblem emblem;

	public int challengeIndex;

	public ChallengePanel challengePanel;

	public bool isNotYetReady;

	public void Init(ChallengePanel challengePanel, int emblemID, UIDraggablePanel2 scrollView)
	{
		// An emblem ID of -1 marks a blank cell, which skips the emblem lookup and ignores clicks.
		this._isNullCell = (emblemID == -1);
		this.CellActiveSet();
		this.challengePanel = challengePanel;
		base.GetComponent<UIDragScrollView>().scrollView = scrollView;
		if (!this._isNullCell)
		{
			this.emblem = ResourceManager.Get().GetEmblemByID(emblemID);
		}
	}

	private void CellActiveSet()
	{
		bool isEmblemCell = !this._isNullCell;
		Utility.SetActive(this.background, isEmblemCell);
		Utility.SetActive(this.emblemSprite, isEmblemCell);
		Utility.SetActive(this.challengeNumber, isEmblemCell);
		this.choiceBox.SetActive(false);
		Utility.SetActive(this.acheiveRatio, false);
		this.clickButton.enabled = isEmblemCell;
	}

	public void OnClick()
	{
		if (this._isNullCell)
		{
			return;
		}
		this.challengePanel.SelectEmblemUpdate(this.emblem.id);
		this.challengePanel.SetInformation();
	}
}
