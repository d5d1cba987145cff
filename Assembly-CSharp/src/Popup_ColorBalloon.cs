/*
 * Shows a nickname-colour result: a colour code starting with RARE_ selects a ready-made sprite
 * from _rares, and any other code tints the base sprite with that hex colour. In both cases the
 * given name is redrawn in the colour identified by colorID.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_ColorBalloon : PopupBase {
    private const string RARE_PREFIX = "RARE_";
    private const string DOWN = "down";

    [SerializeField]
    private Text _name;
    [SerializeField]
    private Image _color;
    [SerializeField]
    private Sprite _base;
    [SerializeField]
    private Sprite[] _rares;

    private readonly static Vector3 TWO = new Vector3(2.0f, 2.0f);
    private readonly static Vector2 POSITION = new Vector2(0.0f, 40.0f);

	public void Initialize(lesiam.TNickColor result, string name) {
        Refresh(result, name);
	}

    private void Refresh(lesiam.TNickColor result, string name) {
        SetColor(result, name);
    }

    private void SetColor(lesiam.TNickColor result, string name) {
        if(result.colorCode.StartsWith("RARE_")) {
            var index = 0;
            // The number after the prefix is 1-based, so "RARE_3" parses to 3 and the
            // pre-decrement picks _rares[2].
            int.TryParse(result.colorCode.Replace("RARE_", string.Empty), out index);
            _color.sprite = _rares[--index] ;
            // White leaves the rare sprite's own colours untinted; the else branch reuses the same
            // Image, so the tint must be reset here.
            _color.color = Color.white;
        }
        else {
            _color.sprite = _base;
            _color.color = Utility.HexToColor(result.colorCode);
        }

        _name.text = Utility.ToUguiFormat(Utility.NickColor(name, result.colorID));
    }
}
