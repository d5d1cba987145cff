/*
 * Runs an NPC dialog popup in two modes, chosen by _isClientDialog. In server mode, ShowDialog
 * shows a Dialog and the player's reply goes back as a DIALOG_ANSWER packet. In client mode,
 * ShowClientDialog walks a chain of ResourceDialog entries by id. Each dialog types its text, and
 * when typing completes, any choice cells slide in one after another. The flags isDialogWait,
 * isSelection and _canSkip decide whether DialogTouch or DialogSelect act on a tap. The visibility
 * of commonPanel and chattingPanel is recorded before they are hidden, so that HideDialog can
 * restore them.
 */
using System.Collections.Generic;
using UnityEngine;
using lesiam;
using DG.Tweening;
using System.Collections;

public class NPCDialog : PopupPanel {

    public BoxCollider dialogCollider;
    public Selection_Cell[] npcDialogSelection;
    public UITexture dialogPicture;
    public UIPanel commonPanel;
    public UIPanel chattingPanel;
    public GameObject blackPlane;
    public UIAnchor bottomAnchor;
    public GameObject skipBtn;
    /// <summary>
    /// True while the current dialog offers choices; DialogTouch ignores taps then, and
    /// DialogSelect acts only while it is set.
    /// </summary>
    public bool isSelection;
    /// <summary>
    /// Init writes through the private setters and returns the modified copy, so on a temporary
    /// such as new Dialog() the returned value is the one to keep.
    /// </summary>
    public struct Dialog
    {
        public string name { get; private set; }
        public string image { get; private set; }
        public string contents { get; private set; }
        public List<string> selections { get; private set; }
        public Dialog Init(string name, string image, string contents, List<string> selections = null) { this.name = name; this.image = image; this.contents = contents; this.selections = selections; return this; }
    }
    /// <summary>
    /// Set when a dialog is shown and cleared by SendDialogAnswer; ShowSelectionOutAnim sets it
    /// again, and taps and choices are ignored while it is false.
    /// </summary>
    public bool isDialogWait = false;
    public UILabel npcDialogName;
    public UISprite npcNameBackground;
    public UILabel npcDialogContent;
    /// <summary>
    /// Picture name read by OnPIcturesAssetLoaded once the bundle load reports back; null or "none"
    /// hides the picture.
    /// </summary>
    private string _image = null;
    /// <summary>
    /// Local x of each selection cell as placed in the scene, so ResetSelections can undo the
    /// 600-unit slides.
    /// </summary>
    private float[] selectionPosX;

    /// <summary>
    /// _isSkipable gates ForceExit (back key and skip button); _canSkip gates advancing a dialog by
    /// tapping.
    /// </summary>
    private bool _isSkipable = false;
    private bool _canSkip;
    List<string> assetNames = new List<string>();

    /// <summary>
    /// Whether each panel was visible before the dialog hid it; HideDialog restores these values.
    /// </summary>
    bool _commonPanelActived = false, _chattingPanelActived = false;
    public void Awake() {
        assetNames.Clear();
        assetNames.Add("CharacterManager");
        
        // One entry per selection cell, so index i always refers to cell i.
        if (selectionPosX == null)
            selectionPosX = new float[npcDialogSelection.Length];
        
        for (int i=0; i<selectionPosX.Length; ++i){
            selectionPosX[i] = npcDialogSelection[i].transform.localPosition.x;
        }
        npcDialogContent.spacingY = 5;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        dialogCollider.enabled = true;
        // Hides every cell and puts it back at its cached x each time the popup is enabled.
        ResetSelections();
    }

