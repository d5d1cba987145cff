/*
 * Decides, per game mode and per scene, whether a first-time tutorial is due, and plays it.
 * Progress flags live in PlayerPrefs. Per-mode keys are set when an in-game tutorial or a
 * cut-scene is offered, and a per-scene-type key is set when the lobby tutorial is shown.
 * PlayTutorial routes a mode either to a local tutorial room (modes 20 and 22) or to a cut-scene
 * prefab, each optionally behind a yes/no alert. Scene tutorials spawn an NPC dialog whose ID
 * comes from InitTutorialDialog, so that method has to run first or the IDs stay 0.
 */
using System;
using System.Xml;

using UnityEngine;
using UnityEngine.UI;

using lesiam;

public class TutorialManager
{
    #region tickies

    private const string DID_SHOW_CUTSCENE = "did_show_cutscene";
    private const string DID_PLAY_INAGAME_TUTORIAL = "did_play_ingame_tutorial";
    /// <summary>
    /// The mode number is formatted into this prefix and the flag name is appended, so mode 20
    /// gives the key "Mode_20did_play_ingame_tutorial".
    /// </summary>
    private const string MODE_KEY_PREFIX = "Mode_{0}";
    private const string DID_SHOW_TUTORIAL = "did_show_tutorial";
    private const string STR_ID = "ID";
    #endregion;

    #region members
    /// <summary>
    /// Reset to false at the start of each cut-scene and set to true only when the effects and
    /// music enabled settings matched. The code here only writes it.
    /// </summary>
    public bool forceChangeBGMState = false;

    /// <summary>
    /// These dialog IDs stay 0 until InitTutorialDialog replaces them from XML.
    /// </summary>
    private int _lobbyDialogID = 0;
    private int _labDialogID = 0;
    private int _collectionDialogID = 0;

    #endregion;

    #region ctors

    public TutorialManager ()
    {
    }

    /// <summary>
    /// Shared instance returned by Get. The public constructor still allows separate instances,
    /// which would not share these dialog IDs or the flag.
    /// </summary>
    private static TutorialManager _singleton = new TutorialManager();

    public static TutorialManager Get() {
        return _singleton;
    }

    #endregion;

    #region public 

    /// <summary>
    /// The in-game tutorial check wins over the cut-scene check, and a mode with neither returns
    /// false. A missing key reads as 0, so the tutorial stays due until its flag is set to 1.
    /// </summary>
    public bool HaveToPlayTutorial( int mode){
        if (HasIngameTutorial(mode))
        {
            int hasPlayedInagmeTuto = PlayerPrefs.GetInt(string.Format(MODE_KEY_PREFIX + DID_PLAY_INAGAME_TUTORIAL, mode), 0);
            return hasPlayedInagmeTuto != 1;
        }
        else if (HasCutScene(mode))
        {
            int hasShowCut = PlayerPrefs.GetInt(string.Format(MODE_KEY_PREFIX + DID_SHOW_CUTSCENE, mode), 0);
            return hasShowCut != 1;
        }
        return false;
    }

    public bool HasCutScene(int mode) {  
        return ResourceManager.Get().cutScenes.ContainsKey(mode);
    }

    public bool HasIngameTutorial(int mode) {
        // Only modes 20 and 22 count here, and these are the modes PlayIngameTutorialInner maps to
        // a nonzero room mode.
        return mode == 20 || mode == 22;
    }
    

    /// <summary>
    /// The ask argument is not passed on, so the callees use their default and prompt. Nothing
    /// happens for a mode with neither kind of tutorial.
    /// </summary>
    public void PlayTutorial(GameObject parent, int mode, System.Action noCallback, bool ask = true) {

        if (HasIngameTutorial(mode)) {
            PlayIngameTutorial(mode, noCallback);
        }else if (HasCutScene(mode)) {
            ShowCutScene(parent,mode, noCallback);
        }
    }

