/*
 * Runs a game session locally, with no server: it builds the player and map in place, applies
 * skill damage on the client, spawns units with locally numbered IDs and starts map dialogs when
 * objects are touched. Unit IDs for both the player and spawned units come from one shared
 * counter, so IDs never repeat within an instance. Shown one-time dialogs are kept in
 * _shownDialogList. The warning flag that subclasses set is pushed to the warning panel on every
 * Update.
 */
using System.Collections.Generic;
using lesiam;

public class ModeManager_Offline : ModeManagerBase
{
    protected const string DIALOG_OBJECT_PREF = "DIALOG_";
    protected const string DIALOG_OBJECT_ONCE_PREF = "DIALOG_ONCE_";

    /// <summary>
    /// Pre-incremented before each use, so the first unit gets ID 1, the next 2, and so on.
    /// </summary>
    private int UNIT_ID_GEN = 0;

    protected bool _setWarning;

    public ModeManager_Offline(Room room)
        : base(room)
    {

    }
    
    protected List<MapData.MapObject> _shownDialogList = new List<MapData.MapObject>();
    

    public override void Update(float dt)
    {
        base.Update(dt);

        // Runs every frame, so the panel always follows the current value of _setWarning.
        Scene_Game.Get().warningPanel.SetWarn(_setWarning, 10f, false);
    }
    
    
    
    public override bool HandleUnitAttacked(MovableUnit attacker, MovableUnit attacked, int skillId)
    {                        
        if (!base.HandleUnitAttacked(attacker, attacked, skillId))
        {        
            return false;
        }
        
        
        ResourceSkill skill = ResourceManager.Get().getSkillByID(skillId);        
        if (skill == null)
        {
            return false;
        }
        if (attacked == null)
        {
            return false;
        }
        if (attacked.unitInfo.hp <= 0)
        {
            return false;
        }
        if (attacker != null && attacker.unitInfo.hp <= 0)
        {
            return false;
        }
        if (attacked.Contains(UnitState.UNIT_STATE_INVINCIBLE, true) == true)
        {
            return false;
        }
        if (attacked.Contains(UnitState.UNIT_STATE_DISABLED, true) == true)
        {
            return false;
        }
        if (attacked.Contains(UnitState.UNIT_STATE_SHADOW, true) == true)
        {
            return false;
        }

        // Units with enemyTag 2 are created as the player-character type in CreateUnit, so a hit
        // involving one changes no HP and skips handleUnitAttacked.
        if (attacker.unitInfo.enemyTag != 2 && attacked.unitInfo.enemyTag != 2)
        {
            // Damage lands on the local player or on a unit of a different tag. Same-tag units
            // take no HP loss but still get the hit reaction below.
            if (attacked.isMe == true || attacked.unitInfo.enemyTag != attacker.unitInfo.enemyTag)
            {
                if ((int) skill.damage > 0)
                {
                    var tUnit = attacked.unitInfo;
                    // Damage is truncated to int and HP is clamped at 0. For example, 30 damage on
                    // 20 HP gives 0, not -10.
                    tUnit.hp = tUnit.hp - (int) skill.damage;
                    if (tUnit.hp < 0)
                    {
                        tUnit.hp = 0;
                    }
                }
            }
            attacked.handleUnitAttacked(skillId, false, false);
        }

        // A unit at 0 HP gets bit 4 ORed into its state, and the updated info is applied back to
        // the unit.
        if (attacked.unitInfo.hp <= 0)
        {
            var deadUnit = attacked.unitInfo;
            deadUnit.state |= 4;
            attacked.HandleTUnit(attacked.unitInfo, false);
        }

        if (skill.isStun == false)
        {
            return true;
        }
        NpcUnit npc = attacked as NpcUnit;
        // Stuns are applied only to NPCs run by client AI.
        if (npc != null && npc.isClientAI == true)
        {
            npc.MakeStun(skill.stunTime);
        }
        
        return true;
    }
    
    protected void CreateUnitAndMap(int myUnitID, int mapID, bool createNPC, bool createEnemy)
    {
        TUnit my_unit = new TUnit();
        my_unit.@base = new TUnitBase();
        my_unit.@base.dataID = myUnitID;
        
        // The move speed is read from the unit resource, but HP is fixed at 100 below.
        my_unit.moveSpeed = ResourceManager.Get().getUnitByID(myUnitID).moveSpeed;
        my_unit.id = ++UNIT_ID_GEN;


        // The player is created and given its base info before the terrain loads. It is updated
        // again at the end, once a position exists.
        Scene_Game.Get().CreateMPU();
        
        int hp = 100;
        my_unit.hp = my_unit.maxHP = hp;

        Scene_Game.Get().player.HandleTUnit(my_unit, false);
        
        
        try
        {
            //terrain
            Terrain2D terrain = Scene_Game.Get().terrain;
            terrain.Load(mapID, -1, createNPC, createEnemy);
            TField fieldInfo = new TField();
            terrain.HandleTField(fieldInfo);
        }
        catch (System.Exception e)
        {
            // A failed terrain load is only logged, so player setup still finishes.
            Utility.LogException(e);            
        }
        
        my_unit.direction.Add(0);
        my_unit.direction.Add(1);

        MapData.MapObject obj = Scene_Game.Get().terrain.mapData.GetStartPosition();        
        // With no start-position object, position stays empty and only direction (0,1) is set.
        if (obj != null)
        {
            my_unit.position.Add(obj.x);
            my_unit.position.Add(obj.y);
        }
        
        // This second update passes true, unlike the first call, and carries the start position.
        Scene_Game.Get().player.HandleTUnit(my_unit, true);
    }
    
