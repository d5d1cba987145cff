/*
 * Runs a role-selection story mode on top of ModeManagerBase, using the room and scene it
 * inherits. Before the match, UpdateRoleInfo counts how many players picked each role and plays an
 * animation on each role-marker unit; Start, unit updates and room-state changes all re-run it.
 * During play it pins the camera on some stages, drives the score, timer and medic panels, and
 * gives each role its pair of skills. It also controls waiting music, the skip button and the
 * circle-mask settings, mostly by checking the terrain's dataID against StoryModeConstants stage
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using lesiam;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ModeManager22 : ModeManagerBase
{
    /// <summary>
    /// Animation names for a role marker: nobody picked it, exactly one player picked it, or more
    /// than one did; the last is used only when the room is limited.
    /// </summary>
    private const string NOT_SELECTED = "down_idle";
    private const string SELECTED = "selected";
    private const string DUPLICATED = "over";
    /// <summary>
    /// Name of the map object whose local position is used as the fixed camera anchor.
    /// </summary>
    private const string FIXED_VIEW_OBJECT_NAME = "introobject_01 (19)_19";
    /// <summary>
    /// True when the room's player cap is not 4; duplicate role picks are then not flagged.
    /// </summary>
    private bool _isNolimit = false;

    public ModeManager22(Room room) : base(room)
    {
        // For example, maxPlayers 4 makes the room limited, while 6 gives no limit.
        _isNolimit = room.troom.maxPlayers != 4;
    }

    public override void Start()
    {
        UpdateRoleInfo();
    }

    public override void HandleUnitUpdated(UnitUpdated p)
    {
        UpdateRoleInfo();
    }

    public override void HandleRoomStateChanged(TRoom p)
    {
        UpdateRoleInfo();
        // Score and medic updates are skipped when BJModeLevel1 is set; otherwise the score is the
        // first entry of scores, or 0 when that list is empty.
        if(GameManager.Get().BJModeLevel1 == false)
        {
            // score
            scene.defense2Score.SetScore(room.isStarted,
                p.scores.Count == 0 ? 0 : p.scores[0]);

            // check player die!
            bool isDead = false;

            MyPlayerUnit player = scene.player;
            if (player != null) {
                MovableUnit unit = scene.GetUnitByID(player.id);
                if (unit != null && unit.Contains(UnitState.UNIT_STATE_DEAD, true)) {
                    isDead = true;
                }
            }

            // The medic panel is refreshed unless the local player's unit carries the dead state;
            // it is also refreshed when there is no local player or no unit for it.
            if (isDead == false) {
                scene.RefreshMedicPanel();
            }
        }
    }

    /// <summary>
    /// On Heroes EP2 stages 1 and 2, movement is limited to up and down.
    /// </summary>
    public override int[] GetAvailableMove()
    {
        Terrain2D tt = scene.terrain;
        if (tt != null &&
            (StoryModeConstants.IsHeroesEP2Stage1(tt.dataID) ||
             StoryModeConstants.IsHeroesEP2Stage2(tt.dataID))) {
            return DIRECTION_UP_DOWN;
        }

        return DIRECTION_ALL;
    }

    public override void RefreshGUI()
    {
        base.RefreshGUI();

        // Only Heroes EP2 stage 1 has a timer: its length comes from the map resource, and the
        // panel shows only in START state and outside an effect.
        if (StoryModeConstants.IsHeroesEP2Stage1(scene.terrain.dataID)) {
            ResourceMap map =
               ResourceManager.Get().getMapByID(scene.terrain.dataID);
            scene.progressPanel.SetTimer(map.time);
            scene.progressPanel.Set(!scene.isDuringEffect && room.state == Room.State.START, 1);
        }
    }

    public override void Update(float dt)
    {
        base.Update(dt);

        // The camera is pinned to the anchor object again every frame while the room is started
        // and no effect is running.
        if (scene.isDuringEffect == false && room.isStarted) {
            if (StoryModeConstants.IsHeroesEP2Stage1(scene.terrain.dataID) ||
                StoryModeConstants.IsHeroesEP2Stage2(scene.terrain.dataID) ||
                StoryModeConstants.IsHeroesEP2Stage5(scene.terrain.dataID)) {
                GameObject obj =
                   scene.terrain.GetMapObjectByName(FIXED_VIEW_OBJECT_NAME);

                scene.followCamera.SetFix(true, obj.transform.localPosition);
            }
        }

        if (StoryModeConstants.IsHeroesEP2Stage1(scene.terrain.dataID)) {
            // Clamped so a timer that runs below zero still shows 0.
            scene.progressPanel.UpdateProgress(Mathf.Max(0f, room.timer));
        }
    }

    private void UpdateRoleInfo()
    {
        // Role markers are updated only in WAITING or START_SOON; once the game starts, their last
        // animation stays.
        if (room.state != Room.State.WAITING && room.state != Room.State.START_SOON)
            return;

        if (room == null || room.troom == null)
            return;

        // Eleven slots, one for each role 0 to 10, the same range GetSkills switches on.
        int[] roles = new int[11];

        List<TPlayer> players = room.troom.players;
        for (int i = 0; i < players.Count; i++) {
            TPlayer p = players[i];

            int role = p.game.role;
            // A role outside 0 to 10 is counted as role 0.
            if (role < 0 || role >= roles.Length) {
                role = 0;
            }
            roles[role]++;
        }

        if (scene == null)
            return;

        var units = scene.units;
        for (int i = 0; i < units.Count; i++) {
            MovableUnit unit = units[i];
            if (unit == null)
                continue;

            // 플레이어
            if (unit.unitInfo.type != 1)
                continue;

            if (Constants.DF2_Role_Select_DataID.IsDF2RoleUnit(unit.resourceUnit) == false)
                continue;

            int type = Constants.DF2_Role_Select_DataID.UnitIDToRole(unit.resourceUnit);
            int cnt = roles[type];

            // Without a limit, any count of one or more shows SELECTED. With a limit, two players
            // on role 3 give cnt 2 and show DUPLICATED.
            if (_isNolimit) {
                if (cnt <= 0) {
                    unit.MakeSpecialAction(NOT_SELECTED, false);
                }
                else {
                    unit.MakeSpecialAction(SELECTED, false);
                }
            }
            else {
                if (cnt <= 0) {
                    unit.MakeSpecialAction(NOT_SELECTED, false);
                }
                else if (cnt == 1) {
                    unit.MakeSpecialAction(SELECTED, false);
                }
                else {
                    unit.MakeSpecialAction(DUPLICATED, false);
                }
            }
        }
    }

    /// <summary>
    /// Returns a two-slot skill array. While riding a vehicle that has partners, both slots are
    /// empty. Otherwise a started game uses the local player's role, and before the start skill 100
    /// is paired with the scene's one-shot skill.
    /// </summary>
    public override ResourceSkill[] GetSkills()
    {
        if (room.isStarted) {
            if (scene.player != null &&
                scene.player.vehicle != null &&
                scene.player.vehicle.partners.Count > 0) {
                return new ResourceSkill[2];
            }

            return GetSkills(room.myTPlayer.game.role);
        }

        return new[]
        {ResourceManager.Get().getSkillByID(100), scene.oneshotSkill};
    }

    /// <summary>
    /// Each case fills a primary and a secondary slot, where null means the slot is empty. Roles 1
    /// and 6 lose their second skill on terrains where CannotUseMoveSkill is true; role 1 also
    /// needs a Heroes terrain to get it.
    /// </summary>
    private ResourceSkill[] GetSkills(int role)
    {
        switch (role) {
            case 1:
                return new ResourceSkill[]
                    {
                        ResourceManager.Get().getSkillByID(1000),
                        StoryModeConstants.IsHeroes(scene.terrain.dataID) &&
                        StoryModeConstants.CannotUseMoveSkill(scene.terrain.dataID) == false
                            ? ResourceManager.Get().getSkillByID(1001)
                            : null
                    };
            case 2:
                return new ResourceSkill[]
                {ResourceManager.Get().getSkillByID(1030), null};
            case 3:
                return new ResourceSkill[]
                {ResourceManager.Get().getSkillByID(1010), null};
            case 4:
                return new ResourceSkill[]
                {ResourceManager.Get().getSkillByID(1020), null};
            case 5:
                return new ResourceSkill[]
                {ResourceManager.Get().getSkillByID(1040), null};
            case 6:
                return new ResourceSkill[]
                {
                    ResourceManager.Get().getSkillByID(1050),
                    StoryModeConstants.CannotUseMoveSkill(scene.terrain.dataID)
                        ? null
                        : ResourceManager.Get().getSkillByID(1052)
                };
            case 7:
                return new ResourceSkill[]
                {ResourceManager.Get().getSkillByID(1060), null};
            case 8:
                return new ResourceSkill[]
                {
                    ResourceManager.Get().getSkillByID(1071),
                    ResourceManager.Get().getSkillByID(1070)
                };
            case 9:
                // Role 9 has no primary skill. Its secondary is 1094 on Heroes terrains outside
                // Ep1, and 1090 everywhere else.
                bool bJSkill = StoryModeConstants.IsHeroes(scene.terrain.dataID) &&
                               StoryModeConstants.IsHeroesEp1(scene.terrain.dataID) == false;
                ResourceSkill[] array =
                {
                    null,
                    bJSkill ? ResourceManager.Get().getSkillByID(1094) : ResourceManager.Get().getSkillByID(1090)
                };
                return array;
            case 10:
                return new ResourceSkill[]
                {ResourceManager.Get().getSkillByID(1080), null};
            // Covers role 0 and any unlisted role, giving the same pair as before the game starts.
            default:
                return new ResourceSkill[]
                {ResourceManager.Get().getSkillByID(100), scene.oneshotSkill
                };
        }
    }


    /// <summary>
    /// Credits always play wait sound 3. Otherwise music changes only during an effect, and three
    /// stages are left without the waiting-story track.
    /// </summary>
    public override void PlayBGMNotStarted()
    {
        if (scene.duringCredits) {
            AudioController.PlayMusic(Constants.DF2_WAIT_STAGE_SOUND_NAME_3);
            return;
        }

        if (scene.isDuringEffect == false) {
            return;
        }

        if (StoryModeConstants.IsDF2EP3Stage4(scene.terrain.dataID) ||
            StoryModeConstants.IsHeroesEP1Stage3(scene.terrain.dataID) ||
            StoryModeConstants.IsHeroesEP2Stage5(scene.terrain.dataID)) {
            return;
        }

        AudioController.PlayMusic(Constants.DF2_WAIT_STAGE_SOUND_WAIT_STORY);
    }

    /// <summary>
    /// This mode never reports a unit as near a zombie.
    /// </summary>
    public override bool NearZombie(MovableUnit unit)
    {
        return false;
    }

    /// <summary>
    /// The skip button appears only during an effect and never in observer mode. The
    /// UseDefense2Skip flag allows it on any stage; otherwise only Heroes EP2 allows it.
    /// </summary>
    public override bool EnableSkipBtn()
    {
        if (scene.isDuringEffect == false)
            return false;

        if (scene.ObserverMode)
            return false;

        if(GameManager.Get().UseDefense2Skip) {
            return true;
        }

        return StoryModeConstants.IsHeroesEp2(scene.terrain.dataID);
    }

    public override void OnClickSkipBtn()
    {
        base.OnClickSkipBtn();
        // Tells the server through a custom event packet, then hides the skip-credit button.
        FireCustomEvent p_event = new FireCustomEvent();
        p_event.type = 69;
        ClientManager.SendPacket(lesiam.Packet.Type.FIRE_CUSTOMEVENT, p_event);
        scene.skipCreditBtn.SetActive(false);
    }

    /// <summary>
    /// The base values are filled first, then the mask is disabled and the range overwritten: -1 on
    /// DF2 EP3 and Heroes EP2, and 0.8 on every other terrain.
    /// </summary>
    public override void GetMaskInfo(ref float range, ref CircleMask.Type maskType, ref bool showQuad,
        ref bool enableMask)
    {
        base.GetMaskInfo(ref range, ref maskType, ref showQuad, ref enableMask);

        int dataID = scene.terrain.dataID;

        enableMask = false;
        if(StoryModeConstants.IsDF2EP3(dataID) ||
            StoryModeConstants.IsHeroesEp2(dataID))
            range = -1f;
        else
            range = 0.8f;
    }

    /// <summary>
    /// DF2 EP3 stage 1 counts as fixed view here too, but Update pins the camera only on Heroes EP2
    /// stages 1, 2 and 5.
    /// </summary>
    public override bool IsFixedView()
    {
        if (StoryModeConstants.IsDF2EP3Stage1(scene.terrain.dataID) ||
    StoryModeConstants.IsHeroesEP2Stage1(scene.terrain.dataID) ||
    StoryModeConstants.IsHeroesEP2Stage2(scene.terrain.dataID) ||
    StoryModeConstants.IsHeroesEP2Stage5(scene.terrain.dataID)) {
            return true;
        }
        else {
            return false;
        }
    }
}
