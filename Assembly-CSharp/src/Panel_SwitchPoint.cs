/*
 * Shows each team's switch score and the switches left in the round as label text. KillSwitch
 * parses the labels, adds one to the team's score and lowers the counter, never below 0. RoundEnd
 * puts the counter back to 3 but keeps the scores.
 */
using UnityEngine;

public class Panel_SwitchPoint : MonoBehaviour
{
    [SerializeField] UILabel[] _totalPoint;
    [SerializeField] UILabel _curLeftSwitch;

    public void Start()
    {
        this.Reset();
    }

    public void Reset()
    {
        this._totalPoint[0].text = "0";
        this._totalPoint[1].text = "0";
        this._curLeftSwitch.text = "3";
    }

    public void KillSwitch(int team)
    {
        // Team values other than 0 or 1 are ignored.
        if (team == 0 || team == 1)
        {
            int leftSwitch = int.Parse(_totalPoint[team].text);
            this._totalPoint[team].text = (leftSwitch + 1).ToString();

            int totalSwitch = int.Parse(_curLeftSwitch.text);
            if (totalSwitch > 0)
            {
                this._curLeftSwitch.text = (totalSwitch - 1).ToString();
            }
        }
    }

    public void RoundEnd()
    {
        this._curLeftSwitch.text = "3";
    }
}
