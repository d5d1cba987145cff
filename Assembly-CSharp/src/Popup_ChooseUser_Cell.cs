/*
 * Shows one selectable player row in a choose-user popup: it keeps the given player, displays
 * their level and nickname, and sends clicks to the owning popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_ChooseUser_Cell : MonoBehaviour {
    [SerializeField]
    private Image _background;
    [SerializeField]
    private Sprite _normalSprite;
    [SerializeField]
    private Sprite _selectedSprite;
    [SerializeField]
    private Text _user;

    private Popup_ChooseUser _parent;
    private lesiam.TPlayer _tPlayer;

    public lesiam.TPlayer tPlayer {
        get { return _tPlayer; }
    }

	/// <summary>
	/// Must run before any click, since OnClickCell calls through the stored parent.
	/// </summary>
	public void Initialize(lesiam.TPlayer tPlayer, Popup_ChooseUser parent) {
        this._tPlayer = tPlayer;
        this._parent = parent;
        _user.text = Utility.UserLevelAndNick(tPlayer.@public);
    }

    public void OnClickCell() {
        this._parent.OnClickCell(this);
    }

    /// <summary>
    /// The popup drives these to swap between the normal and selected backgrounds.
    /// </summary>
    public void RefreshNormal() {
        _background.sprite = _normalSprite;
    }

    public void RefreshSelected() {
        _background.sprite = _selectedSprite;
    }
}
