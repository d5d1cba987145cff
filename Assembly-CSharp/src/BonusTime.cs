/*
 * Plays a timed pop-in of three text sprites and then hides itself. Start points each sprite at
 * the shared text atlas from DataManager. Play runs a coroutine state machine that first hides all
 * three, then reveals bonus, time and awesomepiece in turn. Each piece scales from zero to 120%
 * and then eases back to 100% as the next one appears, so the three overlap in a cascade.
 */
using UnityEngine;
using System.Collections;

public class BonusTime : MonoBehaviour
{

    [SerializeField]
    private TweenScale _awesomepiece;
    [SerializeField]
    private TweenScale _bonus;
    [SerializeField]
    private TweenScale _time;


    public void Play()
    {
        StartCoroutine(PlayCoroutine());
    }
    public void Start()
    {
        // Each serialized tween must sit on an object that also has a UISprite, because the atlas
        // is set on that sprite.
        UISprite a = _awesomepiece.GetComponent<UISprite>();
        UISprite b = _bonus.GetComponent<UISprite>();
        UISprite c = _time.GetComponent<UISprite>();

        a.atlas = DataManager.get().imageTextAtlas;
        b.atlas = DataManager.get().imageTextAtlas;
        c.atlas = DataManager.get().imageTextAtlas;
    }


    IEnumerator PlayCoroutine()
    {
        // Each case sets up its tweens, waits, then moves to the next state. The 0.16 s waits
        // match the tween duration, so each overshoot ends as the next step begins. A full run
        // lasts 0.8 + 3 × 0.16 + 1.7 = 2.98 s.
        int state = 0;
        while (true)
        {
            switch (state)
            {
                case 0: // hide all
                    Utility.SetActive(_bonus, false);
                    Utility.SetActive(_time, false);
                    Utility.SetActive(_awesomepiece, false);
                    yield return new WaitForSeconds(0.8f);
                    state = 1;
                    break;
                case 1: // start anim
                    Utility.SetActive(_bonus, true);
                    Utility.SetActive(_time, false);
                    Utility.SetActive(_awesomepiece, false);
                    To120(_bonus);
                    yield return new WaitForSeconds(0.16f);
                    state = 2;
                    break;
                case 2: // show time comment
                    Utility.SetActive(_time, true);
                    To120(_time);
                    To100(_bonus);
                    yield return new WaitForSeconds(0.16f);
                    state = 3;
                    break;
                case 3: // show awesomepiece comment
                    Utility.SetActive(_awesomepiece, true);
                    To120(_awesomepiece);
                    To100(_time);
                    yield return new WaitForSeconds(0.16f);
                    state = 4;
                    break;
                case 4: // 120% -> 100%
                    To100(_awesomepiece);
                    yield return new WaitForSeconds(1.7f);
                    state = 5;
                    break;
                case 5: // end anim
                    // Deactivating the object hides the whole banner and ends the sequence.
                    gameObject.SetActive(false);
                    yield break;
                default:
                    yield break;
            }
        }
    }

    void To120( TweenScale ts )
    {
        // The tween is reset before from and to are changed, so a replay always restarts from the
        // first frame.
        ts.ResetToBeginning();
        ts.from = new Vector3(0, 0);
        ts.to = new Vector3(1.2f, 1.2f);
        ts.duration = 0.16f;
        ts.PlayForward();
    }

    void To100( TweenScale ts )
    {
        ts.ResetToBeginning();
        ts.from = new Vector3(1.2f, 1.2f);
        ts.to = new Vector3(1f, 1f);
        ts.duration = 0.16f;
        ts.PlayForward();
    }
}
