/*
 * Each frame, after updates, shows the room's remaining time while a round runs or is in bonus
 * time, and otherwise shows the round count.
 */
using UnityEngine;
using System;


public class RoundTimeBar : MonoBehaviour
{
    [SerializeField] UILabel _label;

    void LateUpdate()
    {
        Room room = Scene_Game.Get().room;
        if (room.state == Room.State.START || room.state == Room.State.BONUS_TIME)
        {
            int time = (int) Math.Max(0, room.timer);
            
            // Turns red at 5 whole seconds or less; in float-time modes the next branch replaces
            // this colour.
            _label.color = (time <= 5) ? Color.red : Color.white;
            
            if (UseFloatTime(room.mode))
            {
                float fTime = Mathf.Max(0, room.timer);
                // Shows minutes, seconds and tenths, for example a timer of 75.5 shows 1'15"5.
                _label.text = string.Format("{0:D1}'{1:D2}\"{2}", (int) (fTime / 60.0f), (int) (fTime % 60.0f), (int)((fTime - (int)fTime) * 10));
                // Mode 39 stays white and mode 22 is orange-red, even when time is nearly out.
                _label.color = (room.mode == 39) ? Color.white : new Color(1.0f, 0.25882354f, 0.0f);
            }
            else
            {
                // The time is truncated first, so 125.9 shows 2'05".
                _label.text = string.Format("{0:D1}'{1:D2}\"", time / 60, time % 60);
            }
        }
        else
        {            
            if (UseStage(room.mode))
            {
                // In mode 22 both values drop by one, so round 3 of 5 shows 2/4.
                _label.text = string.Format("{0}/{1}", room.troom.round - 1, room.troom.maxRound - 1);
            }
            else
            {
                _label.text = string.Format("{0}/{1}", room.troom.round, room.troom.maxRound);
            }
        }
    }

    private bool UseFloatTime(int mode)
    {
        return mode == 22 || mode == 39;
    }

    private bool UseStage(int mode)
    {
        return mode == 22;
    }
}
