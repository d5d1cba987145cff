using lesiam;
using Global;
using DG.Tweening;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using PathologicalGames;

public partial class Scene_Game : Scene_Base
{
#if LEFT_OUT_REPEAT // repeats of members kept in Scene_Game.cs / Scene_Game.Lifecycle.cs
    public Terrain2D terrain;
    public GameObject playerPrefab;
    public GameObject npcPrefab;
    public GameObject tinyFishPrefab;
    public FollowCamera followCamera;
    [HideInInspector]
    public MyPlayerUnit player;
    public UI2DSprite criticalSprite;
    public Dictionary<long, MovableUnit> dicUnits;
    [HideInInspector]
    public List<MovableUnit> units;
    public Canvas worldCanvas;
    [SerializeField]
    private UISprite _deadText;
    [SerializeField]
    private UISprite _revivalText;
    [SerializeField]
    private UISprite _awesomepieceText;
    [SerializeField]
    private UISprite _bonusText;
    [SerializeField]
    private UISprite _timeText;
    [SerializeField]
    private UISprite _sirenText1;
    [SerializeField]
    private UISprite _sirenText2;
    [SerializeField]
    private UISprite _recoveryText;
    [SerializeField]
    private UISprite _injuryText;

    public Room room { get; }
#endif

    public MovableUnit CreateUnit(UnitType unitType, TUnit tUnit)
    {
        MovableUnit movableUnit = null;
        switch (unitType)
        {
            case UnitType.PLAYER:
                {
                    // Only in this story stage, rat kinds come from a dedicated pool and skip the
                    // normal player setup, so they never get useSpawnPool set or are reparented
                    // under worldCanvas.
                    if (StoryModeConstants.IsDF2EP3Stage1(terrain.dataID) && StoryModeConstants.IsRatUnit(tUnit.kind))
                    {
                        Transform ratTransform = PoolManager.Pools["RatUnitPool"].Spawn("RatUnit");
                        PlayerUnit ratUnit = ratTransform.GetComponent<PlayerUnit>();
                        ratTransform.gameObject.SetActive(true);
                        ratUnit.HandleTUnit(tUnit, true);
                        ratUnit.CacheTransform();
                        movableUnit = ratUnit;
                    }
                    else
                    {
                        bool enableUnitPooling = GameManager.Get().UseUnitPooling;
                        GameObject playerObj = enableUnitPooling ? PoolManager.Pools["PlayerUnitPool"].Spawn(playerPrefab.name).gameObject : Instantiate(playerPrefab);
                        PlayerUnit playerUnit = playerObj.GetComponent<PlayerUnit>();
                        // The flag is set only for pooled spawns, so a unit made by Instantiate
                        // must not be despawned back into the pool.
                        if (enableUnitPooling)
                            playerUnit.useSpawnPool = true;
                        // Reparenting happens before SetActive so the unit becomes visible already
                        // under the world canvas.
                        playerObj.transform.SetParent(worldCanvas.transform);
                        playerObj.SetActive(true);
                        // HandleTUnit runs before CacheTransform, so whatever transform it touches
                        // is in place when cached.
                        playerUnit.HandleTUnit(tUnit, true);
                        playerUnit.CacheTransform();
                        movableUnit = playerUnit;
                    }
                    break;
                }
            case UnitType.NPC:
            case UnitType.MONSTER:
                    // Tiny fish always use Instantiate, even when unit pooling is enabled, and are
                    // not reported to the room as joined.
                    if (ResourceUnit.IsTinyFish(tUnit.kind))
                    {
                        GameObject obj = Instantiate(tinyFishPrefab);
                        NpcUnit tinyFishUnit = obj.GetComponent<NpcUnit>();
                        obj.transform.SetParent(worldCanvas.transform);
                        obj.SetActive(true);
                        tinyFishUnit.HandleTUnit(tUnit, true);
                        tinyFishUnit.CacheTransform();
                        movableUnit = tinyFishUnit;
                    }
                    else
                    {
                        bool enableUnitPooling = GameManager.Get().UseUnitPooling;
                        GameObject unitObj = enableUnitPooling ? PoolManager.Pools["NpcUnitPool"].Spawn(npcPrefab.name).gameObject : Instantiate(npcPrefab);
                        NpcUnit npcUnit = unitObj.GetComponent<NpcUnit>();
                        if (enableUnitPooling)
                            npcUnit.useSpawnPool = true;
                        unitObj.transform.SetParent(worldCanvas.transform);
                        unitObj.SetActive(true);
                        npcUnit.HandleTUnit(tUnit, true);
                        npcUnit.CacheTransform();
                        // Only pooled or instantiated NPCs and monsters are announced to the room;
                        // players and tiny fish are not.
                        GameManager.Get().room.HandleUnitJoined(npcUnit);
                        movableUnit = npcUnit;
                    }
                break;
        }
        // Runs for every unit type, including a null result when the type matches no case, so both
        // helpers must tolerate null.
        AddAditionalWorkToUnit(movableUnit);
        AddUnit(movableUnit);
        return movableUnit;
    }

