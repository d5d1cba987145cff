using DG.Tweening;
using lesiam;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Scene_Game : Scene_Base
{
    public void ScreenShot()
    {
        if (AndroidManager.IsPermitted(AndroidManager.AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            this.OnScreenShot();
        }
        else
        {
            if (AndroidManager.ShouldShowExplanation(AndroidManager.AndroidPermission.WRITE_EXTERNAL_STORAGE))
            {
                GameManager.Get().showAlert(LocalizerUtility.Localized("スクリーンショット権限が未許可のため、保存ができません"), Panel_Alert.ButtonType.OKAY, new Panel_Alert.Callback(PermissionExplanationCallback));
            }
            else
            {
                AndroidManager.RequestPermission(AndroidManager.AndroidPermission.WRITE_EXTERNAL_STORAGE, new Action(this.OnScreenShot), new Action(this.NoPermissionToScreenShot));
            }
        }
    }

    public void OnClickPlazaUI()
    {
        _plazaUIPanel.Show(!Utility.IsActive(_plazaUIPanel), _plazaBtnIcon);
    }

    public void OnClickSelectRide()
    {
        // The ride picker only opens on a test server or channel 2, and only while room.state is
        // 0.
        if (!GameManager.Get().IsTestServer() && GameManager.Get().channel.type != 2)
        {
            return;
        }
        if (GameManager.Get().room.state != Room.State.WAITING)
        {
            return;
        }
        // Transformed players cannot open the picker and only see a message.
        if (player.hasBuff(Constants.BuffEffector.TRANSFORM))
        {
            ShowCenterLabel(LocalizerUtility.Localized("game_msg007"));
        }
        else
        {
            if (_selectRidePanel == null)
            {
                // The panel is loaded once and then reused. Later opens only show it and refresh
                // it.
                GameObject original = Resources.Load("Prefabs/GameScene/Panel_SelectRide", typeof(GameObject)) as GameObject;
                _selectRidePanel = NGUITools.AddChild(canvas.gameObject, original).GetComponent<Panel_SelectRide>();
            }
            Utility.SetActive(_selectRidePanel, true);
            _selectRidePanel.RefreshUI();
            refresh();
            _enableController = false;
        }
    }

    public void OnClickSelectCloset()
    {
        if (!GameManager.Get().IsTestServer() && GameManager.Get().channel.type != 2)
        {
            return;
        }
        if (GameManager.Get().room.state != Room.State.WAITING)
        {
            return;
        }
        if (player.hasBuff(Constants.BuffEffector.TRANSFORM))
        {
            ShowCenterLabel(LocalizerUtility.Localized("game_msg007"));
        }
        else
        {
            // In plaza modes the closet cannot be opened while mounted.
            if (Constants.Mode.IsPlazaContentsMode(room.mode) && player.vehicle != null)
            {
                ShowCenterLabel(LocalizerUtility.Localized("game_msg036"));
            }
            else
            {
                if (_selectClosetPanel == null)
                {
                    GameObject original = Resources.Load("Prefabs/GameScene/Panel_SelectCloset", typeof(GameObject)) as GameObject;
                    _selectClosetPanel = NGUITools.AddChild(canvas.gameObject, original).GetComponent<Panel_SelectCloset>();
                    // Unlike the ride panel, RefreshUI runs only when the panel is first created,
                    // not on every open.
                    _selectClosetPanel.RefreshUI();
                }
                Utility.SetActive(_selectClosetPanel, true);
                refresh();
                _enableController = false;
                // Opening the closet tells the server that the outfit effect is in use.
                SendUseClosetEffect(true);
            }
        }
    }

    public void PermissionExplanationCallback(Panel_Alert alert, int result)
    {
        // The result of the alert is ignored: any button press goes on to the system permission
        // request.
        AndroidManager.RequestPermission(AndroidManager.AndroidPermission.WRITE_EXTERNAL_STORAGE, new Action(this.OnScreenShot), new Action(this.NoPermissionToScreenShot));
    }

    public void ShowScreenshotButton(bool showIfProper)
    {
        if (showIfProper)
        {
            // The button is shown only in plaza modes while the plaza UI panel is closed.
            Utility.SetActive(_screenShotButton, Constants.Mode.IsPlazaContentsMode(room.mode) && !_plazaUIPanelOn);
        }
        else
        {
            Utility.SetActive(_screenShotButton, false);
        }
    }

    public void OnScreenShot()
    {
        StartCoroutine(ScreenShotInner());
    }

    public void NoPermissionToScreenShot()
    {
    }

    private IEnumerator ScreenShotInner()
    {
        string filePath = ResourceManager.Get().AppPath() + "/Screenshot/";
        string picName = "screenshot_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".png";

        if (!System.IO.Directory.Exists(filePath))
        {
            System.IO.Directory.CreateDirectory(filePath);
        }

        // ScreenCapture writes the file asynchronously and relative to the app's persistent data
        // path, so the loop below polls for it instead of reading it right away. The second
        // argument is a supersize factor, so the image is twice the screen resolution.
        UnityEngine.ScreenCapture.CaptureScreenshot(picName, 2);

        bool loop = true;
        uint previousLength = 0;
        uint static_count = 0;
        while (loop)
        {
            string saveFilePath = ResourceManager.Get().AppPath() + "/" + picName;
            if (System.IO.File.Exists(saveFilePath))
            {
                System.IO.FileInfo info = new System.IO.FileInfo(saveFilePath);
                if (info.Length > 0)
                {
                    // The file only counts as finished once its length has stayed the same for
                    // more than 10 consecutive frames, since a non-empty file may still be
                    // growing. There is no timeout, so if the capture never appears this coroutine
                    // keeps polling every frame.
                    if (previousLength == info.Length)
                    {
                        ++static_count;
                    }

                    // The length is truncated to uint, so files of 4 GiB or more would compare
                    // wrongly here.
                    previousLength = (uint)info.Length;
                    if (10 < static_count)
                    {
                        loop = false;
                    }
                }
            }

            yield return null;
        }

        string capturedPath = ResourceManager.Get().AppPath() + "/" + picName;
        System.IO.File.Move(capturedPath, filePath + "/" + picName);
        AndroidScreenshotPostProc(filePath + "/" + picName, picName);
    }

    private void AndroidScreenshotPostProc(string filePath, string fileName)
    {
        string galleryFolder = "YourgameFolderName";
        if (!System.IO.Directory.Exists(galleryFolder))
        {
            System.IO.Directory.CreateDirectory(galleryFolder);
        }
        // If the folder still cannot be created, an error is reported but execution goes on to the
        // copy below.
        if (!System.IO.Directory.Exists(galleryFolder))
        {
            ExceptionHandler.Get().PostError("failed to copy in screenshot file: " + AndroidManager.GetExceptionMessage());
            ShowCenterLabel(LocalizerUtility.Localized("save_screenshot_error"));
        }
        string galleryPath = string.Format("{0}/{1}", galleryFolder, fileName);
        // Any existing file with the same name is deleted first, because File.Copy without
        // overwrite throws if the target exists.
        if (System.IO.File.Exists(galleryPath))
        {
            System.IO.File.Delete(galleryPath);
        }
        System.IO.File.Copy(filePath, galleryPath);
        Utility.Log("copy " + filePath + " to " + galleryPath);
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject androidJavaObject2 = intentClass.GetStatic<AndroidJavaObject>("ACTION_MEDIA_SCANNER_SCAN_FILE");
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject scanIntent = new AndroidJavaObject("android.content.Intent", new object[]
        {
            intentClass.GetStatic<string>("ACTION_MEDIA_SCANNER_SCAN_FILE"),
            uriClass.CallStatic<AndroidJavaObject>("parse", new object[]
            {
                "file://" + galleryPath
            })
        });
        AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("sendBroadcast", new object[]
        {
            scanIntent
        });
        Utility.Log("scan " + galleryPath);
    }

    public void updateProgress(float nowPos)
    {
        progressPanel.UpdateProgress(nowPos);
        // The wall moves forward each time progress is reported, so it keeps pace with the camera.
        this.updateInvisibleWalls();
    }

    private void updateInvisibleWalls()
    {
        // This iterates to Capacity, not Count, so it relies on oldInvisibleWalls holding exactly
        // Capacity entries; otherwise the indexer throws.
        for (int i = 0; i < oldInvisibleWalls.Capacity; ++i)
        {
            // The wall column sits 32 units past the right edge of the camera view, and each entry
            // is stacked 32 units higher starting at the camera's y. For example, with camera
            // x=100 and orthoWidth=200, x = 100 + 100 + 32 = 232.
            Vector2 targetPos = new Vector2(followCamera.transform.position.x + (followCamera.orthoWidth / 2.0f) + 32.0f, followCamera.transform.position.y + (i * 32));

            // The tile saved on the previous call is put back before a new tile is remembered.
            // Without this order the old wall would stay in the terrain, and the remembered tile
            // would become the wall itself.
            terrain.SetItemTile(oldInvisibleWalls[i].pos, oldInvisibleWalls[i].tile, true);

            oldInvisibleWalls[i].tile = terrain.GetItemTile(targetPos);
            oldInvisibleWalls[i].pos = targetPos;

            terrain.SetItemTile(targetPos, invisibleWall, true);
        }
    }

    private void ShowBossHp()
    {
        List<MovableUnit> list = new List<MovableUnit>();
        for (int i = 0; i < units.Count; i++)
        {
            MovableUnit movableUnit = units[i];
            ResourceUnit unitByID = ResourceManager.Get().getUnitByID(movableUnit.resourceUnit);
            if (unitByID != null)
            {
                if (unitByID.isBoss)
                {
                    list.Add(movableUnit);
                }
            }
        }
        // All bars are hidden first, so with zero bosses or more than two bosses none is shown.
        Utility.SetActive(this.defense2BossHP, false);
        Utility.SetActive(this.defense2BossHP2[0], false);
        Utility.SetActive(this.defense2BossHP2[1], false);
        if (list.Count == 1)
        {
            this.defense2BossHP.Init(list[0]);
            Utility.SetActive(this.defense2BossHP, true);
        }
        else
        {
            if (list.Count == 2)
            {
                Utility.SetActive(this.defense2BossHP2[0], true);
                Utility.SetActive(this.defense2BossHP2[1], true);
                MovableUnit movableUnit2 = list[0];
                MovableUnit movableUnit3 = list[1];
                // With two bosses, the one with the lower resource ID always goes to slot 0, so
                // each boss keeps the same bar no matter what order the unit list is in.
                if (movableUnit2.resourceUnit < movableUnit3.resourceUnit)
                {
                    this.defense2BossHP2[0].Init(movableUnit2);
                    this.defense2BossHP2[1].Init(movableUnit3);
                }
                else
                {
                    this.defense2BossHP2[0].Init(movableUnit3);
                    this.defense2BossHP2[1].Init(movableUnit2);
                }
            }
        }
    }

    public void OnClickSkipCredits()
    {
        // The first press during credits ends the credits and shows the results. Any other press
        // goes to the mode manager.
        if (_duringCredits)
        {
            _duringCredits = false;
            gameResultPanel.show(this, true);
        }
        else
        {
            room.modeManager.OnClickSkipBtn();
        }
    }

    public void RefreshMedicPanel()
    {
        if (room == null)
        {
            return;
        }
        if (this.player == null || this.player.unitInfo == null)
        {
            return;
        }
        // In observer mode or a fixed-view mode the medic panel is always hidden.
        if (this.ObserverMode || this.room.modeManager.IsFixedView())
        {
            Utility.SetActive(panelMedic, false);
            return;
        }

        bool inMedicPanel;
        TPlayer tplayerByID = room.GetTPlayerByID(this.player.unitInfo.playerID);
        // A dead player never sees the medic panel. Otherwise it is shown for role 2, for Heroes
        // story terrain, or in modes where all players respawn.
        if (this.player.Contains(UnitState.UNIT_STATE_DEAD, true))
        {
            inMedicPanel = false;
        }
        else
        {
            if (tplayerByID.role == 2 || StoryModeConstants.IsHeroes(terrain.dataID))
            {
                inMedicPanel = true;
            }
            else
            {
                inMedicPanel = Constants.Mode.IsAllPlayerRespawnMode(room.mode);
            }
        }

        Utility.SetActive(panelMedic, inMedicPanel);
    }

    public void OnClickMatchingCancel()
    {
    }

#if LEFT_OUT_TRANSPLANT // calls names the project lacks; callers use ShowTimerBonus (Scene_Game.TimedCoroutines.cs)
    private IEnumerator TimeBonus(string text)
    {
        // Here 4 is used as the UI layer, as the anchor index, and as the UIOrigin position.
        int num = 4;
        Node node = new Node("Prefabs/Plaza/Plaza_LimitedTime");
        yield return node.Send();
        ResourceObject ro = node.Result<ResourceObject>();
        GameObject originalUI = ro.AsGameObject();
        GameObject anchor = GetAnchorObject(num);

        GameObject prefab = UnityEngine.Object.Instantiate(originalUI);
        prefab.name = "TimeBonus";
        prefab.transform.SetParent(anchor.transform, false);
        prefab.transform.localScale = Vector3.one;

        AssetManager.SetLayerRecursively(prefab, num);
        prefab.transform.localRotation = Quaternion.identity;

        UIText textComponent = prefab.transform.Find("Text_Time_Num").GetComponent<UIText>();
        textComponent.text = text.ToString();

        prefab.transform.localPosition = OriginalPos((UIOrigin.Position)num);
        CenterStamp centerStamp = prefab.GetComponent<CenterStamp>();
        CenterStamp centerStamp2 = centerStamp;
        // This adds 6 seconds to the stamp's display time.
        centerStamp2.time += 6f;
        anchors.Add(num);
    }
#endif

    private void SetInGameObserver(bool set)
    {
        // The state of the observe button is read before it changes, so the units are made opaque
        // only on a real switch into observer mode.
        bool flag = Utility.IsActive(nextObserveButton);
        controller.SetActive(!set);
        for (int i = 0; i < skillButtons.Length; i++)
        {
            Utility.SetActive(skillButtons[i], !set);
        }
        // A fixed-view mode never shows the next-observe button, even while observing.
        if (room.modeManager.IsFixedView())
        {
            nextObserveButton.SetActive(false);
        }
        else
        {
            nextObserveButton.SetActive(set);
        }
        if (!flag && set)
        {
            for (int j = 0; j < units.Count; j++)
            {
                PlayerUnit playerUnit = units[j] as PlayerUnit;
                if (playerUnit != null)
                {
                    playerUnit.SetTransparent(false, true);
                }
            }
        }
    }

    public void SendUseClosetEffect(bool set)
    {
        Packet.Type type = Packet.Type.USE_CLOSET_EFFECT;
        UseClosetEffect useClosetEffect = new UseClosetEffect();
        useClosetEffect.userID = (int)this.player.id;
        // The flag is sent as 1 for in use and 0 for not in use.
        useClosetEffect.use = ((!set) ? 0 : 1);
        ClientManager.SendPacket(type, useClosetEffect);
    }

    public InventoryItemPrefab InitReviveItemUI(ResourceItem item)
    {
        InventoryItemPrefab inventoryItemPrefab = UnityEngine.Object.Instantiate(this.InventoryItemPrefab);
        // The item is placed under the revive-items container and reset to unit scale at the
        // origin.
        inventoryItemPrefab.transform.parent = this.singleReviveItems.transform;
        inventoryItemPrefab.transform.localScale = Vector3.one;
        inventoryItemPrefab.transform.localPosition = Vector3.zero;
        Utility.SetActive(inventoryItemPrefab, true);
        InventoryItemPrefab component = inventoryItemPrefab.GetComponent<InventoryItemPrefab>();
        component.Init(item, InventoryItemPrefab.PrefabType.REVIVE_ITEM_UI, true);
        return component;
    }

    public InventoryItemPrefab InitInventoryItemUI(ResourceItem item)
    {
        InventoryItemPrefab inventoryItemPrefab = UnityEngine.Object.Instantiate(this.InventoryItemPrefab);
        // Same as InitReviveItemUI, but the item goes under the other-items container with the
        // inventory UI type.
        inventoryItemPrefab.transform.parent = this.singleOtherItems.transform;
        inventoryItemPrefab.transform.localScale = Vector3.one;
        inventoryItemPrefab.transform.localPosition = Vector3.zero;
        Utility.SetActive(inventoryItemPrefab, true);
        InventoryItemPrefab component = inventoryItemPrefab.GetComponent<InventoryItemPrefab>();
        component.Init(item, InventoryItemPrefab.PrefabType.INVENTORY_ITEM_UI, true);
        return component;
    }

    public void DestroyInventoryItemUI(InventoryItemPrefab prefab)
    {
        UnityEngine.Object.DestroyObject(prefab.gameObject);
    }
}
