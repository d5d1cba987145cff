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

	private sealed class fr : IEnumerator<object>, IDisposable, IEnumerator
	{
		internal float from;

		internal TweenAlpha klt;

		internal float to;

		internal float time;

		internal Action action;

		internal int klu;

		internal object klv;

		internal float klw;

		internal float klx;

		internal float kly;

		internal Action klz;

		internal Scene_Game kma;
		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return klv;
			}
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return klv;
			}
		}

		public bool MoveNext()
		{
			switch (klu)
			{
			case 0:
				klu = -1;
				// The overlay's alpha is set to the start value before it is activated, so it
				// never shows a single frame at a stale alpha.
				kma.black.alpha = from;
				Utility.SetActive(kma.black, true);
				// One frame passes before the tween is configured and restarted, which lets the
				// activation take effect first.
				klv = WaitForFrameEnd();
				klu = 1;
				return true;
			case 1:
				klu = -1;
				klt = kma.black.GetComponent<TweenAlpha>();
				klt.from = from;
				klt.to = to;
				klt.duration = time;
				klt.ResetToBeginning();
				klt.PlayForward();
				// The wait matches the tween duration, so the callback runs when the fade should
				// have finished. A null action is skipped.
				klv = WaitSeconds(time);
				klu = 2;
				return true;
			case 2:
				klu = -1;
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
			klu = -1;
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

	private sealed class fs : IEnumerator<object>, IDisposable, IEnumerator
	{
		internal int level;

		internal int kme;

		internal int kmf;

		internal int kmg;

		internal int kmh;

		internal int kmi;

		internal int kmj;

		internal int kmk;

		internal int kml;

		internal object kmm;

		internal int kmn;

		internal Scene_Game kmo;
		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return kmm;
			}
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return kmm;
			}
		}

		public bool MoveNext()
		{
			uint state = (uint)kml;
			kml = -1;
			switch (state)
			{
			case 0:
				// With no warning grid built, the sequence ends at once without yielding.
				if (kmo._warnings == null)
				{
					return false;
				}
				// Each level trims two cells from every side of the warning grid, so level 1
				// starts at 0 and level 3 starts at 4. A level high enough that the start passes
				// the grid length makes both loops empty, and the sequence then just waits.
				kme = (level - 1) * 2;
				kmf = kme;
				kmg = GetLength(kmo._warnings, 0) - kme;
				kmh = GetLength(kmo._warnings, 1) - kme;
				kmi = 0;
				break;
			case 1:
				kmi = kmi + 1;
				break;
			default:
				return false;
			}
			// The ring flashes three times, one second apart, then the sequence ends.
			if (kmi >= 3)
			{
				return false;
			}
			for (kmj = kmf; kmj < kmg; kmj = kmj + 1)
			{
				for (kmk = kmf; kmk < kmh; kmk = kmk + 1)
				{
					// Only the outer two-cell band of the remaining square gets the trigger: the
					// first two and last two rows and columns. Example: level 2 on a 20x20 grid
					// gives bounds 2..17, so cells with row or column 2, 3, 16 or 17 fire.
					if (kmj <= kmf + 1 || kmj >= kmg - 2 || kmk <= kmf + 1 || kmk >= kmh - 2)
					{
						SetTrigger(kmo._warnings[kmj, kmk], Module1.pp<string>(4133662261u));
					}
				}
			}
			kmm = WaitSeconds(1f);
			kml = 1;
			return true;
		}

		[DebuggerHidden]
		public void Dispose()
		{
			kml = -1;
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

	private sealed class ft : IEnumerator<object>, IDisposable, IEnumerator
	{
		internal GameObject kmt;

		internal GameSprite kmu;

		internal int id;

		internal int x;

		internal int y;

		internal int kmv;

		internal object kmw;

		internal int kmx;

		internal int kmy;

		internal int kmz;

		internal Scene_Game kna;
		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return kmw;
			}
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return kmw;
			}
		}

		public bool MoveNext()
		{
			uint state = (uint)kmv;
			kmv = -1;
			switch (state)
			{
			case 0:
			{
				kmt = UnityEngine.Object.Instantiate<GameObject>(kna.bombEffectPrefab);
				SetParent(GetObjectTransform(kmt), GetComponentTransform(kna.worldCanvas));
				SetActive(kmt, true);
				kmu = kmt.GetComponent<GameSprite>();
				// Only id 1 swaps in a different sprite and action; any other id keeps the
				// prefab's own animation.
				if (id != 0 && id == 1)
				{
					kmu.resourceSprite = ResourceManager.Get().GetSprite(Module1.ps<string>(2360070798u));
					kmu.actionName = Module1.ps<string>(3157632669u);
					kmu.Play(0);
				}
				GameSprite gameSprite = kmu;
				// Tile coordinates become pixels at the tile centre, using 32-pixel tiles plus a
				// 16 offset. Y is flipped against the map height, so with y = 0 and a height of
				// 640 the origin lands at 624.
				float originX = x * 32 + 16;
				Rect mapBounds = kna.terrain.mapBounds;
				gameSprite.SetOriginPosition(new Vector3(originX, mapBounds.height - (y * 32 + 16)));
				kmw = new WaitForSeconds(0.2f);
				kmv = 1;
				return true;
			}
			case 1:
				// The effect lives for 0.2 seconds and is always destroyed here, after one yield.
				UnityEngine.Object.Destroy(kmt);
				return false;
			default:
				return false;
			}
		}

		[DebuggerHidden]
		public void Dispose()
		{
			kmv = -1;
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

	private sealed class fu : IEnumerator<object>, IDisposable, IEnumerator
	{
		internal int kng;

		internal object knh;

		internal Scene_Game kni;
		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return knh;
			}
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return knh;
			}
		}

		public bool MoveNext()
		{
			uint state = (uint)kng;
			kng = -1;
			switch (state)
			{
			case 0:
				// Hides the attack sprite 0.45 seconds after the sequence starts.
				knh = WaitSeconds(0.45f);
				kng = 1;
				return true;
			case 1:
				Utility.SetActive(kni.zombieAttackSprite, false);
				kng = -1;
				return false;
			default:
				return false;
			}
		}

		[DebuggerHidden]
		public void Dispose()
		{
			kng = -1;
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

	private sealed class fv : IEnumerator<object>, IDisposable, IEnumerator
	{
		internal int knl;

		internal object knm;

		internal Scene_Game knn;
		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return knm;
			}
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return knm;
			}
		}

		public bool MoveNext()
		{
			switch (knl)
			{
			case 0:
				knl = -1;
				// A short delay so that the camera re-centres on a later frame rather than in the
				// same one.
				knm = WaitSeconds(0.01f);
				knl = 1;
				return true;
			case 1:
				knn.SetCameraToTarget();
				knl = -1;
				return false;
			default:
				return false;
			}
		}

		[DebuggerHidden]
		public void Dispose()
		{
			knl = -1;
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