    private void AddAditionalWorkToUnit(MovableUnit unit)
    {
        if (unit != null)
        {
            // Reset first because pooled units keep the scale from their previous spawn.
            unit.addScale = 0f;
            // A single resource id gets extra scale, only in this one story stage.
            if (unit.resourceUnit == 2641 && StoryModeConstants.IsHeroesEP2Stage2(terrain.dataID))
                unit.addScale = 0.3f;
        }
    }

    public MovableUnit GetUnitByID(long id)
    {
        MovableUnit unit = null;
        // The local player is checked before the dictionary, so its id resolves even when it is
        // not in dicUnits.
        if (player != null)
        {
            if (id == player.id)
                return player;
        }
        dicUnits.TryGetValue(id, out unit);
        return unit;
    }

    /// <summary>
    /// Despite the parameter name, this matches resourceUnit, not the unit id, and returns the
    /// first match in list order.
    /// </summary>
    public MovableUnit GetUnitByDataID(long id)
    {
        int count = units.Count;
        for (int index = 0; index < count; index++)
        {
            MovableUnit unit = units[index];
            if (unit != null && unit.resourceUnit == id)
                return unit;
        }
        return null;
    }

    /// <summary>
    /// The local player wins over any unit in the list that shares the same playerID.
    /// </summary>
    public MovableUnit GetUnitByPlayerID(long id)
    {
        if (player != null)
        {
            if (id == player.unitInfo.playerID)
                return player;
        }
        int count = units.Count;
        for (int index = 0; index < count; index++)
        {
            MovableUnit unit = units[index];
            if (unit != null && id == unit.unitInfo.playerID)
            {
                return unit;
            }
        }
        return null;
    }

    public MovableUnit GetUnitByTag(int tag)
    {
        int count = units.Count;
        for (int index = 0; index < count; index++)
        {
            MovableUnit unit = units[index];
            if (unit != null && tag == unit.unitInfo.tag)
                return unit;
        }
        return null;
    }

    /// <summary>
    /// Every list entry is dereferenced without a null check, unlike the lookup methods, and player
    /// is updated last.
    /// </summary>
    public void UpdateUnitLayouts(bool forceUpdate = false, bool updateLabels = false)
    {
        for (int i = 0; i < units.Count; i++)
        {
            units[i].updateLayout(forceUpdate, updateLabels);
        }
        player.updateLayout(forceUpdate, updateLabels);
    }

    public void OnDetectHack()
    {
        // Closes the client only after a successful login; before that, a detected hack is ignored
        // here.
        if (GameManager.Get().loginResult != null)
        {
            ClientManager.Close();
        }
    }

