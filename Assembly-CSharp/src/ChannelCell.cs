/*
 * A channel list entry that shows the channel name, a load bar and a warning colour based on its
 * user count, and tracks whether it is selected. Clicking reports the server to the panel.
 * Clicking an already selected cell triggers login instead.
 */
using System;
using UnityEngine;

public class ChannelCell : MonoBehaviour
{
	private Panel_ChangeChannel _panel;

   private ServerManager.Server _server;

	public UISprite sprite;

	public UIButton button;

	public UILabel channelLabel;

	public UILabel count;

	[SerializeField]
   private UISlider _slider;

	public bool isSelected;

	public ServerManager.Server server
	{
		get
		{
			return this._server;
		}
	}

	public void Init(Panel_ChangeChannel panel, UIScrollView scrollView, ServerManager.Server server)
	{
      this._server = server;
		this._panel = panel;
		base.GetComponent<UIDragScrollView>().scrollView = scrollView;
		this.Refresh();
	}

	private void Refresh()
	{
		this.channelLabel.text = this._server.name.Replace("채널 ", string.Empty);
		float fill = (float)this.server.userCount / this.server.maxUserCount;
		// The red cut-off sits 1% plus 100 users below capacity. With a maximum of 1000 the
		// threshold is (990-100)/1000 = 0.89, so 900 users (0.9) shows red and a full bar.
		float fullThreshold = (this.server.maxUserCount * 0.99f - 100f) / this.server.maxUserCount;
		if (fill > fullThreshold)
		{
			this.channelLabel.color = new Color(0.9843f, 0.1961f, 0.1961f);
			fill = 1f;
		}
		else if (fill > 0.8f)
		{
			this.channelLabel.color = new Color(1f, 0.5412f, 0f);
		}
		else
		{
			this.channelLabel.color = Color.white;
		}

		this._slider.value = fill;
	}

	public void SetSelected(bool value, bool click = false)
	{
		if (this.isSelected && value)
		{
			if (click)
			{
				this._panel.OnClickLogin();
			}
			return;
		}
		this.sprite.spriteName = (value ? "basic_box_yellow" : "basic_box_brown");
		this.isSelected = value;
	}

	public void OnClickCell()
	{
		this._panel.OnClickChannel(this._server);
	}
}
