/*
 * Closes the emblem reward popup on OK by hiding it, telling the GameManager, then destroying it.
 */
using UnityEngine;

public class Panel_GetEmblemAnimation : MonoBehaviour {
	
	public int emblemId;
	public UILabel emblemName;
	public UISprite emblemSprite;
	
	public void OnClickOk() {
		gameObject.SetActive(false);
		GameManager.Get().ShowGetEmblemAnimation(false);
		Destroy(gameObject);
	}
}