    private void LocalizingIngameTexts()
    {
        // On this channel the images assigned in the scene stay as they are.
        if (GameManager.Get().channel == Channel.ONESTORE)
            return;
		// One failure is logged and the remaining sprites keep their previous images.
		try
		{
			UIAtlas atlas = DataManager.get().imageTextAtlas;
            _deadText.atlas = atlas;
            _deadText.spriteName = "Message_Dead";
            // MakePixelPerfect follows each sprite change so the widget resizes to the new image.
            _deadText.MakePixelPerfect();
            _revivalText.atlas = atlas;
            _revivalText.spriteName = "Message_Revival";
            _revivalText.MakePixelPerfect();
            _awesomepieceText.atlas = atlas;
            _awesomepieceText.spriteName = "Message_Awesomepiece";
            _awesomepieceText.MakePixelPerfect();
            _bonusText.atlas = atlas;
            _bonusText.spriteName = "Message_Bonus";
            _bonusText.MakePixelPerfect();
            _timeText.atlas = atlas;
            _timeText.spriteName = "Message_Time";
            _timeText.MakePixelPerfect();
            _sirenText1.atlas = atlas;
            _sirenText1.spriteName = "Message_Siren1";
            _sirenText1.MakePixelPerfect();
            _sirenText2.atlas = atlas;
            _sirenText2.spriteName = "Message_Siren2";
            _sirenText2.MakePixelPerfect();
            _recoveryText.atlas = atlas;
            _recoveryText.spriteName = "Message_Recovery";
            _recoveryText.MakePixelPerfect();
            _injuryText.atlas = atlas;
            _injuryText.spriteName = "Message_Injury";
            _injuryText.MakePixelPerfect();
            criticalSprite.sprite2D = Utility.LoadResource(GlobalUtility.GlobalAssetFullName("Critical"), typeof(Sprite), true) as Sprite;
            criticalSprite.MakePixelPerfect();
        }
		catch (Exception e)
		{
			Utility.Log(e);
		}
    }

    public void ProfileTextureMemory()
    {
        UnityEngine.Object[] objs = UnityEngine.Object.FindObjectsOfType(typeof(Texture));
        for (int index = 0; index < objs.Length; index++)
        {
            Texture temp = (Texture)objs[index];
            // Sizes are shown in whole KB; integer division truncates, so 1500 bytes shows as 1.
            Utility.Log("Name:" + temp.name + "<=>MemorySize:" + Profiler.GetRuntimeMemorySize(temp) / 1024 + "(KB)");
        }
    }

    void AddPrefabToCamera()
    {
        // Adds the camera child only when the configured prefab loads.
        GameObject obj = Utility.LoadResource(GameData.Get().cameraPrefabByCustomEvent, typeof(GameObject), true) as GameObject;
        if (obj != null)
            NGUITools.AddChild(followCamera.gameObject, obj);
    }

    private void CachingDefense2Skills(SpawnPool pool)
    {
        List<TPlayer> players = room.troom.GetPlayerList();
        for (int playerIndex = 0; playerIndex < players.Count; playerIndex++)
        {
            TPlayer temp = players[playerIndex];
            if (temp?.character == null)
                continue;
            // The skill set comes from the mode manager and not from the player, so the same
            // skills are preloaded once per player that has a character.
            ResourceSkill[] skills = room.modeManager.GetSkills();
            if (skills == null)
                continue;
            for (int skillIndex = 0; skillIndex < skills.Length; skillIndex++)
            {
                ResourceSkill skill = skills[skillIndex];
                if (skill == null || skill.effect == null)
                    continue;
                // Keys are copied into a list so the pool's dictionary is not enumerated directly
                // while instances are preloaded.
                List<string> keyList = new List<string>(pool.prefabs.Keys);
                for (int keyIndex = 0; keyIndex < keyList.Count; keyIndex++)
                {
                    string key = keyList[keyIndex];
                    // Substring match, so one effect name can preload several prefabs whose keys
                    // contain it.
                    if (key.Contains(skill.effect))
                    {
                        PrefabPool prefab = pool.prefabs[key];
                        prefab.PreloadInstances();
                    }
                }
            }
        }
    }

    #region Not Use
    private bool IsDPADReversed()
    {
        return (room.mode == 34) && player.hasBuff(18);
    }
    #endregion
}
