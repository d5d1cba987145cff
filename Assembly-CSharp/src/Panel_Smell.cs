/*
 * Each frame, places indicator sprites on an ellipse around the screen centre, pointing from the
 * local player toward other player units chosen by smellMode. Mode 0 picks units with enemyTag 0,
 * and mode 1 also needs state bit 128. Mode 2 picks dead units whose enemyTag is not 1, and mode 3
 * picks only playerIDs in targetIds. AddTarget, RemoveTarget and ClearTarget change that list only
 * while in mode 3. Observers, shadowed units and nearby units get no indicator, and neither do
 * dead units outside mode 2.
 */
using System.Collections.Generic;
using lesiam;
using UnityEngine;

public class Panel_Smell : MonoBehaviour
{
    public static readonly int SMELL_MODE_DEFAULF = 0;
    public static readonly int SMELL_MODE_ICE = 1;
    public static readonly int SMELL_MODE_MEDIC = 2;
    public static readonly int SMELL_MODE_TARGET = 3;
    List<long> targetIds = new List<long>();
    public Scene_Game scene;
    public UISprite[] sprites;
    public int smellMode;

    public int TargetCounts()
    {
        return this.targetIds.Count;
    }

    public void OnEnable()
    {
        TweenAlpha.Begin(gameObject, 0.3f, 1f).from = 0f;
    }

    public void Update()
    {
        int shown = 0;
        MyPlayerUnit player = this.scene.player;
        for (int i = 0; i < this.scene.units.Count; i++)
        {
            MovableUnit unit = this.scene.units[i];
            if (unit == null)
            {
                continue;
            }
            PlayerUnit component = unit.GetComponent<PlayerUnit>();
            if (this.smellMode == SMELL_MODE_DEFAULF)
            {
                if (component == null || component == player || component.unitInfo.enemyTag != 0)
                {
                    continue;
                }
            }
            else if (this.smellMode == SMELL_MODE_ICE)
            {
                if (component == null || component == player || component.unitInfo.enemyTag != 0 || (component.unitInfo.state & 128) == 0)
                {
                    continue;
                }
            }
            else if (this.smellMode == SMELL_MODE_MEDIC)
            {
                if (component == null || component == player || !component.Contains(UnitState.UNIT_STATE_DEAD, true) || component.unitInfo.enemyTag == 1)
                {
                    continue;
                }
            }
            else if (this.smellMode == SMELL_MODE_TARGET)
            {
                if (component == null || component == player || !this.targetIds.Contains(component.unitInfo.playerID))
                {
                    continue;
                }
            }
            // A unit that is dead (outside mode 2) or shadowed is also dropped from targetIds in
            // every mode.
            if ((this.smellMode != SMELL_MODE_MEDIC && component.Contains(UnitState.UNIT_STATE_DEAD, true)) || component.Contains(UnitState.UNIT_STATE_SHADOW, true))
            {
                this.targetIds.Remove(component.unitInfo.playerID);
                continue;
            }
            if (this.ObserverCheck(component))
            {
                continue;
            }
            // At most sprites.Length indicators are shown, and units later in scene.units get none
            // once the sprites run out.
            if (shown >= this.sprites.Length)
            {
                break;
            }
            // Squared distances are compared, so 90000 hides units within 300 units, and 45000
            // hides medic targets within about 212 units.
            Vector3 f = component.transform.localPosition - player.transform.localPosition;
            if (this.smellMode == SMELL_MODE_MEDIC)
            {
                if (f.sqrMagnitude < 45000f)
                {
                    continue;
                }
            }
            else if (f.sqrMagnitude < 90000f)
            {
                continue;
            }
            // Angle is unsigned (0 to 180). The sign of the cross product's z turns it into -180
            // to 180, counterclockwise from +x. For example, f = (0, -100) gives cross.z = -100,
            // so -90, and the sprite sits at (0, -250).
            float angle = Vector3.Angle(Vector3.right, f);
            Vector3 cross = Vector3.Cross(Vector3.right, f);
            int sign;
            if (cross.z >= 0.0)
            {
                sign = 1;
            }
            else
            {
                sign = -1;
            }
            float signedAngle = angle * sign;
            Utility.SetActive(this.sprites[shown], true);
            Vector3 localPosition = new Vector3(Mathf.Cos(signedAngle / 180f * Mathf.PI) * 300f, Mathf.Sin(signedAngle / 180f * Mathf.PI) * 250f);
            // The rotation is reset before RotateAround so it does not pile up across frames. The
            // sprite then turns in place by signedAngle + 180.
            this.sprites[shown].transform.localRotation = Quaternion.identity;
            this.sprites[shown].transform.localPosition = localPosition;
            this.sprites[shown].transform.RotateAround(this.sprites[shown].transform.position, Vector3.forward, signedAngle + 180f);
            shown++;
        }
        // Sprites left over from this frame are hidden.
        for (; shown < this.sprites.Length; shown++)
        {
            Utility.SetActive(this.sprites[shown], false);
        }
    }

    /// <summary>
    /// Returns true, meaning skip, for a null unit or unitInfo, or when the playerID matches an id
    /// in the room's observer list.
    /// </summary>
    private bool ObserverCheck(PlayerUnit unit)
    {
        if (unit == null || unit.unitInfo == null)
        {
            return true;
        }
        long playerID = unit.unitInfo.playerID;
        List<TPlayer> observers = Scene_Game.Get().room.troom.observers;
        for (int num = 0; num < observers.Count; num++)
        {
            if (observers[num].id == playerID)
            {
                return true;
            }
        }
        return false;
    }

    public void AddTarget(long targetId)
    {
        if (this.smellMode == SMELL_MODE_TARGET)
        {
            // Duplicates are not checked, so an id added twice counts twice in TargetCounts and
            // needs two RemoveTarget calls.
            this.targetIds.Add(targetId);
        }
    }

    public void RemoveTarget(long targetId)
    {
        if (smellMode == SMELL_MODE_TARGET && this.targetIds.Contains(targetId))
        {
            this.targetIds.Remove(targetId);
        }
    }

    public void ClearTarget()
    {
        if (this.smellMode != SMELL_MODE_TARGET)
        {
            return;
        }
        this.targetIds.Clear();
    }
}
