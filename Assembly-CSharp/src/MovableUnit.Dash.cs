/*
 * Runs a dash skill as a coroutine and holds a small helper that mirrors a sprite. The dash ends
 * early if the unit is already dashing, is a corpse or is inactive. For the local player it turns
 * input off. It then waits for any current move to end, stops the unit and sets the dash speed
 * ratio. Next it issues one move per dash step, then places a pooled companion effect and waits
 * out the final delay. Last, it resets the dash flags, the speed ratio and the coroutine handle,
 * and gives control back.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.EventSystems;
using lesiam;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class MovableUnit : UnitBase, EventListener
{
	/// <summary>
	/// Waits for end of frame before applying the yaw: 180 mirrors the sprite and 0 restores it. A
	/// null sprite exits at once without waiting.
	/// </summary>
	private static IEnumerator flipSprite(MonoBehaviour sprite, bool value)
	{
		if (sprite == null)
		{
			yield break;
		}
		yield return new WaitForEndOfFrame();
		sprite.transform.localRotation = Quaternion.Euler(new Vector3(0f, value ? 180f : 0f, 0f));
	}

	private IEnumerator dash(ResourceSkill skill)
	{
		// These guards end the coroutine before any dash state or controller setting is touched.
		if (this.isDashing)
		{
			yield break;
		}
		if (this.isCorpse)
		{
			yield break;
		}
		if (!Utility.IsActive(this.gameObject))
		{
			yield break;
		}
		if (!this.isActiveAndEnabled)
		{
			yield break;
		}
		// For the local player, input is disabled and any held click key is cleared, so input
		// cannot start moves during the dash.
		if (this.isMe)
		{
			Scene_Game.Get().SetController(false);
			GameManager.Get().controller.clickingKey = -1;
		}
		// Any move already in progress finishes before stop() runs and the dash flag is set.
		while (this.isMoving)
		{
			yield return new WaitForEndOfFrame();
		}
		this.stop();
		this._isDashing = true;
		yield return new WaitForSeconds(skill.dashStartDelay);

		if (!skill.dashSoundOff && !Utility.IsNullOrEmpty(skill.shotSound))
		{
			AudioController.Play(skill.shotSound);
		}

		if (this._dashPool == null)
		{
			this._dashPool = PoolManager.Pools["battle_object"];
		}
		Transform dash_companion = this._dashPool.Spawn("companion_dash_sprite_default");
		if (dash_companion != null)
		{
			Animator companion_dash_Animator = dash_companion.GetComponent<Animator>();
			if (companion_dash_Animator != null)
			{
				companion_dash_Animator.SetTrigger("aniRun");
				companion_dash_Animator.transform.position = this.groundPosition;
				Vector3 companion_dash_Position = companion_dash_Animator.transform.position;
				// Unless the unit faces down (y == -1), the start effect is shifted one unit along
				// z.
				if (this.gameDirection.y != -1f)
				{
					companion_dash_Animator.gameObject.transform.position = new Vector3(companion_dash_Position.x, companion_dash_Position.y, companion_dash_Position.z + 1f);
				}
			}
		}
		// The dash speed is applied as a velocity ratio, and it is reset to 1 at the end.
		this._dashVelocityRatio = skill.dashSpeed;

		if (skill.dashStartTurnBack)
		{
			this.gameDirection = -this.gameDirection;
			yield return new WaitForEndOfFrame();
		}
		this.trailEnabled = true;

		// Each step issues one go() in the current direction and waits until that move ends. For
		// example, a dashRange of 3 gives up to three moves. Clearing _isDashing stops the loop
		// before the next step.
		for (int dashCount = 0; dashCount < skill.dashRange; dashCount++)
		{
			if (!this._isDashing)
			{
				break;
			}
			this.go(this.gameDirection);
			while (this.isMoving)
			{
				// Input is disabled again on every frame of each move.
				if (this.isMe)
				{
					Scene_Game.Get().SetController(false);
				}
				yield return new WaitForEndOfFrame();
			}
		}

		this.trailEnabled = false;
		if (!this._sprite.HasAction("dash"))
		{
			if (this._sprite != null)
			{
				this._sprite.Stop();
			}
			if (this._transparentSprite != null)
			{
				this._transparentSprite.Stop();
			}
		}

		Transform final_companion = this._dashPool.Spawn("companion_dash_sprite_default");
		if (final_companion != null)
		{
			Animator final_companion_Animator = final_companion.GetComponent<Animator>();
			if (final_companion_Animator != null)
			{
				final_companion_Animator.gameObject.transform.position = this.groundPosition;
				// Facing left puts the final effect 42 units to the left, unrotated. Facing right
				// puts it 42 units to the right and mirrors it. Up and down use ground position,
				// with down shifted +1 on z. Directions are matched exactly, so any other vector
				// gets no trigger.
				if (this.gameDirection.x == -1f)
				{
					final_companion_Animator.SetTrigger("aniRun");
					final_companion_Animator.gameObject.transform.position += new Vector3(-42f, 0f, 0f);
					final_companion_Animator.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
				}
				else if (this.gameDirection.x == 1f)
				{
					final_companion_Animator.SetTrigger("aniAttack");
					final_companion_Animator.gameObject.transform.position += new Vector3(42f, 0f, 0f);
					final_companion_Animator.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
				}
				else if (this.gameDirection.y == 1f)
				{
					final_companion_Animator.SetTrigger("aniRun");
				}
				else if (this.gameDirection.y == -1f)
				{
					final_companion_Animator.SetTrigger("aniStop");
					Vector3 final_companion_Position = final_companion_Animator.gameObject.transform.position;
					final_companion_Animator.gameObject.transform.position = new Vector3(final_companion_Position.x, final_companion_Position.y, final_companion_Position.z + 1f);
				}
			}
		}

		if (skill.dashTurnBack)
		{
			this.gameDirection = -this.gameDirection;
			yield return new WaitForEndOfFrame();
		}
		// This flag is true only while the final delay runs.
		this._isDashFinalDelay = true;
		yield return new WaitForSeconds(skill.dashFinalDelay);
		this._isDashFinalDelay = false;
		this._dashPool.Despawn(dash_companion, true);
		this._dashPool.Despawn(final_companion, true);
		// Clearing _dashCoroutine lets a new dash start, and input comes back only after all dash
		// state is reset.
		this._dashVelocityRatio = 1f;
		this._isDashing = false;
		this._dashCoroutine = null;
		if (this.isMe)
		{
			Scene_Game.Get().SetController(true);
		}
	}
}