    public void ShowDialog(Dialog dialog, bool canSkip = true, int targetDataID = 0)
    {
        _isClientDialog = false;

        // Records the panel state only while the popup is hidden; a second call while it is open
        // would otherwise record the panels this method already switched off.
        if (!Utility.IsActive(gameObject))
        {
            _commonPanelActived = commonPanel != null && Utility.IsActive(commonPanel);
            _chattingPanelActived = chattingPanel != null && Utility.IsActive(chattingPanel);
        }
        if (commonPanel != null)
            Utility.SetActive(commonPanel, false);
        if (chattingPanel != null)
            Utility.SetActive(chattingPanel, false);

        gameObject.SetActive(true);
        isDialogWait = true;

        if (dialog.image != null)
        {
            // For this image no load is started, so _image and the picture already shown stay as
            // they were; a null image does the same.
            if (dialog.image.Equals("AxolDialogPictures/npc_a_1") == false)
            {
                _image = dialog.image;
                AssetBundleManager.get().LoadAssets(this, null, OnPIcturesAssetLoaded, assetNames);
            }
        }

        string name;

        if (dialog.name == null)
            name = null;
        else
            name = LocalizerUtility.L(dialog.name).Replace("\\n", "\n");
        if(!Utility.IsNullOrEmpty(name))
        {
            Utility.SetActive(npcDialogName, true);
            npcDialogName.text = name;
            // The name background grows with the label; a 120-wide name gives a 286-wide
            // background.
            npcNameBackground.width = 166 + npcDialogName.width;
        } else
            Utility.SetActive(npcDialogName, false);

        // Choices are built only after the typewriter effect completes or is skipped.
        UITypeText.OnComplete onComplete = () => { StartCoroutine(InitSelections(dialog.selections)); };
        UITypeTextUtility.TypeText(npcDialogContent, LocalizerUtility.Localized(dialog.contents), 0.05f, onComplete);

        _canSkip = canSkip;
    }

