using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public partial class Scene_Game : Scene_Base
{
#if LEFT_OUT_HALF_CLASS // half of a decompiled iterator whose other half is missing; never created
	private sealed partial class fq : IEnumerator<object>, IDisposable, IEnumerator
	{
		public bool MoveNext()
		{
			switch (klp)
			{
			case 0:
				klp = -1;
				klr._isDuringDefense2Outro = true;
				// Anchor point of the outro animation. Every later camera target below is this
				// point plus a tile offset times 32.
				klm = new Vector3(2416f, 1360f);
				klm.z = Utility.GetZPos(klm.y);
				kln = Resources.Load(Module1.pq<string>(1254328739u), typeof(GameObject)) as GameObject;
				klr.IntroAnim = NGUITools.AddChild(klr.worldCanvas.gameObject, kln).GetComponent<Animator>();
				klr.IntroAnim.transform.localPosition = klm;
				// The z is overwritten after the animator is placed. Camera targets built from
				// this point therefore sit at -2000 rather than at the depth the animator uses.
				klm.z = -2000f;
				klr.followCamera.GetComponent<Camera>().orthographicSize = 166f;
				klr.HidePlayersOld();
				klq = new WaitForSeconds(2.5f);
				klp = 1;
				return true;
			case 1:
				klp = -1;
				// Targets tile (7, 11) from the anchor, raised by 16: 2416 + 224 = 2640 and 1360 +
				// 352 + 16 = 1728.
				klo = klm + new Vector3(7f, 11f) * 32f + new Vector3(0f, 16f);
				klr.followCamera.SetFix(true, klo);
				klq = new WaitForSeconds(2.5f);
				klp = 2;
				return true;
			case 2:
				klp = -1;
				ShakeCamera.Shake(5f, 0.5f);
				klq = new WaitForSeconds(0.5f);
				klp = 3;
				return true;
			case 3:
				klp = -1;
				klo = klm + new Vector3(7f, 4f) * 32f + new Vector3(0f, -10f);
				klr.followCamera.SetFix(true, klo);
				// The effect starts at the same point the camera has just been fixed to, so it
				// plays in view.
				klr.SetEffectStart(klm + new Vector3(7f, 4f) * 32f + new Vector3(0f, -10f), false);
				klq = new WaitForSeconds(3f);
				klp = 4;
				return true;
			case 4:
				klp = -1;
				ShakeCamera.Shake(5f, 0.5f);
				klq = new WaitForSeconds(0.5f);
				klp = 5;
				return true;
			case 5:
				klp = -1;
				klo = klm + new Vector3(7f, 10f) * 32f + new Vector3(0f, 16f);
				// The walk and the zoom both run over 3 seconds, but only 1 second passes before
				// the next step. The fix in step 6 therefore lands on the same target while the
				// move may still be running.
				klr.CameraWalking(klr.followCamera.transform.localPosition, klo, 3f);
				klr.CameraZoom(211f, 3f);
				klq = new WaitForSeconds(1f);
				klp = 6;
				return true;
			case 6:
				klp = -1;
				klr.followCamera.SetFix(true, klo);
				klq = new WaitForSeconds(3.5f);
				klp = 7;
				return true;
			case 7:
				klp = -1;
				Utility.SetActive(klr.defense2_ending, true);
				klq = new WaitForSeconds(0.5f);
				klp = 8;
				return true;
			case 8:
				klp = -1;
				Utility.SetActive(klr.defense2_ending, false);
				// This is called with false as the final step, after the ending object has been
				// shown for half a second and hidden again.
				klr.OnDefense2OutroEnd(false);
				return false;
			default:
				return false;
			}
		}

		[DebuggerHidden]
		public void Dispose()
		{
			klp = -1;
		}

		[DebuggerHidden]
		public void Reset()
		{
			// Reset is unsupported; restart the sequence by creating a new instance.
			throw CreateResetException();
		}

		internal static NotSupportedException CreateResetException()
		{
			return new NotSupportedException();
		}
	}
#endif

	private sealed class FadeIterator : IEnumerator<object>, IDisposable, IEnumerator
	{
		internal float from;

		internal TweenAlpha tween;

		internal float to;

		internal float time;

		internal Action action;

		internal int state;

		internal object current;

		internal float initialFrom;

		internal float initialTo;

		internal float initialTime;

		internal Action initialAction;

		internal Scene_Game owner;
		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return current;
			}
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return current;
			}
		}

		public bool MoveNext()
		{
			switch (state)
			{
			case 0:
				state = -1;
				// The overlay's alpha is set to the start value before it is activated, so it
				// never shows a single frame at a stale alpha.
				owner.black.alpha = from;
				Utility.SetActive(owner.black, true);
				// One frame passes before the tween is configured and restarted, which lets the
				// activation take effect first.
				current = WaitForFrameEnd();
				state = 1;
				return true;
			case 1:
				state = -1;
				tween = owner.black.GetComponent<TweenAlpha>();
				tween.from = from;
				tween.to = to;
				tween.duration = time;
				tween.ResetToBeginning();
				tween.PlayForward();
				// The wait matches the tween duration, so the callback runs when the fade should
				// have finished. A null action is skipped.
				current = WaitSeconds(time);
				state = 2;
				return true;
			case 2:
				state = -1;
				if (action != null)
				{
					action();
				}
				return false;
			default:
				return false;
			}
		}

		[DebuggerHidden]
		public void Dispose()
		{
			state = -1;
		}

		[DebuggerHidden]
		public void Reset()
		{
			throw CreateResetException();
		}

		internal static WaitForEndOfFrame WaitForFrameEnd()
		{
			return new WaitForEndOfFrame();
		}

		internal static WaitForSeconds WaitSeconds(float seconds)
		{
			return new WaitForSeconds(seconds);
		}

		internal static NotSupportedException CreateResetException()
		{
			return new NotSupportedException();
		}
	}

	private sealed class IceWallWarningIterator : IEnumerator<object>, IDisposable, IEnumerator
	{
		internal int level;

		internal int inset;

		internal int start;

		internal int rowEnd;

		internal int columnEnd;

		internal int flash;

		internal int row;

		internal int column;

		internal int state;

		internal object current;

		internal int initialLevel;

		internal Scene_Game owner;
		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return current;
			}
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return current;
			}
		}

		public bool MoveNext()
		{
			uint previousState = (uint)state;
			state = -1;
			switch (previousState)
			{
			case 0:
				// With no warning grid built, the sequence ends at once without yielding.
				if (owner._warnings == null)
				{
					return false;
				}
				// Each level trims two cells from every side of the warning grid, so level 1
				// starts at 0 and level 3 starts at 4. A level high enough that the start passes
				// the grid length makes both loops empty, and the sequence then just waits.
				inset = (level - 1) * 2;
				start = inset;
				rowEnd = GetLength(owner._warnings, 0) - inset;
				columnEnd = GetLength(owner._warnings, 1) - inset;
				flash = 0;
				break;
			case 1:
				flash = flash + 1;
				break;
			default:
				return false;
			}
			// The ring flashes three times, one second apart, then the sequence ends.
			if (flash >= 3)
			{
				return false;
			}
			for (row = start; row < rowEnd; row = row + 1)
			{
				for (column = start; column < columnEnd; column = column + 1)
				{
					// Only the outer two-cell band of the remaining square gets the trigger: the
					// first two and last two rows and columns. Example: level 2 on a 20x20 grid
					// gives bounds 2..17, so cells with row or column 2, 3, 16 or 17 fire.
					if (row <= start + 1 || row >= rowEnd - 2 || column <= start + 1 || column >= columnEnd - 2)
					{
						SetTrigger(owner._warnings[row, column], Module1.pp<string>(4133662261u));
					}
				}
			}
			current = WaitSeconds(1f);
			state = 1;
			return true;
		}

		[DebuggerHidden]
		public void Dispose()
		{
			state = -1;
		}

		[DebuggerHidden]
		public void Reset()
		{
			throw CreateResetException();
		}

		internal static int GetLength(Array array, int dimension)
		{
			return array.GetLength(dimension);
		}

		internal static void SetTrigger(Animator animator, string trigger)
		{
			animator.SetTrigger(trigger);
		}

		internal static WaitForSeconds WaitSeconds(float seconds)
		{
			return new WaitForSeconds(seconds);
		}

		internal static NotSupportedException CreateResetException()
		{
			return new NotSupportedException();
		}
	}

	private sealed class BombEffectIterator : IEnumerator<object>, IDisposable, IEnumerator
	{
		internal GameObject effect;

		internal GameSprite sprite;

		internal int id;

		internal int x;

		internal int y;

		internal int state;

		internal object current;

		internal int initialId;

		internal int initialX;

		internal int initialY;

		internal Scene_Game owner;
		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return current;
			}
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return current;
			}
		}

		public bool MoveNext()
		{
			uint previousState = (uint)state;
			state = -1;
			switch (previousState)
			{
			case 0:
			{
				effect = UnityEngine.Object.Instantiate<GameObject>(owner.bombEffectPrefab);
				SetParent(GetObjectTransform(effect), GetComponentTransform(owner.worldCanvas));
				SetActive(effect, true);
				sprite = effect.GetComponent<GameSprite>();
				// Only id 1 swaps in a different sprite and action; any other id keeps the
				// prefab's own animation.
				if (id != 0 && id == 1)
				{
					sprite.resourceSprite = ResourceManager.Get().GetSprite(Module1.ps<string>(2360070798u));
					sprite.actionName = Module1.ps<string>(3157632669u);
					sprite.Play(0);
				}
				// Tile coordinates become pixels at the tile centre, using 32-pixel tiles plus a
				// 16 offset. Y is flipped against the map height, so with y = 0 and a height of
				// 640 the origin lands at 624.
				float originX = x * 32 + 16;
				Rect mapBounds = owner.terrain.mapBounds;
				sprite.SetOriginPosition(new Vector3(originX, mapBounds.height - (y * 32 + 16)));
				current = new WaitForSeconds(0.2f);
				state = 1;
				return true;
			}
			case 1:
				// The effect lives for 0.2 seconds and is always destroyed here, after one yield.
				UnityEngine.Object.Destroy(effect);
				return false;
			default:
				return false;
			}
		}

		[DebuggerHidden]
		public void Dispose()
		{
			state = -1;
		}

		[DebuggerHidden]
		public void Reset()
		{
			throw CreateResetException();
		}

		internal static Transform GetObjectTransform(GameObject gameObject)
		{
			return gameObject.transform;
		}

		internal static Transform GetComponentTransform(Component component)
		{
			return component.transform;
		}

		internal static void SetParent(Transform child, Transform parent)
		{
			child.SetParent(parent);
		}

		internal static void SetActive(GameObject gameObject, bool active)
		{
			gameObject.SetActive(active);
		}

		internal static NotSupportedException CreateResetException()
		{
			return new NotSupportedException();
		}
	}

	private sealed class HideZombieAttackIterator : IEnumerator<object>, IDisposable, IEnumerator
	{
		internal int state;

		internal object current;

		internal Scene_Game owner;
		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return current;
			}
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return current;
			}
		}

		public bool MoveNext()
		{
			uint previousState = (uint)state;
			state = -1;
			switch (previousState)
			{
			case 0:
				// Hides the attack sprite 0.45 seconds after the sequence starts.
				current = WaitSeconds(0.45f);
				state = 1;
				return true;
			case 1:
				Utility.SetActive(owner.zombieAttackSprite, false);
				state = -1;
				return false;
			default:
				return false;
			}
		}

		[DebuggerHidden]
		public void Dispose()
		{
			state = -1;
		}

		[DebuggerHidden]
		public void Reset()
		{
			throw CreateResetException();
		}

		internal static WaitForSeconds WaitSeconds(float seconds)
		{
			return new WaitForSeconds(seconds);
		}

		internal static NotSupportedException CreateResetException()
		{
			return new NotSupportedException();
		}
	}

	private sealed class CameraToTargetDelayIterator : IEnumerator<object>, IDisposable, IEnumerator
	{
		internal int state;

		internal object current;

		internal Scene_Game owner;
		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return current;
			}
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return current;
			}
		}

		public bool MoveNext()
		{
			switch (state)
			{
			case 0:
				state = -1;
				// A short delay so that the camera re-centres on a later frame rather than in the
				// same one.
				current = WaitSeconds(0.01f);
				state = 1;
				return true;
			case 1:
				owner.SetCameraToTarget();
				state = -1;
				return false;
			default:
				return false;
			}
		}

		[DebuggerHidden]
		public void Dispose()
		{
			state = -1;
		}

		[DebuggerHidden]
		public void Reset()
		{
			throw CreateResetException();
		}

		internal static WaitForSeconds WaitSeconds(float seconds)
		{
			return new WaitForSeconds(seconds);
		}

		internal static NotSupportedException CreateResetException()
		{
			return new NotSupportedException();
		}
	}

#if LEFT_OUT_HALF_CLASS // half of a decompiled iterator whose other half is missing; never created
	private sealed partial class fw : IEnumerator<object>, IDisposable, IEnumerator
	{
		internal BoxCollider knq;

		internal string knr;

		internal DateTime kns;

		internal string knt;

		internal string knu;

		internal bool knv;

		internal Exception knw;

		internal float knx;

		internal int kny;

		internal object knz;

		internal Scene_Game koa;
		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return knz;
			}
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return knz;
			}
		}
	}
#endif
}
