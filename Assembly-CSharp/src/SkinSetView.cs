/*
 * Builds a static preview of a character from a list of item IDs, with no game running. Init hides
 * the skin, wing, name tag and chat balloon sprites and destroys any earlier aura, then looks up
 * each ID and fills the matching slot: skin items set the body, and accessory items either spawn
 * an aura prefab or fill one of the three accessory sprites. When rotation is on, Update steps the
 * body and wing through the down, left, up and right idle facings, and SetIdleAction and
 * RotateAfterFrame apply each facing, mirroring the sprite for left. _useUi2dSprite chooses
 * between UGUI sibling order and NGUI depth for layering.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 게임 진행이 필요없이 스킨데이터만 받아서 간단하게 화면에 출력하기 위한 부분
/// </summary>
public class SkinSetView : MonoBehaviour
{
    /// <summary>
    /// One entry to show: the item ID to look up, and whether to draw it at TRANSPARENT_ALPHA
    /// instead of full opacity.
    /// </summary>
    public struct ViewInfo
    {
        public int itemID;
        public bool transParent;

        public ViewInfo(int itemID, bool transParent = false)
        {
            this.itemID = itemID;
            this.transParent = transParent;
        }
    }

    private const string UP = "up";
    private const string DOWN = "down";
    private const string LEFT = "left";
    private const string RIGHT = "right";

    private const string IDLE = "_idle";
    private const float ROTATE_TIME = 1.25f;

    private const float TRANSPARENT_ALPHA = 0.4f;

    /// <summary>
    /// Local offsets: the body sits below the view's origin on a bottom pivot, and the name tag and
    /// chat balloon sit above it.
    /// </summary>
    private static readonly Vector3 HUMAN_POSITION = new Vector3(0, -85, 0);
    private static readonly Vector3 NAME_TAGE_POSITION = new Vector3(0, 55, 0);
    private static readonly Vector3 CHAT_BALLOON_POSITION = new Vector3(0, 100, 0);


    [SerializeField]
    GameSprite _skinSprite;

    [SerializeField]
    GameSprite _wingSprite;

    [SerializeField]
    GameSprite _nameTagSprite;

    [SerializeField]
    GameSprite _chatBalloonSprite;

    [SerializeField]
    Transform _aura;

    bool _rotate;
    bool _useUi2dSprite;
    /// <summary>
    /// Set by SetIdleAction when the last facing it applied was LEFT; Update reads it to choose UP
    /// as the step after left.
    /// </summary>
    bool _spriteFliped;

    float _rotateCoolTime;

    /// <summary>
    /// Can be called again to rebuild the view, because every slot is hidden first and only items
    /// found in showInfo are shown again. IDs missing from ResourceManager, skins with no unit and
    /// other accessory types are skipped. A later entry for the same slot overwrites an earlier
    /// one.
    /// </summary>
    public void Init(List<ViewInfo> showInfo, bool rotate = false, bool ui2dsprite = false)
    {
        _rotate = rotate;

        _useUi2dSprite = ui2dsprite;
        _rotateCoolTime = ROTATE_TIME;

        if( _aura != null )
        {
            Destroy(_aura.gameObject);
        }

        _skinSprite.transform.localRotation = Quaternion.Euler(Vector3.zero);
        _wingSprite.transform.localRotation = Quaternion.Euler(Vector3.zero);
        // Puts the wing just before the body in sibling order, so UGUI draws it behind the body.
        _wingSprite.transform.SetSiblingIndex(_skinSprite.transform.GetSiblingIndex() - 1);

        Utility.SetActive(_skinSprite, false);
        Utility.SetActive(_wingSprite, false);
        Utility.SetActive(_nameTagSprite, false);
        Utility.SetActive(_chatBalloonSprite, false);

        ResourceItem account = null;
        ResourceUnit unit = null;

        for( int i = 0; i < showInfo.Count; i++ )
        {
            ResourceManager manager = ResourceManager.Get();

            ViewInfo info = showInfo[i];
            account = manager.getItemByID(info.itemID);
            if( account == null )
            {
                continue;
            }

            if( ResourceItem.Type.IsSkin(account.type) )
            {
                unit = ResourceManager.Get().getUnitByID(account.unitID);
                if( unit == null )
                {
                    continue;
                }

                _skinSprite.resourceSprite = unit.sprite;

                ShopBehaviour.SetSpriteAction(_skinSprite, false);

                if( _useUi2dSprite == false )
                {
                    RectTransform rectTrans = _skinSprite.GetComponent<RectTransform>();
                    rectTrans.pivot = UGUIConstants.BOTTOM;
                }
                else
                {
                    _skinSprite.ngui2DSprite.pivot = UIWidget.Pivot.Bottom;
                }

                _skinSprite.SetOriginPosition(HUMAN_POSITION);
                _skinSprite.SetFixedScale(true, Vector3.one * 2);

                Utility.SetActive(_skinSprite, true);
                _skinSprite.alpha = (info.transParent) ? TRANSPARENT_ALPHA : 1;

                // A skin with no down_idle animation falls back to a stopped "right" action.
                if( _skinSprite.HasAction(string.Format("{0}{1}", DOWN, IDLE)) == false )
                {
                    _skinSprite.actionName = RIGHT;
                    _skinSprite.Stop();
                }
                else
                {
                    _skinSprite.actionName = string.Format("{0}{1}", DOWN, IDLE);
                    _skinSprite.Play();
                }
            }
            else if( account.type == ResourceItem.Type.ACCESSORY )
            {
                GameSprite sprite = null;
                Vector3 wingPosition = Vector3.zero;

                if( account.accType == ResourceItem.AccType.AURA )
                {
                    GameObject resourceObj = Utility.LoadResource(string.Format("prefab/{0}", account.prefabName), typeof(GameObject), true) as GameObject;
                    if( resourceObj != null )
                    {
                        _aura = Instantiate(resourceObj).transform;
                        _aura.SetParent(this.transform);

                        bool isFront = ResourceItem.IsFrontAura(_aura);
                        // A front aura is moved to the end of the siblings so it draws over the
                        // body; any other aura goes first, behind it.
                        _aura.SetSiblingIndex((isFront == true ) ? int.MaxValue : 0);

                        _aura.localScale = Vector3.one * 1.5f;
                        _aura.localPosition = HUMAN_POSITION + new Vector3(0, 4, 0);

                        // The aura stays inactive while its renderers get UI components in this
                        // frame, and it becomes visible one frame later.
                        _aura.gameObject.SetActive(false);

                        Utility.SetActiveAfterFrame(_aura.gameObject, true);

                        SpriteRenderer[] renderer = _aura.GetComponentsInChildren<SpriteRenderer>(true);
                        for( int j = 0; j < renderer.Length; j++ )
                        {
                            GameObject renderObj = renderer[j].gameObject;

                            // Each SpriteRenderer takes the entry's alpha and gains a UI component
                            // so it draws in the UI: an Image plus CloneSpriteRenderer for UGUI,
                            // or a UI2DSprite one depth below the body for NGUI.
                            renderer[j].color = new Color(1, 1, 1, (info.transParent) ? TRANSPARENT_ALPHA : 1);
                            if( _useUi2dSprite == false )
                            {
                                renderObj.AddComponent<UnityEngine.UI.Image>();
                                renderObj.AddComponent<CloneSpriteRenderer>();
                            }
                            else
                            {
                                UI2DSprite image2d = renderObj.AddComponent<UI2DSprite>();
                                image2d.depth = _skinSprite.ngui2DSprite.depth - 1;
                            }
                        }
                    }
                    // The aura does not use the shared accessory sprite setup below, so that setup
                    // is skipped.
                    continue;
                }

                if( account.accType == ResourceItem.AccType.WING )
                {
                    sprite = _wingSprite;
                    // The wing is raised by the body's current height, so it follows a skin entry
                    // placed earlier in showInfo; for example, a height of 40 places it at (0,
                    // -45, 0).
                    wingPosition = HUMAN_POSITION + new Vector3(0, _skinSprite.height, 0);

                    sprite.SetFixedScale(true, Vector3.one * 2);
                    if( _useUi2dSprite == true )
                    {
                        // The NGUI path replaces the scale of 2 set just above with 1.5 and draws
                        // the wing one depth below the body.
                        sprite.SetFixedScale(true, Vector3.one * 1.5f);
                        _wingSprite.ngui2DSprite.depth = _skinSprite.ngui2DSprite.depth - 1;
                    }
                }
                else if( account.accType == ResourceItem.AccType.NAME_TAG )
                {
                    sprite = _nameTagSprite;
                    wingPosition = NAME_TAGE_POSITION;
                }
                else if( account.accType == ResourceItem.AccType.CHAT_BALLOON )
                {
                    sprite = _chatBalloonSprite;
                    wingPosition = CHAT_BALLOON_POSITION;
                }
                else
                {
                    continue;
                }

                sprite.resourceSprite = account.sprite;
                SetIdleAction(sprite, account.shopAction);
                sprite.Play();

                sprite.alpha = (info.transParent) ? TRANSPARENT_ALPHA : 1;

                RectTransform spriteRect = sprite.GetComponent<RectTransform>();
                // A middle pivot is set for every accessory sprite, whichever UI system is in use.
                spriteRect.pivot = UGUIConstants.MIDDLE;
                sprite.SetOriginPosition(wingPosition);

                Utility.SetActive(sprite, true);
            }
        }
    }

    /// <summary>
    /// The timer counts down until it drops below zero, so each turn comes slightly after
    /// ROTATE_TIME. The next facing follows the body's current action: down goes to left, mirrored
    /// left to up, up to right, and anything else to down. This gives a 1.25-second cycle of down,
    /// left, up, right.
    /// </summary>
    void Update()
    {
        if( _rotate == false )
        {
            return;
        }

        if( _rotateCoolTime >= 0 )
        {
            _rotateCoolTime -= Time.deltaTime;
            return;
        }

        string action = _skinSprite.actionName;

        string prefix;

        if( action.StartsWith(DOWN) == true )
        {
            prefix = LEFT;
        }
        else if( action.StartsWith(LEFT) == true && _spriteFliped == true )
        {
            prefix = UP;
        }
        else if( action.StartsWith(UP) == true )
        {
            prefix = RIGHT;
        }
        else
        {
            // A sprite without right_idle always keeps the action "right", so the cycle keeps
            // choosing DOWN and the sprite never mirrors.
            prefix = DOWN;
        }

        if( _skinSprite.isActiveAndEnabled == true )
        {
            SetIdleAction(_skinSprite, prefix);
        }

        if( _wingSprite.isActiveAndEnabled == true )
        {
            SetIdleAction(_wingSprite, prefix);
        }

        if( _useUi2dSprite == false )
        {
            // When facing up, the wing takes the body's index and the body shifts down one, so the
            // wing draws in front. For example, wing 2 and body 3 become body 2 and wing 3. Other
            // facings put the wing back one index before the body, kept at 0 or above by Max.
            _wingSprite.transform.SetSiblingIndex( Mathf.Max(0, _skinSprite.transform.GetSiblingIndex() - ((prefix == UP) ? 0 : 1)) );
        }
        else
        {
            // In NGUI, one depth above the body puts the wing in front while facing up; one depth
            // below puts it behind.
            _wingSprite.ngui2DSprite.depth = _skinSprite.ngui2DSprite.depth + ((prefix == UP) ? 1 : -1);
        }
        
        _rotateCoolTime = ROTATE_TIME;
    }

    /// <summary>
    /// Only right_idle is checked before the sprite plays "&lt;dir&gt;_idle". Without it, the
    /// sprite shows a stopped "right" action. In both cases the mirror rotation is queued until the
    /// end of the frame.
    /// </summary>
    void SetIdleAction(GameSprite sprite, string nextDir)
    {
        _spriteFliped = (nextDir == LEFT);


        if( sprite.HasAction(string.Format("{0}{1}", RIGHT, IDLE)) == true )
        {
            sprite.actionName = string.Format("{0}{1}", nextDir, IDLE);
            sprite.Play();

            StartCoroutine(RotateAfterFrame(sprite, (_spriteFliped)));
        }
        else
        {
            nextDir = RIGHT;
            sprite.actionName = nextDir;
            sprite.Stop();

            StartCoroutine(RotateAfterFrame(sprite, (_spriteFliped)));
        }
    }

    /// <summary>
    /// The loop runs only once: it waits for the end of the current frame, then sets a Y rotation
    /// of 180 when flipped, or resets the rotation to zero.
    /// </summary>
    IEnumerator RotateAfterFrame(GameSprite sprite, bool flip)
    {
        while( true )
        {
            yield return new WaitForEndOfFrame();

            sprite.transform.localRotation = Quaternion.Euler((flip) ? new Vector3(0, 180, 0) : Vector3.zero);
            break;
        }
    }
}
