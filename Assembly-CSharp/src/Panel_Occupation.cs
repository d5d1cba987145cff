/*
 * Shows the occupation gauge. Set hides the panel when neither team's gauge is positive. It labels
 * the state as in battle or as conquest by the team whose gauge is positive, and skins and fills
 * the slider in that team's colour.
 */
using UnityEngine;

public class Panel_Occupation : MonoBehaviour
{
    [SerializeField]
    private UILabel                 _stateLabel;
    [SerializeField]
    private UISlider                _slider;

    // Public Basic
    public void                     Set(bool inBattle, int currentTeam, float redGauge, float blueGauge)
    {
        // Both gauges at 0 hide the panel, yet the label is still written below.
        this.gameObject.SetActive(redGauge > 0 || blueGauge > 0);

        if (inBattle)
        {
            _stateLabel.text = Utility.Get(Multilingual.TYPE.BR_IN_BATTLE);
        }
        else
        {
            // Red is named whenever redGauge > 0, otherwise blue.
            _stateLabel.text = string.Format(Utility.Get(Multilingual.TYPE.BR_CONQUEST_GAUGE), (redGauge > 0 ? Utility.Get(Multilingual.TYPE.BR_RED) : Utility.Get(Multilingual.TYPE.BR_BLUE)), Utility.Get(Multilingual.TYPE.BR_TOSYMBOL));
        }

        UISprite bg = _slider.backgroundWidget.GetComponent<UISprite>();
        UISprite fg = _slider.foregroundWidget.GetComponent<UISprite>();

        // Red takes precedence when both gauges are positive. For example, with red 0.4 and blue
        // 0.7 the slider shows red at 0.4. With both at 0 the sprites and value keep their
        // previous state.
        if (redGauge > 0)
        {
            bg.spriteName = "bg-progress-red";
            fg.spriteName = "fg-progress-red";

            _slider.value = redGauge;
        }
        else if (blueGauge > 0)
        {
            bg.spriteName = "bg-progress-blue";
            fg.spriteName = "fg-progress-blue";

            _slider.value = blueGauge;
        }
    }
}
