/*
 * Moves a unit one step and keeps its sprite and wing animations in line with its state. go
 * accepts a step only when the unit is free to move, then marks it moving and starts playback;
 * stop clears the step and decides whether playback halts. handleStatusUpdated picks the sprite
 * action: box or ice state first, then a running special action, then a facing derived from
 * gameDirection with flip flags and a wing offset. SetSpriteAction and setWingAction send action
 * names to the transparent copy whenever the main sprite or wing is inactive.
 */
using UnityEngine;

public partial class MovableUnit : UnitBase, EventListener
{
    /// <summary>
    /// Returns true only when the step is accepted; a step already under way, or pushing without
    /// dashing, refuses it.
    /// </summary>
    public virtual bool go(Vector2 dir){
        if (isMoving) return false;
        if (isPushing && isDashing == false) return false;

        // Starting a step cancels any spin and its coroutine.
        if (_isSpinning){
            _isSpinning = false;
            StopCoroutine(_spinCoroutine);
        }

        Terrain2D terrain = Scene_Game.Get().terrain;

        // The terrain check runs only for self-driven moves that repeat the current
        // inputDirection; a changed direction or a move driven by another unit skips it.
        if (_isMovingByOther == false) {
            if (inputDirection.x == dir.x && inputDirection.y == dir.y) {
                if (terrain.IsMovable(this, dir) == false) {
                    return false;
                }
            }
        }

        isMoving = true;
        gameDirection = dir;

        if (_sprite != null) _sprite.Play();
        if (_transparentSprite != null) _transparentSprite.Play();

        if (_playerUnit != null)
            _playerUnit.lastMoveTime = Time.time;

        // The moving flag and the UNIT_STATE_MOVING state are set together here and both dropped
        // again in stop.
        Add(UnitState.UNIT_STATE_MOVING);

        return true;
    }
    /// <summary>
    /// Idle sprites and resource sprites with an attack_command action get Play(-1) and return;
    /// dashing, a movement delay or a running death action leave playback untouched; only the
    /// remaining cases call Stop.
    /// </summary>
    public virtual void stop(){
        moveRatio = 0;

        Remove(UnitState.UNIT_STATE_MOVING);

        if (_sprite.isIdle) {
            if (_sprite != null) {
                _sprite.Play(-1);
            }

            if (_transparentSprite != null) {
                _transparentSprite.Play(-1);
            }

            return;
        }

        if (_sprite.resourceSprite != null && _sprite.resourceSprite.hasAction("attack_command")) {
            if (_sprite != null) {
                _sprite.Play(-1);
            }

            if (_transparentSprite != null) {
                _transparentSprite.Play(-1);
            }

            return;
        }

        if (_sprite == null) return;

        if (isDashing) return;

        if (isMovingDelay) return;

        if (duringSpecialAction) {
            if (_specialActionName == "death") {
                return;
            }
        }

        _sprite.Stop();
        if (_transparentSprite != null) {
            _transparentSprite.Stop();
        }
    }
    public virtual void handleEvent(GameEvent e) { }