    public void PlayIngameTutorial(int mode, System.Action noCallback, bool ask = true)
    {
        // The flag is stored before the prompt, so answering no still counts as played and
        // HaveToPlayTutorial will not offer it again.
        PlayerPrefs.SetInt(string.Format(MODE_KEY_PREFIX + DID_PLAY_INAGAME_TUTORIAL, mode), 1);

        string label = string.Format("use_ingame_tutorial_for_mode_{0}", mode);

        if (ask)
        {
            GameManager.Get().showCustomAlert(
                "", string.Format(LocalizerUtility.Localized("msg_using_ingame_tuto_for_mode"), LocalizerUtility.Localized(label)),
                delegate (Panel_Alert alert, int result)
                {
                    if (result == (int)Result.YES)
                    {
                        PlayIngameTutorialInner(mode);
                    }
                    else {
                        // noCallback runs only on a no answer; a yes answer starts the tutorial
                        // room instead.
                        if (noCallback != null) {
                            noCallback();
                        }
                    }
                }
                , Panel_Alert.ButtonType.YES_NO
                , LocalizerUtility.Localized("yes")
                , LocalizerUtility.Localized("no")
                ,false);
        }
        else {
            PlayIngameTutorialInner(mode);
        }

    }

    private void PlayIngameTutorialInner(int mode) {
        // Maps the menu mode to a tutorial room mode: 20 becomes 100 and 22 becomes 101. Mode 21
        // keeps room mode 0, and any other mode returns without loading anything.
        int roomMode = 0;

        switch (mode)
        {
            case 20:
                roomMode = 100;
                break;
            case 21:
                break;
            case 22:
                roomMode = 101;
                break;
            default:
                return;
        }

        // Builds a local waiting room holding only the current player, with a fresh game record
        // and team -1, joins it and then loads the game scene.
        TRoom room = new TRoom();
        room.state = (int)Room.State.WAITING;
        TPlayer player = GameManager.Get().myPlayer.tplayer;
        player.game = new TPlayerGame();
        player.game.team = -1;
        room.players.Add(player);
        room.mode = roomMode;
        room.enableItemTile = true;
                    
        GameManager.Get().handleJoinRoom(room);
        AwesomeSceneManager.Get().LoadGame();
    }

    public void ShowCutScene(GameObject parent, int mode, System.Action noCallback, bool ask = true) {
        ResourceCutScene res = ResourceManager.Get().GetCutSceneByMode(mode);
        // Without a cut-scene resource, the caller's fallback runs at once and no flag is written.
        if (res == null) {
            if (noCallback != null) {
                noCallback();
            }
            return;
        }

        // As with in-game tutorials, the flag is written before the prompt, so declining also
        // marks the cut-scene as shown.
        PlayerPrefs.SetInt(string.Format(MODE_KEY_PREFIX + DID_SHOW_CUTSCENE, mode), 1);

        string label = string.Format("use_cut_scene_for_mode_{0}", mode);

        if (ask) {
            GameManager.Get().showCustomAlert(
                    "", string.Format(LocalizerUtility.Localized("msg_using_ingame_tuto_for_mode"), LocalizerUtility.Localized(label)),
                    delegate (Panel_Alert alert, int result)
                    {
                        if (result == (int)Result.YES)
                        {
                            ShowCutSceneInner(res, parent,mode);
                        }
                        else {
                            if (noCallback != null) {
                                noCallback();
                            }
                        }
                    }
                    , Panel_Alert.ButtonType.YES_NO
                    , LocalizerUtility.Localized("yes")
                    , LocalizerUtility.Localized("no")
                    ,false);
        }
        else {
            ShowCutSceneInner(res, parent,mode);
        }
    }

