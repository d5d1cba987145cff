/*
 * Keeps the scene's roster of movable units and handles a few in-game reactions. Units live in
 * both a list and an id-keyed dictionary, which AddUnit and RemoveUnit keep in step. A joining
 * unit replaces any unit with the same id, and then couple pairings are refreshed and boss HP may
 * be shown. Room events are forwarded first, and only warning or animation-end events end the
 * current animation.
 */
using DG.Tweening;
using lesiam;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class Scene_Game : Scene_Base
{
    public void HandleClientGameEvent(Constants.ClientGameEvent e, string[] param)
    {
        this.room.HandleClientGameEvent(e, param);
        Constants.ClientGameEvent clientGameEvent = e;
        // The room sees every event. Only SET_WARNING and ANIMATION_END go on to end the scene's
        // animation.
        if (clientGameEvent != Constants.ClientGameEvent.SET_WARNING && clientGameEvent != Constants.ClientGameEvent.ANIMATION_END)
        {
            return;
        }
        this.EndAnimation();
    }

    public void ShowCritical()
    {
        Utility.SetActive(this.criticalSprite, true);
        this.criticalSprite.alpha = 0.8f;
        TweenScale tweenScale = this.criticalSpriteTweenScale;
        // Resetting before PlayForward makes a repeated critical restart both tweens from their
        // beginning.
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();
        TweenAlpha tweenAlpha = this.criticalSpriteTweenAlpha;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
    }

    private void HandleUnitJoined(TUnit tUnit)
    {
        MovableUnit unitById = this.GetUnitByID(tUnit.id);
        if (unitById != null)
        {
            // The old unit with this id leaves both collections and is destroyed before the new
            // one is created, so one id never maps to two live units.
            this.RemoveUnit(unitById);
            unitById.destroy();
        }
        unitById = this.CreateUnit((UnitType)tUnit.unitType, tUnit);
        this.UpdateCoupleList();
        // The start sound plays only before the room has started, and never in mode 18.
        if (this.room.mode != 18 && !this.room.isStarted)
        {
            AudioController.Play("sfx_raid_start");
        }
        ResourceUnit unitByID = ResourceManager.Get().getUnitByID(unitById.resourceUnit);
        // A unit with no resource entry skips the boss check.
        if (unitByID == null)
        {
            return;
        }
        if (unitByID.isBoss)
        {
            this.ShowBossHp();
        }
    }

    private void KickVoteAnswer(int answer)
    {
        // The flag is set before the packet is built, whatever the send does.
        this._kickVoteAnswered = true;
        Packet packet = new Packet();
        packet.type = Packet.Type.FireCustomEvent;
        FireCustomEvent fireCustomEvent = new FireCustomEvent();
        fireCustomEvent.type = 15;
        List<int> data = fireCustomEvent.data;
        int item;
        // An answer of 1 is sent as 0, and any other value is sent as 1. It is the only data item
        // of custom event 15.
        if (answer == 1)
        {
            item = 0;
        }
        else
        {
            item = 1;
        }
        data.Add(item);
        Utility.AppendValue(packet, fireCustomEvent);
        ClientManager.SendPacket(packet, true);
    }

    public void CreateMPU()
    {
        GameObject playerObject = UnityEngine.Object.Instantiate<GameObject>(this.myPlayerPrefab);
        MyPlayerUnit unit = playerObject.GetComponent<MyPlayerUnit>();
        NRaycaster raycaster = playerObject.GetComponent<NRaycaster>();
        raycaster.cam = this.worldCanvas.worldCamera;
        playerObject.SetActive(true);
        this.player = unit;
        // The new player is stored both on the scene and on the GameManager.
        GameManager.Get().myPlayerUnit = this.player;
    }

    private void AddUnit(MovableUnit unit)
    {
        // Each collection is checked on its own, so a unit that is listed but missing from the
        // dictionary still gets its dictionary entry.
        if (!this.units.Contains(unit))
        {
            this.units.Add(unit);
        }
        if (!this.dicUnits.ContainsKey(unit.id))
        {
            this.dicUnits.Add(unit.id, unit);
        }
    }

    private void RemoveUnit(MovableUnit unit)
    {
        if (this.units.Contains(unit))
        {
            this.units.Remove(unit);
        }
        if (this.dicUnits.ContainsKey(unit.id))
        {
            this.dicUnits.Remove(unit.id);
        }
    }

    private void ClearUnits()
    {
        int i = 0;
        while (i < this.units.Count)
        {
            MovableUnit movableUnit = this.units[i];
            // The local player and null entries are not destroyed, but the Clear calls below still
            // drop them.
            if (movableUnit != this.player && movableUnit != null)
            {
                PlayerUnit playerUnit = movableUnit as PlayerUnit;
                if (playerUnit != null && playerUnit.pet != null)
                {
                    playerUnit.pet.destroy();
                }
                movableUnit.destroy();
            }
            i++;
        }
        this.units.Clear();
        this.dicUnits.Clear();
    }

    private void UpdateCoupleList()
    {
        List<long> list = this.room.troom.GetCoupleList();
        for (int j = 0; j < this.coupleList.Count; j++)
        {
            Scene_Game.Couple couple = this.coupleList[j];
            if (couple.effect == null)
            {
                this.coupleList.RemoveAt(j);
                // Stepping j back after RemoveAt stops the next couple from being skipped.
                j--;
            }
        }
        // The list holds flat id pairs. For example, [5, 9, 12] yields the pair (5, 9), and 12 is
        // ignored.
        for (int i = 0; i + 1 < list.Count; i += 2)
        {
            long playerId1 = list[i];
            long playerId2 = list[i + 1];
            MovableUnit unitByPlayerID = null;
            MovableUnit unitByPlayerID2 = null;
            if (this.player != null)
            {
                unitByPlayerID = this.GetUnitByPlayerID(playerId1);
                unitByPlayerID2 = this.GetUnitByPlayerID(playerId2);
            }
            if (unitByPlayerID != null && unitByPlayerID2 != null)
            {
                bool exists = false;
                for (int k = 0; k < this.coupleList.Count; k++)
                {
                    // Only the first unit is compared against both slots. A new couple starts with
                    // a null effect.
                    if (this.coupleList[k].player1 == unitByPlayerID || this.coupleList[k].player2 == unitByPlayerID)
                    {
                        exists = true;
                        break;
                    }
                }
                if (!exists)
                {
                    this.coupleList.Add(new Scene_Game.Couple(unitByPlayerID, unitByPlayerID2, null));
                }
            }
        }
    }
}