    public MovableUnit CreateUnit(int id, int enemyTag, System.Int32 posX, System.Int32 posY)
    {
        ResourceUnit r_unit = ResourceManager.Get().getUnitByID(id);        
        if (r_unit == null)
        {
            return null;
        }
        TUnit my_unit = new TUnit();
        my_unit.@base = new TUnitBase();
        
        my_unit.name = LocalizerUtility.Localized(r_unit.name);
        my_unit.@base.dataID = id;
        my_unit.moveSpeed = r_unit.moveSpeed;
        
        int hp = r_unit.hp;
        my_unit.hp = my_unit.maxHP = hp;
        
        my_unit.id = ++UNIT_ID_GEN;
        
        my_unit.enemyTag = enemyTag;
        
        
        my_unit.direction.Add(0);
        my_unit.direction.Add(1);
        my_unit.position.Add((int) posX);
        my_unit.position.Add((int) posY);
        
        // enemyTag 2 picks the player-character unit type; every other tag makes an NPC.
        return Scene_Game.Get().CreateUnit(enemyTag == 2 ? UnitType.UT_MY_CHARACTER : UnitType.UT_NPC, my_unit);
    }
    
    protected void EquipSkill(int skill0, int skill1 = -1)
    {
        List<int> skillArray;
        // Settings are created on demand so quickSkillIDs can be filled even before the server
        // sends any settings.
        if (Scene_Game.Get().player.unitInfo.settings == null)
        {
            Scene_Game.Get().player.unitInfo.settings = new TUnitSettings();
        }
        skillArray = Scene_Game.Get().player.unitInfo.settings.quickSkillIDs;
        // The old quick skills are replaced, not appended to, so the list always holds exactly two
        // entries.
        skillArray.Clear();
        skillArray.Add(skill0);
        skillArray.Add(skill1);

        // Refreshes the buttons, which read this same list through GetSkills.
        Scene_Game.Get().UpdateSkillButtons();
    }

    // The skill buttons show what EquipSkill put in the player's quick slots (-1 leaves a slot empty).
    public override ResourceSkill[] GetSkills()
    {
        TUnitSettings settings = Scene_Game.Get().player.unitInfo.settings;
        if (settings == null)
            return base.GetSkills();
        return settings.quickSkillIDs.ConvertAll(ResourceManager.Get().getSkillByID).ToArray();
    }
    
    public override void HandleMapObjectTouched(MapData.MapObject mapObject)
    {
        // The one-time prefix has to be checked first, since it also starts with "DIALOG_".
        // Checked the other way round, "DIALOG_ONCE_12" would take the plain branch, and parsing
        // "ONCE_12" would throw.
        if (mapObject.name.StartsWith(DIALOG_OBJECT_ONCE_PREF))
        {
            // Each MapObject shows its one-time dialog only once; later touches of the same object
            // return early.
            if (_shownDialogList.Contains(mapObject) == true)
            {
                return;
            }
            _shownDialogList.Add(mapObject);
            // The dialog ID is the number after the prefix, so "DIALOG_ONCE_12" opens dialog 12.
            int dialogID = int.Parse(mapObject.name.Substring(DIALOG_OBJECT_ONCE_PREF.Length));
            Scene_Game.Get().npcDialog.ShowClientDialog(dialogID, true, null);
        }
        else if (mapObject.name.StartsWith(DIALOG_OBJECT_PREF))
        {
            // Plain dialog objects show again on every touch. For example, "DIALOG_7" opens dialog
            // 7 each time.
            int dialogID = int.Parse(mapObject.name.Substring(DIALOG_OBJECT_PREF.Length));
            Scene_Game.Get().npcDialog.ShowClientDialog(dialogID, true, null);
        }
    }

    #region Scene Setting
        
    protected void SetController(bool set)
    {
        Scene_Game.Get().controller.SetActive(set);
    }

    protected void SetSkillButtons(bool set)
    {
        var buttonArray = Scene_Game.Get().skillButtons;
        for (int i = 0 ; i < buttonArray.Length; ++i)
        {
            Utility.SetActive(buttonArray[i], set);
        }
    }
    
    #endregion


    public override void OnClickSkipBtn()
    {
        // The cached map data is reset before the lobby loads.
        Scene_Game.Get().terrain.ResetMapCash();
        AwesomeSceneManager.Get().LoadLobby(false);
    }

    public override bool EnableSkipBtn()
    {
        return true;
    }

    public override void GetMaskInfo(ref float range, ref CircleMask.Type maskType, ref bool showQuad, ref bool enableMask)
    {
        base.GetMaskInfo(ref range, ref maskType, ref showQuad, ref enableMask);
        // The base method sets range, type and quad as usual; only the mask itself is turned off.
        enableMask = false;
    }
}