    protected virtual void handleStatusUpdated(){
        if (_sprite == null) return;
        if (_shadowSprite == null) return;

        // A pet standing still outside its Idle state keeps whatever animation it already has.
        PetUnit petUnit = this as PetUnit;
        if (petUnit != null && isMoving == false && petUnit.petState != E_PetState.Idle) {
            return;
        }

        bool bFlippedByX = false;
        bool bFlippedByY = false;
        Vector2 dir;

        // Box or ice state overrides everything and forces the death action before any direction
        // is considered.
        if (Contains(UnitState.UNIT_STATE_BOX, true) || Contains(UnitState.UNIT_STATE_ICE, true))
        {
            SetSpriteAction("death");
            _specialActionName = "death";

            if (_wing != null && _transparentWing != null)
            {
                _transparentWing.transform.localPosition = _wing.transform.localPosition;
            }
            return;
        }

        //Effect Action(Sub) have a Highest Priority
        if (duringSpecialAction && _specialActionName != null)
        {
            isMovingDelay = false;

            // A special action the sprite lacks falls back to the attack command action.
            if (sprite.HasAction(_specialActionName) == false)
            {
                _specialActionName = Constants.ACTION_NAME_ATTACK_COMMAND;
            }

            SetSpriteAction(_specialActionName);

            // Only special actions other than the attack command are set to play once and flagged
            // with isEffectActionStart.
            if (_sprite.playOnce == false)
            {
                if (_specialActionName.Equals(Constants.ACTION_NAME_ATTACK_COMMAND) == false)
                {
                    _sprite.playOnce = true;
                    isEffectActionStart = true;
                }
            }
            return;
        }
        else if (effectAction)
        {
            //Press Effect
            //Just Release by wall
            duringSpecialAction = false;
            // An effect action ends here as soon as no special action is running.
            effectAction = false;
        }

        dir = gameDirection;

        // With no direction yet the unit faces up.
        if (dir == Vector2.zero) {
            dir = Vector2.up;
        }
        else if (_resourceUnit != null && _resourceUnit.autoMoveDir.sqrMagnitude > 0f) {
            // Units with an auto-move direction face the opposite way, e.g. autoMoveDir (0,1)
            // gives dir (0,-1).
            if (_resourceUnit.autoMoveDir == Vector2.up) {
                dir = Vector2.down;
            }
            else if (_resourceUnit.autoMoveDir == Vector2.down) {
                dir = Vector2.up;
            }
            else if (_resourceUnit.autoMoveDir == Vector2.left) {
                dir = Vector2.right;
            }
            else if (_resourceUnit.autoMoveDir == Vector2.right) {
                dir = Vector2.left;
            }
        }

        // Exactly up is drawn as down with the Y flip set: (0,1) becomes (0,-1), so the Down
        // branch below picks the action.
        if (dir == Vector2.up) {
            bFlippedByY = true;
            dir *= -1;
        }

        // Horizontal facing wins whenever |x| exceeds 0.5, e.g. (0.7,0.7) picks Right; left flips
        // X opposite to the GameManager setting.
        if (dir.x > 0.5f) {
            bFlippedByX = GameManager.Get().FlipSpriteDirection;
            SetSpriteAction(GetActionName(_sprite, ActionDirection.Right, true, true));

            if (_wing != null) {
                if (_wing.resourceSprite != null) {
                    setWingAction(GetActionName(_wing, ActionDirection.Right, true, true));
                }   
            }
        }
        else if (dir.x < -0.5f) {
            bFlippedByX = !GameManager.Get().FlipSpriteDirection;
            SetSpriteAction(GetActionName(_sprite, ActionDirection.Left, true, true));

            if (_wing != null) {
                if (_wing.resourceSprite != null) {
                    setWingAction(GetActionName(_wing, ActionDirection.Left, true, true));
                }   
            }
        }
		else
        {
			if (dir.y > 0.5f) {
				SetSpriteAction(GetActionName(_sprite, ActionDirection.Up, true, true));

				if (_wing != null) {
					if (_wing.resourceSprite != null) {
						setWingAction(GetActionName(_wing, ActionDirection.Up, true, true));
					}   
				}
			}
			else if (dir.y < -0.5f) {
				SetSpriteAction(GetActionName(_sprite, ActionDirection.Down, true, true));

				if (_wing != null) {
					if (_wing.resourceSprite != null) {
						setWingAction(GetActionName(_wing, ActionDirection.Down, true, true));
					}   
				}
			}
		}

        // The X flip goes to the sprite and the Y flip to the wing.
        makeSpriteFlip = bFlippedByX;
        makeWingFlip = bFlippedByY;

	if (_wing != null)
        {
	    UnityEngine.Transform wingTransform = _wing.transform;

	    float xPos = 0;

	    float yPos;
	    // Wing height uses the moving offset while moving or in a movement delay, otherwise the
	    // stop offset.
	    if (isMoving || isMovingDelay) {
		yPos = _resourceUnit.wingOffsetMovingY;
	    }
	    else {
		yPos = _resourceUnit.wingOffsetStopY;
	    }

	    float zPos;
	    // Spin attack wing actions take a negative SPIN_TERM depth; any other action takes it
	    // positive.
	    if (ObjectUtil.ActionName_SpinAttackWing.Equals(_wing.actionName) || ObjectUtil.ActionName_SpinAttackWingWithArrow.Equals(_wing.actionName))
	    {
		zPos = -SPIN_TERM;   
	    }
	    else
	    {
		zPos = SPIN_TERM;
	    }

	    wingTransform.localPosition = new Vector3(xPos, yPos, zPos);
        }

        // The transparent wing copies the wing's position so both stay aligned.
        if (_transparentWing != null) {
            _transparentWing.transform.localPosition = _wing.transform.localPosition;
        }
    }


    #region < For Special Action >

    /// <summary>
    /// An inactive main sprite leaves its own action name unchanged; only the transparent copy
    /// receives the name.
    /// </summary>
    public void SetSpriteAction(string actionName) {
        if (Utility.IsActive(_sprite) == false) {
            if (_transparentSprite != null) {
                _transparentSprite.actionName = actionName;
            }
            
            return;
        }

        _sprite.actionName = actionName;
    }

    /// <summary>
    /// Unlike SetSpriteAction, this also starts playback on whichever wing receives the name.
    /// </summary>
    protected void setWingAction(string actionName) {
        if (Utility.IsActive(_wing) == false) {
            if (_transparentWing != null) {
                _transparentWing.actionName = actionName;
                _transparentWing.Play();
            }
            
            return;
        }
        
        _wing.actionName = actionName;
        _wing.Play();
    }


    #endregion
}
