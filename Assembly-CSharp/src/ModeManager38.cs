/*
 * Applies one room mode's rules by overriding the base mode manager's hooks. At round start it
 * records a master unit: the local player if its enemyTag is 0, or else the first non-observer
 * player unit with tag 0. Update later uses that field to move the follow camera while the local
 * player is stunned. Units with tag 0 cannot be attacked, and only they may move in every
 * direction.
 */
using UnityEngine;
using System.Collections.Generic;
using lesiam;

public class ModeManager38 : ModeManagerBase
{
    public ModeManager38(Room room) : base(room)
    {
    }

    const string PET_MISSION = "Mode38PetMission";
    const string MASTER_MISSION = "Mode38MasterMission";

    /// <summary>
    /// Set only in the START state and never cleared, so if no unit qualifies, the value from an
    /// earlier round stays.
    /// </summary>
    PlayerUnit _curMaster;

    public override void Update(float dt)
    {
        //follow camera.
        if (scene.followCamera.target != _curMaster)
        {
            // The camera switches only while the local player has the stun state, and it stays on
            // the master until SELECT_BASE or ROUND_END retargets it.
            if (_curMaster != null && scene.player.Contains(UnitState.UNIT_STATE_CA_STUN, true))
            {
                scene.followCamera.SetTarget(_curMaster.gameObject);
            }
        }
    }

    public override string GetModeMusic(bool nearZombie)
    {
        return Constant38.MUSIC38;
    }

    public override void HandleBeginState(int state)
    {
        switch (state)
        {
            case Room.State.SELECT_BASE:
            case Room.State.ROUND_END:
                scene.SetController(false);
                if (!scene.ObserverMode)
                {
                    scene.followCamera.SetTarget(scene.player.gameObject);
                }
                if (!GameManager.Get().BJModeLevel1 && !scene.ObserverMode)
                {
                    Utility.SetActive(scene.defense2Mission, true);
                }
                break;
            case Room.State.START:
                scene.SetController(true);
                if (scene.player.unitInfo.enemyTag == 0)
                {
                    _curMaster = scene.player;
                }
                else
                {
                    // Takes the first player unit with tag 0 whose player is not among the room's
                    // observers, so an observing tag-0 unit is skipped.
                    List<MovableUnit> units = scene.units;
                    for (int i = 0; i < units.Count; i++ )
                    {
                        PlayerUnit unit = units[i] as PlayerUnit;
                        if (unit != null && unit.unitInfo.enemyTag == 0)
                        {
                            //master
                            if (!room.troom.observers.Contains(room.GetTPlayerByID(unit.unitInfo.playerID)))
                            {
                                _curMaster = unit;
                                break;
                            }
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

    public override bool NearZombie(MovableUnit unit)
    {
        return false;
    }

    public override void RefreshGUI()
    {
        if (scene.player != null)
        {
            if (scene.player.unitInfo.enemyTag == 1)
            {
                scene.defense2Mission.SetMission(LocalizerUtility.Localized(PET_MISSION), false);
            }
            else
            {
                scene.defense2Mission.SetMission(LocalizerUtility.Localized(MASTER_MISSION), false);
            }
        }
    }

    public override bool IsAttackable(MovableUnit attacker, MovableUnit attacked)
    {
        // A null target is never attackable, and otherwise only the attacked unit's tag decides,
        // so the attacker is ignored.
        if (attacked != null)
        {
            if (attacked.unitInfo.enemyTag == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        return false;
    }

    public override int[] GetAvailableMove()
    {
        if (scene.player.unitInfo.enemyTag != 0)
        {
            return DIRECTION_LEFT_RIGHT;
        }
        else
        {
            return DIRECTION_ALL;
        }
    }

    public override bool ShowUnitName(MovableUnit unit, bool originValue)
    {
        // Before the round starts the caller's value is kept. During the round the local player's
        // name always shows, and others' names show only while they are stunned.
        if (room.isStarted)
        {
            if (!unit.isMe)
            {
                return unit.Contains(UnitState.UNIT_STATE_CA_STUN, true);
            }

            return true;
        }

        return originValue;
    }

    public override void GetMaskInfo(ref float range, ref CircleMask.Type maskType, ref bool showQuad, ref bool enableMask)
    {
        base.GetMaskInfo(ref range, ref maskType, ref showQuad, ref enableMask);
        // Keeps the base values for range, type and quad but always disables the mask.
        enableMask = false;
    }
}
