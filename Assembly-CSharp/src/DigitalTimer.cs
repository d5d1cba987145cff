/*
 * Counts down whole seconds on four digit sprites and fires an optional callback once when the
 * count reaches zero. Update adds frame time until `tick` seconds pass, then decrements the count
 * and redraws. Under an hour the digits read MM:SS. From one hour up they read HH:MM, and whole
 * days appear in a separate localized label. Play resets the count, the partial tick and the
 * callback; Clear is Play with zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class DigitalTimer: MonoBehaviour {
    public delegate void Callback();

    [SerializeField]
    UISprite _L_H, _L_L;
    [SerializeField]
    UISprite _R_H, _R_L;
    [SerializeField]
    UISprite _colon;
    [SerializeField]
    UILabel _day;

    /// <summary>
    /// Indexed by digit value, 0 to 9.
    /// </summary>
    string[] SPRITE_NAMES = new string[] {"leftHandTime0.png",
                                          "leftHandTime1.png",
                                          "leftHandTime2.png",
                                          "leftHandTime3.png",
                                          "leftHandTime4.png",
                                          "leftHandTime5.png",
                                          "leftHandTime6.png",
                                          "leftHandTime7.png",
                                          "leftHandTime8.png",
                                          "leftHandTime9.png"};

    public float tick = 1.0f;
    float _tick = 0.0f;

    int _sec = 0;
    Callback _callback = null;

	void Start () {
        Clear();
	}
	
	void Update () {
	    // A negative count stops all ticking.
	    if (_sec < 0) {
            return;
        }

        _tick += Time.deltaTime;
        if (_tick >= tick) {
            // The leftover frame time is dropped, not carried into the next tick.
            _tick = 0.0f;
            if (_sec > 0) {
                _sec--;
                Refresh();
                // The callback is cleared after it fires, so it runs once. Play(0, cb) never fires
                // it, because the count only decrements from above zero.
                if (_sec == 0) {
                    if( _callback != null ) {
                        _callback();
                        _callback = null;
                    }
                }
            }
        }
	}

    public void Play(int sec, Callback callback=null) {
        _sec = sec;
        _tick = 0.0f;
        _callback = callback;
        Refresh();
    }

    void Refresh() {
        // For 3725 seconds: sec is 5, min is (3720 % 3600) / 60 = 2, and hour is 1, so the timer
        // shows 01:02. For 90061 seconds: hour is 25, which gives one day plus 01:01.
        bool showHours = _sec >= (60 * 60);
        int sec = _sec % 60;
        int min = ((_sec - sec) % (60 * 60)) / 60;

        if (showHours) {
            int hour = (_sec - sec - 60 * min) / (60 * 60);
            int days = hour / 24;
            hour = hour - (days * 24);
            // After whole days are removed the hour is below 24, so two digits are enough.
            _L_H.spriteName = SPRITE_NAMES[hour / 10];
            _L_L.spriteName = SPRITE_NAMES[hour % 10];
            _R_H.spriteName = SPRITE_NAMES[min / 10];
            _R_L.spriteName = SPRITE_NAMES[min % 10];
            Utility.SetActive(_day, days > 0);
            // With zero days the label is hidden.
            if (days > 0) {
                _day.text = string.Format(LocalizerUtility.Localized("DayHourMinSec"), days);
            }
        }
        else {
            // Below an hour, min is under 60 and fits two digits.
            _L_H.spriteName = SPRITE_NAMES[min / 10];
            _L_L.spriteName = SPRITE_NAMES[min % 10];
            _R_H.spriteName = SPRITE_NAMES[sec / 10];
            _R_L.spriteName = SPRITE_NAMES[sec % 10];
            Utility.SetActive(_day, false);
        }
    }

    public void Clear() {
        Play(0, null);
    }
}
