/*
 * Plays a reveal animation for chat balloon items, then shows the items one at a time until the
 * list runs out. ShowItems(list, list) stores the item ids and day counts and starts the
 * ShowOpening coroutine. That coroutine fades a white cover in, plays the balloon tweens, waits
 * two seconds, swaps the opening view for the opened one and shows the first item. Each close or
 * back press calls ShowItems() again to show the next pair, and the panel hides itself once either
 * list is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Panel_ChatBalloonGacha : PopupPanel
{
    [SerializeField] UISprite    _white;
    [SerializeField] UITexture   _chatBalloon;
    [SerializeField] UILabel     _itemInfo;
    [SerializeField] UITexture   _nameTag;

    [SerializeField] GameObject  _opening;
    [SerializeField] GameObject  _opened;

    TweenAlpha                   _whiteTweenAlpha;
    TweenAlpha                   _balloonTweenAlpha;

    #region 데이터
    /// <summary>
    /// These lists are held by reference and consumed from the front, so the caller's lists are
    /// emptied as items are shown.
    /// </summary>
    List<int> _items;
    List<int> _dayCounts;
    ResourceItem _curItem;
    int _curDayCount;
    #endregion

    void Awake()
    {
        // Cached once here; the tweens are reconfigured and replayed on every opening.
        _whiteTweenAlpha   = _white.GetComponent<TweenAlpha>();
        _balloonTweenAlpha = _chatBalloon.GetComponent<TweenAlpha>();
    }
    #region 애니메이션
    /// <summary>
    /// 아이템 리스트를 뿌리고 애니메이션 재생
    /// </summary>
    public void ShowItems(List<int> items, List<int> dayCounts)
    {
        Utility.SetActive(this, true);

        _opening.SetActive(true);

        _opened.SetActive(false);

        _items     = items;
        _dayCounts = dayCounts;

        StartCoroutine(ShowOpening());
    }
    
    IEnumerator ShowOpening()
    {
        TweenScale[] scales;
        
        //애니메이션 재생
        {
            // The cover starts fully transparent and fades to opaque over 0.7 seconds.
            _white.color = new Color(1, 1, 1, 0);
            _whiteTweenAlpha.from = 0;
            _whiteTweenAlpha.to   = 1;
            _whiteTweenAlpha.duration = 0.7f;

            _whiteTweenAlpha.ResetToBeginning();
            _whiteTweenAlpha.PlayForward();

            _chatBalloon.pivot = UIWidget.Pivot.Bottom;

            _chatBalloon.transform.localPosition = new Vector3(0, -278, 1);
            _chatBalloon.transform.localScale = new Vector3(1.5f, 1.5f);

            _balloonTweenAlpha.ResetToBeginning();
            _balloonTweenAlpha.PlayForward();

            // Every TweenScale on the balloon is restarted, not only the first one.
            scales = _chatBalloon.GetComponents<TweenScale>();

            for (int i = 0; i < scales.Length; i++)
            {
                scales[i].ResetToBeginning();
                scales[i].PlayForward();
            }

            _chatBalloon.pivot = UIWidget.Pivot.Center;
        }

        // The reveal stays on screen for two seconds before the cover fades back out over 0.5
        // seconds.
        yield return new WaitForSeconds(2);

        _opening.SetActive(false);
        _opened.SetActive(true);

        _whiteTweenAlpha.from = 1;
        _whiteTweenAlpha.to = 0;
        _whiteTweenAlpha.duration = 0.5f;
        _whiteTweenAlpha.ResetToBeginning();
        _whiteTweenAlpha.PlayForward();

        ShowItems();
    }

    #endregion


    #region 애니메이션

    /// <summary>
    /// 한개씩 데이터를 갱신
    /// </summary>
    void ShowItems()
    {
        // Both lists advance together; if their lengths differ, the panel closes when the shorter
        // one runs out.
        if (_items.Count > 0 && _dayCounts.Count > 0)
        {
            int itemID = _items[0];
            _curItem = ResourceManager.Get().getItemByID(itemID);
            _items.RemoveAt(0);

            _curDayCount = _dayCounts[0];
            _dayCounts.RemoveAt(0);

            // An id with no matching item still uses up its entries but leaves the previous name
            // tag and text on screen.
            if (_curItem != null)
            {
                Utility.SetActive(_nameTag, true);
                _nameTag.mainTexture = _curItem.sprite.texture;
                _nameTag.MakePixelPerfect();
                _nameTag.transform.localScale = Vector3.one * 1.5f;

                // Counts below 3650 show a duration: for example, 30 fills get_balloon with the
                // name, 30 and the localized day word. Counts of 3650 or more show the item_grant
                // message instead.
                if (_curDayCount < 3650)
                    _itemInfo.text = string.Format(LocalizerUtility.Localized("get_balloon"), _curItem.name, _curDayCount, LocalizerUtility.Localized("day"));
                else
                    _itemInfo.text = string.Format(LocalizerUtility.Localized("get_item"), _curItem.name, LocalizerUtility.Localized("item_grant"));
            }
        }
        else
        {
            //표시된 아이템들이 더이상업다면, 창을 닫는다.
            Utility.SetActive(this, false);
        }
    }

    #endregion


    #region 버튼 리스너
    /// <summary>
    /// x버튼을 클릭했을때
    /// </summary>
    public void OnClose()
    {
        // Advances to the next item rather than closing directly; the panel hides only when
        // nothing is left.
        ShowItems();
    }
    #endregion

    public override bool OnBack ()
	{
        // When the panel is not open, the back press is left unhandled; otherwise it behaves like
        // the close button.
        if (isOpen == false)
            return false;

        OnClose();

        return true;
    }
}