    private void ShowCutSceneInner(ResourceCutScene res, GameObject parent, int mode)
    {
        // The prefab is looked up by the resource's fileName under the CutScene folder. A missing
        // prefab shows an alert and leaves all audio settings untouched.
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Game/CutScene/"+ res.fileName);
        if (prefab != null)
        {
            AndroidManager.ShowBannerAd(false);

            NGUITools.AddChild(parent, prefab);

            #region turn off bgm and se
            // The music setting and volume are saved before they are overwritten below, so they
            // can be restored when the cut-scene ends.
            PlayerPrefs.SetInt("_hasSavedPreviosBGMState", GameManager.Get().bgmEnabled ? 1 : 0);
            PlayerPrefs.SetFloat("backup_bgm_vol", GameManager.Get().bgmVolume);
            forceChangeBGMState = false;
            AudioController.StopMusic(1f);
            parent.SetActive(true);
            // When effects and music are both on or both off, music is also stopped with no fade
            // and forceChangeBGMState is set. Either way, music then takes the effects volume and
            // enabled state; for example, effects on at 0.5 with music off leaves music on at 0.5.
            if (GameManager.Get().fxEnabled == GameManager.Get().bgmEnabled) {
                forceChangeBGMState = true;
                AudioController.StopMusic(0f);   
            }
            GameManager.Get().bgmVolume = GameManager.Get().fxVolume;
            GameManager.Get().bgmEnabled = GameManager.Get().fxEnabled;
            // Save writes the backup keys to disk together with the flag written earlier.
            PlayerPrefs.Save();
            #endregion;
            
        }
        else {
            GameManager.Get().showAlert("msg_cant_find_tutorial_prefab", Panel_Alert.ButtonType.OKAY);
        }

    }

    public bool HaveToShowTutorial(Scene_Base scene) {
        // Only the lobby can report a pending tutorial. Its key is the flag name followed by the
        // scene's type, so each scene class gets its own flag.
        if (scene is Scene_Lobby)
        {
            bool hasSetLobbyTuto = PlayerPrefs.GetInt(DID_SHOW_TUTORIAL + scene.GetType(), 0) == 1;
            return !hasSetLobbyTuto;
        }
        else if (scene is Scene_Lab)
        {
            return false;
        }
        else if (scene is Scene_Collection)
        {
            return false;
        }
        return false;
    }

    public void ShowTutorial(Scene_Base scene)
    {
        if (scene is Scene_Lobby)
        {
            ShowLobbyTutorial(scene);
            // Only the lobby tutorial is marked finished; the lab and collection tutorials set no
            // flag.
            SetTutorialFinished(scene);
        }
        else if (scene is Scene_Lab)
        {
            ShowLabTutorial(scene);
        }
        else if (scene is Scene_Collection)
        {
            ShowCollectionTutorial(scene);
        }
    }
    #endregion;

    private void SetTutorialFinished(Scene_Base scene)
    {
        PlayerPrefs.SetInt(DID_SHOW_TUTORIAL + scene.GetType(), 1);
    }


    private NPCDialog LoadNPCDialog(Scene_Base scene) {
        // Each call instantiates a new skippable dialog under the scene object, and nothing here
        // removes it.
        GameObject prefab = Resources.Load("Prefabs/Game/NPC_Dialog", typeof(GameObject)) as GameObject;
        GameObject dialogObj = NGUITools.AddChild(scene.gameObject, prefab);

        NPCDialog dialog = dialogObj.GetComponent<NPCDialog>();
        dialog.SetSkipable(true);
        return dialog;
    }

    private void ShowLobbyTutorial(Scene_Base scene) {
        NPCDialog dialog = LoadNPCDialog(scene);
        // Only the lobby dialog is offset for the ad area; the lab dialog is moved to the front
        // layer instead.
        dialog.SetAnchorOffsetTopOfAd();
        dialog.ShowClientDialog(_lobbyDialogID, true);
    }

    private void ShowLabTutorial(Scene_Base scene) {
        NPCDialog dialog = LoadNPCDialog(scene);
        Utility.SetFrontLayerRecursively(dialog.gameObject);
        dialog.ShowClientDialog(_labDialogID, true);
    }

    private void ShowCollectionTutorial(Scene_Base scene)
    {
        NPCDialog dialog = LoadNPCDialog(scene);
        dialog.ShowClientDialog(_collectionDialogID, true);
    }
    
    public void InitTutorialDialog(XmlNode n) {
        // -1 is given as the fallback for each ID, and each value replaces the field's initial 0.
        XmlNode lobbyDialog = n.SelectSingleNode("LobbyDialog");
        XmlNode labDialog = n.SelectSingleNode("LabDialog");
        XmlNode collectionDialog = n.SelectSingleNode("CollectionDialog");

        _lobbyDialogID = Utility.GetAttributeInt(lobbyDialog, "ID", -1);
        _labDialogID = Utility.GetAttributeInt(labDialog, "ID", -1);
        _collectionDialogID = Utility.GetAttributeInt(collectionDialog, "ID", -1);
    }
}
