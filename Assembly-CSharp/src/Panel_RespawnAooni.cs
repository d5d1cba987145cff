/*
 * Runs a timed tap challenge to respawn a unit. StartTouch arms it, Update counts down and
 * animates the countdown and heart sprites, and the UI callbacks count taps and show a pressed
 * heart while the heart is held. When the taps first reach the target and the unit can still
 * survive, a custom event naming the unit goes to the server. StopTouch hides the panel and
 * reports success. Update calls StopTouch itself when the unit cannot survive, or five seconds
 * after time runs out.
 */
using UnityEngine;
using DG.Tweening;

public class Panel_RespawnAooni : MonoBehaviour
{
    private const string TXT = "count_txt";
    private const string TXT_AID = "count2_txt";

    private const string HEART_TOUCHED = "heart_p";
    private const string HEART_NOT_TOUCHED_01 = "heart_ani_01";
    private const string HEART_NOT_TOUCHED_02 = "heart_ani_02";

    private const string AID = "_aid";
    private const string COUNT_PREFIX = "count_";

    [SerializeField]
    private UISprite _heart;
    [SerializeField]
    private UISprite _timeSprite;
    [SerializeField]
    private UISprite _txt;

    /// <summary>
    /// When set, every sprite name gets the "_aid" suffix, which selects the alternate art set.
    /// </summary>
    private bool _aid;

    private int _id;

    /// <summary>
    /// Seconds left. It keeps falling below zero while playing, which lets Update stop the panel
    /// five seconds after the limit.
    /// </summary>
    private float _fTime; 
    private float _fHeartTime;
    private bool _isPlaying;

    private int _touchCount;
    private int _successTouch = 10;

    private float _timeLimit = 5f;

    private bool _bigHeart;
    private MovableUnit _targetUnit;

    public bool isPlaying { get { return _isPlaying; } }

    void Start()
    {

    }

    void Update()
    {
        if (_isPlaying)
        {
            float dt = Time.deltaTime;
            _fTime -= dt;
            _fHeartTime += dt;

            if (_fTime >= 0f)
            {
                // Rounds up, so the limit stays on screen until a full second passes: with 4.3
                // seconds left it shows "count_5", or "count_5_aid" in aid mode.
                int sec = Mathf.CeilToInt(_fTime);

                _timeSprite.spriteName = "count_" + sec + (_aid ? AID : string.Empty);

                if (_bigHeart)
                {
                    _heart.spriteName = HEART_TOUCHED + (_aid ? AID : string.Empty);
                    _heart.MakePixelPerfect();
                }
                else if (_fHeartTime < 0.25f)
                {
                    _heart.spriteName = HEART_NOT_TOUCHED_02 + (_aid ? AID : string.Empty);
                    _heart.MakePixelPerfect();
                }
                else if (_fHeartTime < 0.5f)
                {
                    _heart.spriteName = HEART_NOT_TOUCHED_01 + (_aid ? AID : string.Empty);
                    _heart.MakePixelPerfect();
                }
                else
                {
                    _heart.spriteName = HEART_NOT_TOUCHED_01 + (_aid? AID : string.Empty);
                    _heart.MakePixelPerfect();

                    // Restarting at zero gives a 0.5 second loop: ani_02 for the first quarter
                    // second, then ani_01 for the next.
                    _fHeartTime = 0;
                }
            }
        }

        if (_targetUnit != null && _targetUnit.CannotSurvive)
            StopTouch();

        if (_fTime < -5f)
            StopTouch();
    }

    public void StartTouch(int id, float timeLimit, int successTouch, bool aid = false)
    {
        _aid = aid;

        _id = id;
        _successTouch = successTouch;
        _timeLimit = timeLimit;
        _targetUnit = Scene_Game.Get().GetUnitByID(id);

        _isPlaying = true;
        _fTime = _timeLimit;
        _touchCount = 0;
        _txt.atlas = DataManager.Get().imageTextAtlas;
        _txt.spriteName = (_aid ? TXT_AID : TXT);

        _heart.spriteName = HEART_NOT_TOUCHED_01 + (_aid ? AID : string.Empty);
        _heart.MakePixelPerfect();

        Utility.SetActive(_heart, true);
        _timeSprite.spriteName = COUNT_PREFIX + _timeLimit;
        Utility.SetActive(_timeSprite, true);
    }

    public bool StopTouch()
    {
        _isPlaying = false;

        Utility.SetActive(_heart, false);
        Utility.SetActive(_timeSprite, false);
        gameObject.SetActive(false);

        // Success needs a unit that can still survive and at least _successTouch taps; taps past
        // the target still count.
        if (_targetUnit.CannotSurvive)
            return false;

        return _touchCount >= _successTouch;
    }

    public void OnTouchUI()
    {
        if (_isPlaying == false)
            return;

        _touchCount++;
        // Exact equality sends the event only once, on the tap that reaches the target; later taps
        // only raise the count.
        if (_touchCount == _successTouch)
        {
            if (_targetUnit.CannotSurvive == false)
                OnRespawnSuccess();
        }
    }

    public void OnPressUI()
    {
        _bigHeart = true;

        AudioController.Play("UI_re_call_clickheart");
    }

    public void OnReleaseUI()
    {
        // Resetting makes the unpressed animation restart from its ani_02 frame on release.
        _fHeartTime = 0f;
        _bigHeart = false;
    }

    void OnRespawnSuccess()
    {
        // Wraps a custom event of type 16, carrying the unit id, in a user-event packet for the
        // server.
        lesiam.Packet packet = new lesiam.Packet();
        packet.type = lesiam.Packet.Type.M_USER_EVENT;
        lesiam.FireCustomEvent e = new lesiam.FireCustomEvent();
        e.type = 16;
        e.@params.Add(_id);

        Utility.AppendValue(packet, e);
        ClientManager.SendPacket(packet, true);
    }
}
