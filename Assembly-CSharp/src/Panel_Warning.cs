/*
 * Shows a warning sprite whose image and pulsing tween depend on a distance set from outside. The
 * distance is compared against three thresholds, which callers can replace. The state is applied
 * every LateUpdate.
 */
using UnityEngine;

public class Panel_Warning : MonoBehaviour
{
	[SerializeField] private UISprite warningSprite;

	[SerializeField] private TweenPosition warningSpriteTween;

    private bool _showWarning;
    private float _distance;
    private bool _outRangeDisabled;

    private float LV1_DISTANCE = 650F;
    private float LV2_DISTANCE = 400F;
    private float LV3_DISTANCE = 200F;

    /// <summary>
    /// With the default distance of -1, the first branch in LateUpdate is taken, because -1 is
    /// below LV3_DISTANCE.
    /// </summary>
    public void SetWarn(bool set, float distance = -1, bool outRangeDisabled = false)
    {
        _showWarning = set;
        _distance = distance;
        _outRangeDisabled = outRangeDisabled;
    }

    public void SetWarnDistance(float lv1, float lv2, float lv3)
    {
        LV1_DISTANCE = lv1;
        LV2_DISTANCE = lv2;
        LV3_DISTANCE = lv3;
    }

    public bool IsWarnActive()
    {
        return warningSprite.isActiveAndEnabled;
    }

    void LateUpdate()
    {
        warningSprite.enabled = _showWarning;
        warningSpriteTween.enabled = _showWarning;

		// The branches below can turn the tween back on even when _showWarning is false. Sprite
		// visibility follows _showWarning, except that beyond LV1 the sprite can also be hidden.
		if(_distance < LV3_DISTANCE) {
			warningSprite.spriteName = "Character_outline";
			warningSpriteTween.enabled = true;
		}
		else if(_distance < LV2_DISTANCE) {
			warningSprite.spriteName = "Character_select";
			warningSpriteTween.enabled = true;
        }
		else if(_distance >= LV1_DISTANCE) {
			warningSprite.spriteName = "Character_normal";
			warningSpriteTween.enabled = false;

			if(_outRangeDisabled) {
				warningSprite.enabled = false;
			}
		}
        else
        {
            warningSprite.spriteName = "Character_warp";
            warningSpriteTween.enabled = true;
        }
    }
}
