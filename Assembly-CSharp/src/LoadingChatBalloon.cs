/*
 * A speech balloon that shows a message and sizes its background image to fit the text's preferred
 * width.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingChatBalloon : MonoBehaviour
{
	public Text chat;
	private Image background;

	public void Awake()
	{
		this.background = base.GetComponent<Image>();
	}

	public void Show(string text)
	{
		base.gameObject.SetActive(true);
		this.chat.text = text;
		if (this.background == null || this.background.gameObject == null)
		{
			this.background = base.GetComponent<Image>();
		}
		// Adds 40 to the text width; the height stays fixed at 34.
		this.background.rectTransform.sizeDelta = new Vector2(this.chat.preferredWidth + 40f, 34f);
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}
}
