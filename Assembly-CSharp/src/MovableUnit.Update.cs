/*
 * Per-frame update that acts only once a resource unit is set, runs shared work, then picks
 * in-camera or out-of-camera work by whether the unit's position lies inside the game camera's
 * rectangle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class MovableUnit : UnitBase, EventListener
{
    public virtual void Update()
    {
        if (_resourceUnit != null)
        {
            // With ignoreUpdate set on the resource unit, updates stop once _updated is true.
            if (_resourceUnit.ignoreUpdate && _updated)
                return;
            CommonUpdate();
            if (Scene_Game.Get().curCameraRect.Contains(PositionOf(transform)))
                InCameraUpdate();
            else
                OutCameraUpdate();
            gamePosition = gamePosition;
        }
    }
}