    /// <summary>
    /// Reveals one cell every 0.2 s; three choices start at 0, 0.2 and 0.4 s. Cell i is indexed
    /// directly, so the choice count must not exceed npcDialogSelection.Length.
    /// </summary>
    IEnumerator InitSelections(List<string> selections) {
        isSelection = selections != null;
        if (!isSelection)
            yield break;
        ResetSelections();
        Selection_Cell cell;
        for (int i = 0; i < selections.Count; ++i)
        {
            cell = npcDialogSelection[i];
            cell.label.text = LocalizerUtility.Localized(selections[i]);
            cell.clicked = false;
            StartCoroutine(ShowSelectionInAnim(cell));
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// An unknown id returns before anything is shown or activated.
    /// </summary>
    public void ShowClientDialog(int id, bool canSkip = true, Animator animator = null) {

        _isClientDialog = true;
        _dialogAnimator = animator;

        ResourceDialog dialog = ResourceManager.Get().GetDialogById(id);
        if (dialog == null)
            return;

        if (!(GameManager.Get().currentScene is Scene_Game))
            blackPlane.SetActive (true);

        Utility.SetActive(this, true);
        // A non-skippable chain forces both flags to false, so HideDialog will leave both panels
        // hidden.
        if (!canSkip)
        {
            _commonPanelActived = false;
            _chattingPanelActived = false;
        }
        else
        {
            _commonPanelActived = commonPanel != null && Utility.IsActive(commonPanel);
            _chattingPanelActived = chattingPanel != null && Utility.IsActive(chattingPanel);
        }

        StartCoroutine (ShowClientDialogInner (dialog, canSkip));
    }
    /// <summary>
    /// Shows one client dialog and stores it in _curDialog; it does nothing once server mode has
    /// been set.
    /// </summary>
    IEnumerator ShowClientDialogInner(ResourceDialog dialog, bool canSkip = true) {
        if (!_isClientDialog)
            yield break;

        string name;

        if (dialog.name == null)
            name = null;
        else
            name = LocalizerUtility.L(dialog.name);

        if (!Utility.IsNullOrEmpty(name))
        {
            Utility.SetActive(npcDialogName, true);
            npcDialogName.text = name;
            npcNameBackground.width = 166 + npcDialogName.width;
        }
        else
            Utility.SetActive(npcDialogName, false);

        UITypeText.OnComplete onComplete = () => { StartCoroutine(InitSelections(dialog.selections)); };
        UITypeTextUtility.TypeText(npcDialogContent, LocalizerUtility.Localized(dialog.contents), 0.05f, onComplete);
        _image = dialog.image;

        _curDialog = dialog;
        _canSkip = canSkip;

        if (commonPanel != null)
            Utility.SetActive(commonPanel, false);
        if (chattingPanel != null)
            Utility.SetActive(chattingPanel, false);

        // Actions flagged to run at start are handled here with index -1; all others run in
        // ShowNextClientDialog as the dialog is left.
        if (GameManager.Get().currentScene is Scene_Game)
        {
            if (ResourceDialog.ActionAtStart(_curDialog.action))
                Scene_Game.Get().room.HandleDialogAction(_curDialog, -1);
        }

        AssetBundleManager.get().LoadAssets(this, null, OnPIcturesAssetLoaded, assetNames);

        isDialogWait = true;

        // Skippable dialogs wait for a tap. Non-skippable ones advance on their own after
        // pauseTime; with pauseTime of 0 or less, only a choice can move the chain on.
        if (canSkip)
            yield break;

        if (dialog.pauseTime > 0f)
        {
            yield return new WaitForSeconds(dialog.pauseTime);

            // Checked again because ShowDialog may have switched to server mode during the wait.
            if (_isClientDialog)
                ShowNextClientDialog ();
        }
    }
    /// <summary>
    /// Same staggered reveal as the string overload, but the text comes from each Selection's
    /// contents.
    /// </summary>
    IEnumerator InitSelections(List<ResourceDialog.Selection> selections) {
        isSelection = selections != null;
        if (!isSelection)
            yield break;
        ResetSelections();
        Selection_Cell cell;
        for (int i = 0; i < selections.Count; ++i)
        {
            cell = npcDialogSelection[i];
            cell.label.text = LocalizerUtility.Localized(selections[i].contents);
            cell.clicked = false;
            StartCoroutine(ShowSelectionInAnim(cell));
            yield return new WaitForSeconds(0.2f);
        }
    }
    /// <summary>
    /// Leaves _curDialog: runs its deferred action, then shows nextDialog with the chain's
    /// _canSkip, or closes when nextDialog is -1.
    /// </summary>
    void ShowNextClientDialog() {
        if (GameManager.Get().currentScene is Scene_Game)
        {
            if (!ResourceDialog.ActionAtStart(_curDialog.action))
                Scene_Game.Get().room.HandleDialogAction(_curDialog, -1);
        }

        if (_curDialog == null || _curDialog.nextDialog == -1)
        {
            CloseClientDialog();
            return;
        }

        Utility.SetActive(this, true);
        StartCoroutine(ShowClientDialogInner(ResourceManager.Get().GetDialogById(_curDialog.nextDialog), _canSkip));
    }
    /// <summary>
    /// The room receives the chosen index as the action argument, and the chain branches to that
    /// choice's nextDialog; an id that resolves to null ends the dialog.
    /// </summary>
    void HandleClientSelection(int idx) {
        if (GameManager.Get().currentScene is Scene_Game)
            Scene_Game.Get().room.HandleDialogAction(_curDialog, idx);

        ResourceDialog curDialog = ResourceManager.Get().GetDialogById(_curDialog.selections[idx].nextDialog);

        if (curDialog == null)
        {
            CloseClientDialog();
            return;
        }

        Utility.SetActive(this, true);
        StartCoroutine(ShowClientDialogInner(curDialog, _canSkip));
    }
    /// <summary>
    /// pos is read before the cell is shown, so it is the reset x. After 0.3 s the cell slides 600
    /// units left while its label unfolds vertically and its icon scales up, each over 0.3 s.
    /// </summary>
    IEnumerator ShowSelectionInAnim(Selection_Cell cell) {
        UILabel label = cell.label;
        UISprite icon = cell.icon;
        Vector3 pos = cell.transform.localPosition;

        label.color = Color.white;

        label.transform.localScale = new Vector3(1f, 0f, 1f);
        icon.transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(0.3f);
        Utility.SetActive(cell, true);
        cell.transform.DOLocalMove(pos - new Vector3(600f, 0f, 0f), 0.3f);
        label.transform.DOScaleY(1f, 0.3f);
        icon.transform.DOScale(1f, 0.3f);
    }
    /// <summary>
    /// On success, loads AxolDialogPictures/{_image} from Resources, sizes it to its native pixels
    /// and then scales it by 1.25. On failure it clears the texture but does not change the
    /// picture's visibility.
    /// </summary>
    public void OnPIcturesAssetLoaded(bool success) {
        if (success)
        {
            if (_image != null && _image.Equals("none") == false)
            {
                Utility.SetActive(dialogPicture, true);
                Texture2D tex = Utility.LoadResource(string.Format("AxolDialogPictures/{0}", _image), typeof(Texture2D), false) as Texture2D;
                dialogPicture.mainTexture = tex;
                dialogPicture.MakePixelPerfect();
                dialogPicture.transform.localScale = new Vector3(1.25f, 1.25f, 1.0f);
            }
            else
                Utility.SetActive(dialogPicture, false);
        }
        else
        {
            dialogPicture.mainTexture = null;
        }
    }

    /// <summary>
    /// In the game scene it re-enables the animator that was passed in, reports the last dialog id
    /// to the server unless the room is offline, and hides the popup for reuse. In any other scene
    /// it destroys the popup and dispatches TUTORIAL_FINISHED.
    /// </summary>
    private void CloseClientDialog()
    {
        if (GameManager.Get().currentScene is Scene_Game)
        {
            if (_dialogAnimator != null)
            {
                _dialogAnimator.enabled = true;
                _dialogAnimator = null;
            }

            if (!Constants.Mode.IsOfflineMode(Scene_Game.Get().room.mode))
            {
                // Send to the server the last dialog opened
                FireCustomEvent data = new FireCustomEvent();
                data.type = (int)CustomEventType.lastTutorialDialogOpened;
                data.@params.Add(_curDialog.id);
                ClientManager.SendPacket(Packet.Type.FIRE_CUSTOM_EVENT, data);
            }

            HideDialog();
            return;
        }

        Resources.UnloadUnusedAssets();
        GameManager.Get().dispatchEvent(new GameEvent(GameEventType.TUTORIAL_FINISHED));
        Destroy(gameObject);
    }
    /// <summary>
    /// Restores both panels to their recorded state, then unloads unused assets so the picture
    /// texture cleared here can be freed.
    /// </summary>
    public void HideDialog()
    {
        if (commonPanel != null)
            Utility.SetActive(commonPanel, _commonPanelActived);

        if (chattingPanel != null)
            Utility.SetActive(chattingPanel, _chattingPanelActived);

        gameObject.SetActive(false);
        
        ResetSelections();
        dialogPicture.mainTexture = null;
        Resources.UnloadUnusedAssets();
    }
    /// <summary>
    /// While text is still typing, a tap finishes it. Otherwise the tap is ignored when choices are
    /// shown, no dialog is waiting, or skipping is off; if none of these holds, it advances the
    /// client chain or answers the server.
    /// </summary>
    public void DialogTouch()
    {
        if (UITypeTextUtility.IsSkippable(npcDialogContent))
        {
            UITypeTextUtility.SkipTypeText(npcDialogContent);
            return;
        }

        if (isSelection)
            return;

        if (!isDialogWait)
            return;

        if (!_canSkip)
            return;

        if (_isClientDialog)
        {
            ShowNextClientDialog();
            return;
        }

        SendDialogAnswer();
    }
    /// <summary>
    /// Always sends answer 1; selection is -1 for a plain tap or the chosen index.
    /// </summary>
    void SendDialogAnswer(int selection = -1, bool close = true) {
        if (_isClientDialog)
            return;

        isDialogWait = false;

        Packet packet = new Packet();
        DialogAnswer answer = new DialogAnswer();

        answer.answer = 1;
        answer.selection = selection;

        packet.type = Packet.Type.DIALOG_ANSWER;

        Utility.AppendValue(packet, answer);
        ClientManager.SendPacket(packet, true);
    }
    /// <summary>
    /// The collider is disabled so taps are blocked until ShowSelectionOutAnim completes.
    /// </summary>
    public void DialogSelect(int id)
    {
        if (!isSelection)
            return;

        if (!isDialogWait)
            return;

        if (!Utility.IsActive(npcDialogSelection[id]))
            return;

        dialogCollider.enabled = false;

        StartCoroutine(ShowSelectionOutAnim(id));

        if (_isClientDialog)
            HandleClientSelection(id);
        else
            SendDialogAnswer(id, false);
    }
    /// <summary>
    /// The chosen label turns yellow while the other active cells slide 600 units right. After 0.5
    /// s the chosen cell follows, and input is enabled again.
    /// </summary>
    IEnumerator ShowSelectionOutAnim(int index) {
        for (int i = 0; i < npcDialogSelection.Length; ++i)
        {
            if (i == index)
            {
                npcDialogSelection[i].label.color = new Color32(255, 228, 0, 255);
                continue;
            }
            if (Utility.IsActive(npcDialogSelection[i]))
                npcDialogSelection[i].transform.DOLocalMove(npcDialogSelection[i].transform.localPosition + new Vector3(600f, 0f, 0f), 0.3f);
        }
        yield return new WaitForSeconds(0.5f);
        npcDialogSelection[index].transform.DOLocalMove(npcDialogSelection[index].transform.localPosition + new Vector3(600f, 0f, 0f), 0.3f);
        isDialogWait = true;
        dialogCollider.enabled = true;
    }

    /// <summary>
    /// Deactivates every cell and restores its cached x, keeping its current y and z.
    /// </summary>
    private void ResetSelections()
    {
        Selection_Cell cell;
        Vector3 originalPos;
        for (int i = 0; i < npcDialogSelection.Length; ++i)
        {
            cell = npcDialogSelection[i];
            if(Utility.IsActive(cell))
                Utility.SetActive(cell, false);
            originalPos = cell.transform.localPosition;
            cell.transform.localPosition = new Vector3(selectionPosX[i], originalPos.y, originalPos.z);
        }
    }

    /// <summary>
    /// Lifts the bottom anchor 100 pixels.
    /// </summary>
    public void SetAnchorOffsetTopOfAd()
    {
        bottomAnchor.pixelOffset = new Vector2(0f, 100f);
    }

    /// <summary>
    /// Returns false when exiting is not allowed, so the back key is not consumed.
    /// </summary>
    public override bool OnBack()
    {
        return ForceExit();
    }

    public void OnSkipButton()
    {
        ForceExit();
    }

    /// <summary>
    /// Works only when the dialog is skippable and open; it destroys the popup and reports the
    /// tutorial as finished.
    /// </summary>
    private bool ForceExit()
    {
        if (!_isSkipable)
            return false;

        if (!_isOpen)
            return false;
        
        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
        
        GameManager.Get().dispatchEvent(new GameEvent(GameEventType.TUTORIAL_FINISHED));

        return true;

    }

    /// <summary>
    /// _isSkipable decides whether ForceExit runs.
    /// </summary>
    public void SetSkipable(bool enable)
    {
        _isSkipable = enable;
        if (skipBtn != null)
            skipBtn.SetActive(true);
    }

    #region PRIVATE
    private Animator _dialogAnimator;
    private bool _isClientDialog;
    private ResourceDialog _curDialog;
    #endregion
}
