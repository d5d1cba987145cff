/*
 * Provides static accessors that Scene_Game uses to read packet, unit, room, move and result
 * fields, to query Unity input, time, camera and prefs, and to drive PathologicalGames spawn
 * pools, together with the scene's small nested types and timed coroutine state machines. Each
 * iterator keeps its progress in a state integer. MoveNext reads the old state, sets it to -1
 * before doing any work, then either yields a wait object and stores the next state, or returns
 * false, so a finished or disposed iterator stays finished. An instance starts in state 0, the
 * field default, because its constructor is empty, so its fields must be assigned before the first
 * MoveNext. The iterators reach back into the scene through owner, reading its particles, warning
 * animators, pools and camera and calling its methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using lesiam;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class Scene_Game : Scene_Base
{
	/// <summary>
	/// Unlike Destroy, DestroyImmediate removes the object at once rather than at the end of the
	/// current frame.
	/// </summary>
	internal static void DestroyObjectImmediate(UnityEngine.Object target)
	{
		UnityEngine.Object.DestroyImmediate(target);
	}

	internal static Packet.Type GetPacketType(Packet packet)
	{
		return packet.type;
	}

	internal static TUnit GetWelcomeUnit(WelcomeField field)
	{
		return field.me;
	}

	internal static List<float> GetUnitPosition(TUnit unit)
	{
		return unit.position;
	}

	internal static long GetUnitId(TUnit unit)
	{
		return unit.id;
	}

	/// <summary>
	/// Uses Unity's implicit bool conversion, which is false both for null and for an object that
	/// has been destroyed while its managed reference remains.
	/// </summary>
	internal static bool ObjectExists(UnityEngine.Object target)
	{
		return target;
	}

	internal static int GetUnitType(TUnit unit)
	{
		return unit.type;
	}

	internal static List<long> GetCouplePairs(TRoom room)
	{
		return room.couplePairs;
	}

	/// <summary>
	/// Any nonzero value maps to true. For example 0 gives false, while 1 and -3 both give true.
	/// </summary>
	internal static bool IntToBool(int value)
	{
		return Convert.ToBoolean(value);
	}

	internal static int GetMoveFieldId(TMove move)
	{
		return move.fieldID;
	}

	internal static long GetMoveId(TMove move)
	{
		return move.id;
	}

	internal static float GetDeltaTime()
	{
		return Time.deltaTime;
	}

	internal static bool IsMouseButtonHeld(int button)
	{
		return Input.GetMouseButton(button);
	}

	internal static bool IsKeyHeld(KeyCode key)
	{
		return Input.GetKey(key);
	}

	internal static Touch[] GetTouches()
	{
		return Input.touches;
	}

	internal static float GetOrthographicSize(Camera camera)
	{
		return camera.orthographicSize;
	}

	internal static void SetTransformPosition(Transform target, Vector3 position)
	{
		target.position = position;
	}

	internal static void LoadSceneByName(string sceneName)
	{
		SceneManager.LoadScene(sceneName);
	}

	/// <summary>
	/// Returns defaultValue when no value is stored under key.
	/// </summary>
	internal static int GetPlayerPrefsInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	/// <summary>
	/// With worldPositionStays true, the local transform is adjusted to keep the world position.
	/// With false, the local values are kept and the object moves with its new parent.
	/// </summary>
	internal static void SetTransformParent(Transform target, Transform parent, bool worldPositionStays)
	{
		target.SetParent(parent, worldPositionStays);
	}

	internal static void AddPrefabToPool(SpawnPool pool, Transform prefab)
	{
		pool.AddPrefabPool(prefab);
	}

	internal static TPlayerGameResult GetGameResult(TPlayer player)
	{
		return player.gameResult;
	}

	internal static int GetResultExp(TPlayerGameResult result)
	{
		return result.exp;
	}

	internal static int GetResultGold(TPlayerGameResult result)
	{
		return result.gold;
	}

	internal static TUnitBase GetUnitBase(TUnit unit)
	{
		return unit.@base;
	}

	internal static int GetBaseDataId(TUnitBase unitBase)
	{
		return unitBase.dataID;
	}

	internal static int GetUnitTag(TUnit unit)
	{
		return unit.tag;
	}

	internal static bool IsTurnHackDetectorEnabled(LoginResult loginResult)
	{
		return loginResult.turnHackDetector;
	}

	/// <summary>
	/// Resources.FindObjectsOfTypeAll also returns inactive objects and loaded assets, not only
	/// active scene objects.
	/// </summary>
	internal static UnityEngine.Object[] FindAllObjectsOfType(Type type)
	{
		return Resources.FindObjectsOfTypeAll(type);
	}

	internal static int GetRuntimeMemorySize(UnityEngine.Object target)
	{
		return Profiler.GetRuntimeMemorySize(target);
	}

	/// <summary>
	/// string.Concat calls ToString on each element and treats null elements as empty.
	/// </summary>
	internal static string ConcatObjects(object[] values)
	{
		return string.Concat(values);
	}

	internal static void LogMessage(object message)
	{
		UnityEngine.Debug.Log(message);
	}

	internal static Dictionary<string, PrefabPool> GetPrefabPools(SpawnPool pool)
	{
		return pool.prefabPools;
	}

	internal static Transform SpawnNewFromPool(PrefabPool prefabPool)
	{
		return prefabPool.SpawnNew();
	}

	internal static void DespawnFromPool(SpawnPool pool, Transform instance, bool combinePoolSettings)
	{
		pool.Despawn(instance, combinePoolSettings);
	}

	internal static void SetStartGameFieldName(StartGame startGame, string fieldName)
	{
		startGame.fieldName = fieldName;
	}

	/// <summary>
	/// Holds two units together with the effect object shown for them as a pair.
	/// </summary>
	private struct Couple
	{
		public MovableUnit player1;

		public MovableUnit player2;

		public GameObject effect;

		public Couple(MovableUnit player1, MovableUnit player2, GameObject effect)
		{
			this.player1 = player1;
			this.player2 = player2;
			this.effect = effect;
		}
	}

	/// <summary>
	/// Pairs an item tile with the position it was read from.
	/// </summary>
	private class OldItemTile
	{
		public Terrain2D.ItemTile tile;

		public Vector2 pos;

		public OldItemTile(Terrain2D.ItemTile tile, Vector2 pos)
		{
			this.tile = tile;
			this.pos = pos;
		}
	}

	/// <summary>
	/// Waits time seconds, then returns effectTransform to pool and detaches it from unit, provided
	/// it is still spawned. This keeps the owner's skillDespawnCoroutines record and the unit's
	/// effect list in step with the pool.
	/// </summary>
	private sealed class DespawnSkillEffectIterator : IEnumerator<object>, IEnumerator, IDisposable
	{
		internal float time;

		internal Transform effectTransform;

		internal SpawnPool pool;

		internal MovableUnit unit;

		/// <summary>
		/// 0 means not started, 1 means the wait has been yielded, and -1 means finished or
		/// disposed.
		/// </summary>
		internal int state;

		internal object current;

		internal float initialTime;

		internal Transform initialEffectTransform;

		internal SpawnPool initialPool;

		internal MovableUnit initialUnit;

		internal Scene_Game owner;

		public DespawnSkillEffectIterator()
		{
		}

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
			int previousState = state;
			// Setting -1 before any work means that a call after the final step, or after Dispose,
			// falls to the default case and returns false.
			state = -1;
			switch (previousState)
			{
			case 0:
				current = CreateWait(time);
				state = 1;
				return true;
			case 1:
				// Unity's != treats a destroyed transform as null. The IsSpawned check skips an
				// effect that was already despawned during the wait. The owner's
				// skillDespawnCoroutines entry is removed only inside this branch.
				if (IsNotSame(effectTransform, null) && IsSpawned(pool, effectTransform))
				{
					Despawn(pool, effectTransform, true);
					if (unit.HasSkillEffect(effectTransform))
					{
						unit.RemoveSkillEffect(effectTransform, true);
					}
					owner.skillDespawnCoroutines.Remove(effectTransform);
				}
				return false;
			default:
				return false;
			}
		}

		[DebuggerHidden]
		public void Dispose()
		{
			// Any later MoveNext falls to the default case and returns false.
			state = -1;
		}

		[DebuggerHidden]
		public void Reset()
		{
			// The sequence cannot be rewound; each run needs a new instance.
			throw CreateNotSupported();
		}

		internal static WaitForSeconds CreateWait(float seconds)
		{
			return new WaitForSeconds(seconds);
		}

		internal static bool IsNotSame(UnityEngine.Object first, UnityEngine.Object second)
		{
			return first != second;
		}

		internal static bool IsSpawned(SpawnPool pool, Transform instance)
		{
			return pool.IsSpawned(instance);
		}

		internal static void Despawn(SpawnPool pool, Transform instance, bool combinePoolSettings)
		{
			pool.Despawn(instance, combinePoolSettings);
		}

		internal static NotSupportedException CreateNotSupported()
		{
			return new NotSupportedException();
		}
	}

	/// <summary>
	/// Plays the visual and sound follow-up for a shot skill, chosen by skill.id. Ids 1230 to 1233
	/// finish in a single step. Id 1236 adds two timed steps of 0.2 s and 0.3 s. Id 1237 adds two
	/// timed steps of 0.7 s and 0.8 s, ending about 1.5 s after the start.
	/// </summary>
	private sealed class ShotSkillEffectIterator : IEnumerator<object>, IEnumerator, IDisposable
	{
		internal ResourceSkill skill;

		internal MovableUnit unit;

		internal ResourceSkill firstEffect;

		internal ShotSkillUnit shotSkill;

		internal ResourceSkill secondEffect;

		internal ResourceSkill thirdEffect;

		internal ResourceSkill fourthEffect;

		internal int state;

		internal object current;

		internal ResourceSkill initialSkill;

		internal MovableUnit initialUnit;

		internal ShotSkillUnit initialShotSkill;

		internal Scene_Game owner;

		public ShotSkillEffectIterator()
		{
		}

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
			int previousState = state;
			state = -1;
			switch (previousState)
			{
			case 0:
				// State 0 leaves the switch so that the opening step below runs; every resumed
				// state returns from within the switch.
				break;
			case 1:
				ShakeCamera.Shake(12f, 0.7f);
				RestartParticles();
				current = CreateWait(0.3f);
				state = 2;
				return true;
			case 2:
				AudioController.Play(Module1.pp<string>(113558742u));
				return false;
			case 3:
				AudioController.Play(Module1.ps<string>(1554883271u));
				ShakeCamera.Shake(12f, 1.2f);
				RestartParticles();
				current = CreateWait(0.8f);
				state = 4;
				return true;
			case 4:
				AudioController.Play(Module1.pr<string>(3993250122u));
				return false;
			default:
				return false;
			}
			// Id 1234 hides the unit's sprite. Every other id sets the sprite's action name and
			// shows it.
			if (skill.id == 1234)
			{
				Utility.SetActive(unit.sprite, false);
			}
			else
			{
				unit.sprite.actionName = Module1.ps<string>(126333072u);
				Utility.SetActive(unit.sprite, true);
			}
			// Each branch loads a fixed effect from ResourceManager, shows it through the owner,
			// and stores it in its own field. An id matching no branch only updates the sprite,
			// then ends.
			if (skill.id == 1230)
			{
				firstEffect = ResourceManager.Get().getSkillByID(1281);
				owner.ShowEffect(firstEffect, unit, shotSkill, null);
				AudioController.Play(Module1.ps<string>(2817590326u));
				ShakeCamera.Shake(5f, 0.3f);
			}
			else if (skill.id == 1231 || skill.id == 1232 || skill.id == 1233)
			{
				secondEffect = ResourceManager.Get().getSkillByID(1280);
				owner.ShowEffect(secondEffect, unit, shotSkill, null);
				AudioController.Play(Module1.pr<string>(1485055909u));
				ShakeCamera.Shake(5f, 0.3f);
			}
			else if (skill.id == 1236)
			{
				// For id 1236 the heavy shake and particle replay happen in state 1, 0.2 s later,
				// and the closing sound plays in state 2, after a further 0.3 s.
				thirdEffect = ResourceManager.Get().getSkillByID(1282);
				owner.ShowEffect(thirdEffect, unit, shotSkill, null);
				current = CreateWait(0.2f);
				state = 1;
				return true;
			}
			else if (skill.id == 1237)
			{
				// For id 1237 the sequence runs state 3 after 0.7 s, then state 4 after a further
				// 0.8 s, with a sound at each step.
				fourthEffect = ResourceManager.Get().getSkillByID(1283);
				owner.ShowEffect(fourthEffect, unit, shotSkill, null);
				AudioController.Play(Module1.pr<string>(4281818574u));
				current = CreateWait(0.7f);
				state = 3;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Turns each particle object off and then on in the same call, so components that start
		/// when enabled, such as play-on-awake particle systems, run again.
		/// </summary>
		private void RestartParticles()
		{
			// Skips a particle object that is missing or has been destroyed.
			if (IsNotSame(owner.particleGlass, null))
			{
				SetObjectActive(GetObject(owner.particleGlass), false);
				SetObjectActive(GetObject(owner.particleGlass), true);
			}
			if (IsNotSame(owner.particleShake, null))
			{
				SetObjectActive(GetObject(owner.particleShake), false);
				SetObjectActive(GetObject(owner.particleShake), true);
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
			throw CreateNotSupported();
		}

		internal static WaitForSeconds CreateWait(float seconds)
		{
			return new WaitForSeconds(seconds);
		}

		internal static bool IsNotSame(UnityEngine.Object first, UnityEngine.Object second)
		{
			return first != second;
		}

		internal static GameObject GetObject(Component component)
		{
			return component.gameObject;
		}

		internal static void SetObjectActive(GameObject target, bool active)
		{
			target.SetActive(active);
		}

		internal static NotSupportedException CreateNotSupported()
		{
			return new NotSupportedException();
		}
	}

	/// <summary>
	/// Waits 2.3 s, then turns on the dust particles, switches the owner into its boss mode and
	/// plays two sounds. After a further 1.3 s it replays the second sound, ending 3.6 s after the
	/// start.
	/// </summary>
	private sealed class BossEntranceIterator : IEnumerator<object>, IEnumerator, IDisposable
	{
		internal int state;

		internal object current;

		internal Scene_Game owner;

		public BossEntranceIterator()
		{
		}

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
			int previousState = state;
			state = -1;
			switch (previousState)
			{
			case 0:
				current = CreateWait(2.3f);
				state = 1;
				return true;
			case 1:
				if (IsNotSame(owner.particleDust, null))
				{
					SetObjectActive(GetObject(owner.particleDust), true);
				}
				owner.setEP2BossMode(Module1.pr<string>(2789175968u));
				AudioController.Play(Module1.po<string>(3573235247u));
				AudioController.Play(Module1.po<string>(1387089019u));
				current = CreateWait(1.3f);
				state = 2;
				return true;
			case 2:
				AudioController.Play(Module1.po<string>(1387089019u));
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
			throw CreateNotSupported();
		}

		internal static WaitForSeconds CreateWait(float seconds)
		{
			return new WaitForSeconds(seconds);
		}

		internal static bool IsNotSame(UnityEngine.Object first, UnityEngine.Object second)
		{
			return first != second;
		}

		internal static GameObject GetObject(Component component)
		{
			return component.gameObject;
		}

		internal static void SetObjectActive(GameObject target, bool active)
		{
			target.SetActive(active);
		}

		internal static NotSupportedException CreateNotSupported()
		{
			return new NotSupportedException();
		}
	}

	/// <summary>
	/// Plays a skill's warning pattern group by group. Each step fires the warning animators for
	/// one group of grid positions, then waits pattern.delay before the next group.
	/// </summary>
	private sealed class PatternWarningIterator : IEnumerator<object>, IEnumerator, IDisposable
	{
		internal int skillID;

		internal ResourcePattern pattern;

		internal List<List<Vector2>> warningList;

		internal int warningIndex;

		internal List<Vector2> positions;

		internal int positionIndex;

		internal int state;

		internal object current;

		internal int initialSkillID;

		internal Scene_Game owner;

		public PatternWarningIterator()
		{
		}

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
			int previousState = state;
			state = -1;
			switch (previousState)
			{
			case 0:
				// The pattern id is skillID minus 1209; for example, skill 1230 loads pattern 21.
				// A missing pattern or warning list ends the coroutine without yielding.
				pattern = ResourceManager.Get().GetPatternById(skillID - 1209);
				if (pattern == null)
				{
					return false;
				}
				warningList = pattern.warningList;
				if (warningList == null)
				{
					return false;
				}
				warningIndex = 0;
				break;
			case 1:
				// Resuming after a delay moves on to the next group.
				warningIndex = warningIndex + 1;
				break;
			default:
				return false;
			}
			// With three groups the coroutine yields three waits, and the fourth MoveNext ends it
			// here.
			if (warningIndex >= warningList.Count)
			{
				return false;
			}
			positions = warningList[warningIndex];
			// The loop counter is a field rather than a local, so it lives with the iterator's
			// other state.
			for (positionIndex = 0; positionIndex < positions.Count; positionIndex = positionIndex + 1)
			{
				Animator[,] warnings = owner._warnings;
				Vector2 position = positions[positionIndex];
				// Positions are 1-based, so (1,1) triggers _warnings[0,0]. An empty group triggers
				// nothing but still waits the full delay.
				SetAnimatorTrigger(warnings[(int)position.x - 1, (int)position.y - 1], Module1.pp<string>(4133662261u));
			}
			current = CreateWait(pattern.delay);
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
			throw CreateNotSupported();
		}

		internal static void SetAnimatorTrigger(Animator animator, string trigger)
		{
			animator.SetTrigger(trigger);
		}

		internal static WaitForSeconds CreateWait(float seconds)
		{
			return new WaitForSeconds(seconds);
		}

		internal static NotSupportedException CreateNotSupported()
		{
			return new NotSupportedException();
		}
	}

	/// <summary>
	/// Closes a playing animation over two frames. The black overlay is first set to the
	/// animation's setBlackAtEnd flag. At the end of that frame the animation object is destroyed,
	/// the camera is reset and the players are shown again.
	/// </summary>
	private sealed class FinishAnimationIterator : IEnumerator<object>, IEnumerator, IDisposable
	{
		internal int state;

		internal object current;

		internal Scene_Game owner;

		public FinishAnimationIterator()
		{
		}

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
			int previousState = state;
			state = -1;
			switch (previousState)
			{
			case 0:
				Utility.SetActive(owner.black, owner.playingAnimation.setBlackAtEnd);
				// Yielding WaitForEndOfFrame lets the black overlay state take effect before the
				// animation object is removed and the camera changes.
				current = CreateEndOfFrame();
				state = 1;
				return true;
			case 1:
				if (IsNotSame(owner._playingAnimPrefab, null))
				{
					// Destroy is deferred to the end of the current frame, so the animation object
					// is still present while the remaining lines of this step run.
					DestroyObject(GetObject(owner._playingAnimPrefab));
				}
				// Sets the follow camera's orthographic size to 200, which is half the visible
				// height in world units.
				SetOrthographicSize(owner.followCamera.GetComponent<Camera>(), 200f);
				owner.ShowPlayers();
				Utility.SetActive(owner.npcDialog, false);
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
			throw CreateNotSupported();
		}

		internal static WaitForEndOfFrame CreateEndOfFrame()
		{
			return new WaitForEndOfFrame();
		}

		internal static bool IsNotSame(UnityEngine.Object first, UnityEngine.Object second)
		{
			return first != second;
		}

		internal static GameObject GetObject(Component component)
		{
			return component.gameObject;
		}

		internal static void DestroyObject(UnityEngine.Object target)
		{
			UnityEngine.Object.Destroy(target);
		}

		internal static void SetOrthographicSize(Camera camera, float size)
		{
			camera.orthographicSize = size;
		}

		internal static NotSupportedException CreateNotSupported()
		{
			return new NotSupportedException();
		}
	}
}
