/*
 * Builds a post-login notice screen from the login result: a horizontally centered scroll list of
 * notice cells, an optional ad panel for a promoted app, and an attendance panel with check marks.
 * Awake does all setup. The arrow buttons and the drag callback keep _currentIndex, the page
 * indicator and the arrow visibility in step through HandleIndexChanged. Each notice image is
 * loaded per cell and cached on disk by index, and a PlayerPrefs sequence number decides when a
 * cached file is stale. The back button closes panels in a fixed priority: event, ad, notices,
 * then reward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using lesiam;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scene_Notice : Scene_Base
{
    [SerializeField]
    private GameObject _newNoticePanel;
    [SerializeField]
    private Panel_Indicator _indicatorPanel;
    [SerializeField]
    private GameObject _leftArrow;
    [SerializeField]
    private GameObject _rightArrow;
    [SerializeField]
    private GameObject _noticePrefab;
    [SerializeField]
    private UIScrollView _scrollView;
    [SerializeField]
    private UIGrid _grid;
    [SerializeField]
    private UICenterOnChild _centeredScrollView;
    public UIPanel adPanel;
    public UITexture adTexture;
    public UILabel noticeADButtonLabel;
    public UnityEngine.GameObject checkMarkPrefab;
    public UnityEngine.GameObject[] marks;
    public UIPanel eventPanel;
    public UITexture eventSprite;
    public UITexture noticeTexture;

    private int _currentIndex;
    private List<NoticeCell> _noticeCells = new List<NoticeCell>();

    public override void Awake()
    {
        // Without scene init, control goes to Scene_Loading and every setup step is skipped,
        // base.Awake included.
        if (!GameManager.Get().isSceneInitLoaded)
        {
            SceneManager.LoadScene("Scene_Loading");
            return;
        }

        base.Awake();

        AndroidManager.ShowBannerAd(false);
        PlayBGM(GameData.Get().themeBGM);

        var loginResult = GameManager.Get().loginResult;

        if (loginResult.noticeEvent != null)
        {
            // A missing key reads as 0, so the ad passes this date check on first run.
            var originDate  = PlayerPrefs.GetFloat(PrefsKey.TARGET_DATE, 0);
            var currentDate = Utility.getTime();

            // The ad appears only after the date stored by OnSkipReward has passed and the
            // promoted package is not installed. It replaces the notice panel until it is closed.
            if (originDate < currentDate && !AndroidManager.isAppInstalled(loginResult.noticeEvent.packageID))
            {
                _newNoticePanel.SetActive(false);
                Utility.SetActive(adPanel, true);
                noticeADButtonLabel.text = loginResult.noticeEvent.buttonLabel;
                StartCoroutine(prepareADTexture(loginResult.noticeEvent));
            }

            checkNoticeEventReward();
        }

        _indicatorPanel.MakeIndicator(loginResult.notices.Count);
        InitScrollView(loginResult.notices);
        Utility.SetActive(eventPanel, true);

        refreshAttendancePanel();
        GameManager.Get().skipNotice = true;
    }

    public void refreshAttendancePanel()
    {
        var loginResult = GameManager.Get().loginResult;
        if (ResourceManager.Get().attendances.ContainsKey(GameManager.Get().CurrentAttendance))
        {
            var attendance = ResourceManager.Get().attendances[GameManager.Get().CurrentAttendance];
            eventSprite.mainTexture = Utility.LoadResource(string.Format(Localizer.LocalizingPath() + "GUI/{0}", attendance.spriteInfo.spriteName), typeof(UnityEngine.Texture2D), true) as UnityEngine.Texture2D;

            if (eventSprite.mainTexture != null)
            {
                eventSprite.width  = (int)attendance.spriteInfo.size.x;
                eventSprite.height = (int)attendance.spriteInfo.size.y;
                eventSprite.transform.localPosition = (Vector3)attendance.spriteInfo.localPos;
            }

            // Marks show the position within the current loop. With loop 7, dayContinued 9 gives 9
            // % 7 = 2 marks, and dayContinued 14 gives a remainder of 0, which maps to 7 marks, a
            // full cycle.
            var count = loginResult.dayContinued % attendance.loop == 0 ? attendance.loop : loginResult.dayContinued % attendance.loop;
            for (var i = 0; i < count; i++)
            {
                // Stops when more marks are due than the attendance has check positions for.
                if (i > attendance.checkPositions.Count - 1)
                {
                    break;
                }

                var go = UnityEngine.Object.Instantiate(checkMarkPrefab);
                // SetParent keeps the world transform, so scale and position are set again in
                // local space afterwards.
                go.transform.SetParent(eventPanel.transform);
                go.transform.localScale = new Vector3(1, 1, 1);
                go.transform.localPosition = (Vector3)attendance.checkPositions[i];
                go.SetActive(true);
            }
        }
        else
        {
            // Fallback when no attendance entry matches the current key: uses the fixed caption
            // and the preplaced marks array.
            eventSprite.mainTexture = Utility.LoadResource(Localizer.LocalizingPath() + "GUI/Caption_Attendance_Check", typeof(UnityEngine.Texture2D), true) as UnityEngine.Texture2D;
            Utility.SetActive(eventPanel, true);

            for (var i = 0; i < loginResult.dayContinued; i++)
            {
                // Days beyond the number of preplaced marks are ignored.
                if (i >= marks.Length)
                    continue;

                marks[i].SetActive(true);
            }
        }
    }

    private void InitScrollView(List<lesiam.TNotice> notices)
    {
        // Keeps the template hidden. Each clone is activated only after its cell is initialized.
        _noticePrefab.SetActive(false);

        for (int index = 0; index < notices.Count; ++index)
        {
            GameObject instance = NGUITools.AddChild(_grid.gameObject, _noticePrefab);
            instance.name = index.ToString();

            NoticeCell cell = instance.GetComponent<NoticeCell>();
            var notice = notices[index];
            // Type 1 is a text notice and type 2 an image notice. Other types get no Init call but
            // are still added and still load an image.
            if (notice.noticeType == 1)
            {
                cell.InitText(index, notice.text, notice.linkUrl);
            }
            else if (notice.noticeType == 2)
            {
                cell.InitImage(index, notice.linkUrl);
            }

            instance.SetActive(true);
            _noticeCells.Add(cell);

            // An image load starts for every cell, whatever its type.
            StartCoroutine(prepareNoticeTexture(notice, index, cell));
        }

        HandleIndexChanged(0);
        
        // After a drag, the cell that ends up centered supplies the index, so dragging and the
        // arrow buttons share _currentIndex.
        _scrollView.onDragFinished = delegate ()
        {
            _centeredScrollView.Recenter();
            if (_centeredScrollView.centeredObject == null)
                return;
            
            var cell = _centeredScrollView.centeredObject.GetComponent<NoticeCell>();
            _currentIndex = cell.index;

            HandleIndexChanged(cell.index);
        };
    }

    public void MoveLeft()
    {
        if (_currentIndex == 0)
            return;

        _currentIndex--;
        MoveTo(_currentIndex);
    }

    public void MoveRight()
    {
        if (_currentIndex == _noticeCells.Count-1)
            return;

        _currentIndex++;
        MoveTo(_currentIndex);
    }

    private void MoveTo(int idx)
    {
        _centeredScrollView.CenterOn(_noticeCells[idx].transform);
        HandleIndexChanged(idx);
    }

    private void HandleIndexChanged(int idx)
    {
        _indicatorPanel.Set(idx);
        _leftArrow.SetActive(idx != 0);
        // With a single notice, both arrows are hidden.
        _rightArrow.SetActive(idx != _noticeCells.Count - 1);
    }

    private IEnumerator prepareADTexture(TNoticeEvent noticeEvent)
    {
        var www = new WWW(noticeEvent.imageURL);
        yield return www;

        adTexture.mainTexture = www.texture;
        www.Dispose();
    }

    private IEnumerator prepareNoticeTexture(TNotice notice, int index, NoticeCell cell)
    {
        // The cache file and the prefs key are tied to the list index, not to the notice. A
        // different notice at the same index reuses the file unless its imageSeq differs.
        var tempPath = string.Format("{0}/noticeImage_{1}.jpg", AssetBundleManager.@get().persistentDataPath, index);
        var prefKey  = string.Format("{0}{1}", PrefsKey.NOTICE_IMAGE_SEQ, index);

        // A missing key yields -1. For example, a stored 3 against a server value of 4 deletes
        // both key and file, so the image is fetched again from imageUrl.
        var savedImageSeq = PlayerPrefs.HasKey(prefKey) ? PlayerPrefs.GetInt(prefKey) : -1;
        if (savedImageSeq != notice.imageSeq)
        {
            if (PlayerPrefs.HasKey(prefKey))
            {
                PlayerPrefs.DeleteKey(prefKey);
            }

            if (File.Exists(tempPath))
            {
                File.Delete(tempPath);
            }

            Utility.Log("noticeImage_" + index + " Expired " + notice.imageSeq);
        }

        var url = notice.imageUrl;
        var isFileExist = File.Exists(tempPath);
        if (isFileExist)
        {
            url = string.Format("file://{0}", tempPath);
        }

        var www = new WWW(url);
        yield return www;

        cell.SetImage(www.texture);
        // The loaded texture may change the cell's size, so the grid is repositioned.
        _grid.repositionNow = true;

        // Only a fresh, error-free, non-empty download is written to disk with its sequence
        // number. Loads from the cache are not rewritten.
        if (!isFileExist && string.IsNullOrEmpty(www.error) && www.bytes != null && www.bytes.Length > 0)
        {
            Utility.SaveImage(tempPath, www.bytes);
            PlayerPrefs.SetInt(prefKey, notice.imageSeq);
            Utility.Log("noticeImage_" + index + " Saved " + notice.imageSeq);
        }

        www.Dispose();
    }

    public void OnContinue()
    {
        // After unloading this scene, runs the tutorial check and turns back on the banner ad that
        // Awake hid.
        SceneManager.UnloadScene("Scene_Notice");
        TutorialCheck();
        AndroidManager.ShowIOSLineAD(true);
        AndroidManager.ShowBannerAd(true);
    }

    public void OnCustom()
    {
        var loginResult = GameManager.Get().loginResult;
        Application.OpenURL(loginResult.customButtonURL);
    }

    public override void handleEvent(GameEvent e)
    {
        base.handleEvent(e);
        var myPlayer = GameManager.Get().myPlayer;
        if (myPlayer != null)
        {
            myPlayer.handleEvent(e);
        }
    }

    public override void OnBack()
    {
        if (!OnBackBase())
        {
            if (Utility.IsActive(eventPanel))
            {
                OnEventConfirm();
            }
            else if (Utility.IsActive(adPanel))
            {
                // When the ad panel is active, back asks whether to quit the game. A result of 1
                // clears game state and closes the client connection.
                GameManager.Get().showCustomAlert("게임을 종료 하시겠습니까?", string.Empty, delegate(Panel_Alert alert, int result)
                {
                    if (result == 1)
                    {
                        GameManager.Get().clear();
                        ClientManager.Close();
                    }
                }, Panel_Alert.ButtonType.NONE, null, null, false);
            }
            else if (Utility.IsActive(_newNoticePanel))
            {
                OnContinue();
            }
            else
            {
                // Reached when no known panel is active. It brings the notice panel back.
                OnCloseReward();
            }
        }
    }

    public void OnGetReward()
    {
        var loginResult = GameManager.Get().loginResult;
        Application.OpenURL(loginResult.noticeEvent.linkURL);
    }

    public void OnSkipReward()
    {
        OnCloseReward();
        // 86400 seconds is 24 hours. Awake keeps the ad hidden until this stored time has passed.
        double nextDate = Utility.getTime() + 86400; //24h
        PlayerPrefs.SetFloat(PrefsKey.TARGET_DATE, (float)nextDate);
        PlayerPrefs.Save();
    }

    public void OnCloseReward()
    {
        Utility.SetActive(adPanel, false);
        _newNoticePanel.SetActive(true);
    }

    public void OnEventConfirm()
    {
        Utility.SetActive(eventPanel, false);
        // Notices are revealed only when the ad panel is not open, so the ad stays in front after
        // the attendance panel closes.
        if (!Utility.IsActive(adPanel))
        {
            _newNoticePanel.SetActive(true);
        }
    }

    public void onClickNoticeImage()
    {
        var loginResult = GameManager.Get().loginResult;
        // Nothing happens when no link is set.
        if (string.IsNullOrEmpty(loginResult.noticeImageLink) == false)
        {
            Application.OpenURL(loginResult.noticeImageLink);
        }
    }

    public override void doTest()
    {
        // Sends an ANNOUNCE packet carrying a JoinEvent named "reload notice".
        Packet packet = new Packet();
        packet.type = Packet.Type.ANNOUNCE;
        JoinEvent joinEvent = new JoinEvent();
        joinEvent.name     = "reload notice";
        joinEvent.deviceID = "tt";

        Utility.AppendValue(packet, (object)joinEvent);
        ClientManager.SendPacket(packet, true);
    }

    private void TutorialCheck()
    {
        //튜토리얼이 필요한 상황인지 체크한다
        if (TutorialManager.Get().HaveToShowTutorial(GameManager.Get().currentScene))
        {
            // Shows the tutorial for the current scene only when TutorialManager reports that one
            // is due.
            TutorialManager.Get().ShowTutorial(GameManager.Get().currentScene);
        }
    }
}
