/*
 * Small Unity client components: a skill effect that drives an Animator with direction triggers, a
 * scrollable special-action menu with its cells, a switch gauge, and a holder for one team result
 * row. The menu builds its entries from the item whose ID equals the player's current resource
 * unit, keeping only actions the player holds. SpecialActionList owns the ordered list of item
 * IDs, and each SpecialActionCell calls back into it when clicked. The gauge fills with a value,
 * shakes when attacked and swaps to a destroyed sprite at zero.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using lesiam;
using UnityEngine;
using UnityEngine.UI;

public class SkillEffect
{
	/// <summary>
	/// Copies the skill's id and turning flag. The Animator may be absent, in which case both
	/// trigger methods do nothing.
	/// </summary>
	public SkillEffect(Transform skillTransform, ResourceSkill skill)
	{
		this.skillTransform = skillTransform;
		this.id = skill.id;
		this.animator = skillTransform.GetComponent<Animator>();
		this.hasDirection = skill.effectTurning;
	}

	public void SetAnimatorTrigger(string trigger)
	{
		if (this.animator == null)
		{
			return;
		}
		this.animator.SetTrigger(trigger);
	}

	public void SetDirection(Vector2 direction)
	{
		if (this.animator == null)
		{
			return;
		}
		if (!this.hasDirection)
		{
			return;
		}
		// A trigger fires only when the direction changes, so repeated calls with the same vector
		// don't restart the animation. _lastDir starts at zero, so the first cardinal direction
		// always fires.
		if (this._lastDir == direction)
		{
			return;
		}
		// Only exact unit vectors match a trigger name; any other vector, such as a diagonal,
		// leaves the name empty.
		string trigger = string.Empty;
		if (direction == Vector2.left)
		{
			trigger = "LEFT";
		}
		else if (direction == Vector2.right)
		{
			trigger = "RIGHT";
		}
		else if (direction == Vector2.up)
		{
			trigger = "UP";
		}
		else if (direction == Vector2.down)
		{
			trigger = "DOWN";
		}
		this._lastDir = direction;
		this.animator.SetTrigger(trigger);
	}

	public const string TRG_UP = "UP";

	public const string TRG_DOWN = "DOWN";

	public const string TRG_LEFT = "LEFT";

	public const string TRG_RIGHT = "RIGHT";

	public Transform skillTransform;

	public int id;

	public Animator animator;

	private bool hasDirection;

	private Vector2 _lastDir;
}

public class SpecialActionCell : MonoBehaviour
{
	public void Init(int itemID, int idx, SpecialActionList specialActionList, UIDraggablePanel2 scrollView)
	{
		// Lets drags that start on this cell scroll the shared panel.
		base.GetComponent<UIDragScrollView>().scrollView = scrollView;
		this._itemID = itemID;
		ResourceItem item = ResourceManager.Get().getItemByID(this._itemID);
		this._label.text = item.name;
		this._specialActionList = specialActionList;
		// Index 0 holds the most recently used action, because CellClicked moves it to the front,
		// so that entry is highlighted yellow.
		this._label.color = ((idx == 0) ? Color.yellow : Color.white);
	}

	public void OnClick()
	{
		// The request is sent only when the player can act, but the clicked item is still moved to
		// the front and the menu closed either way.
		if (this._specialActionList.CanAction())
		{
			Packet.Type pktTyp = Packet.Type.SpecialActionRequest;
			SpecialActionRequest packet = new SpecialActionRequest();
			packet.actionItemID = this._itemID;
			ClientManager.SendPacket(pktTyp, packet);
		}
		this._specialActionList.CellClicked(this._itemID);
	}

	[SerializeField]
	private UILabel _label;

	private int _itemID;

	private SpecialActionList _specialActionList;
}

public class SpecialActionList : MonoBehaviour
{
	public void ShowList()
	{
		Utility.SetActive(this, true);
		this.UpdateActionList();
		this._background.ResizeCollider();
		this.UpdatePanel();
	}

	private void GetSpecialActionList()
	{
		ResourceItem resourceItem = ResourceManager.Get().getItemByID(this._lastUnitID);
		if (resourceItem != null)
		{
			// Copies the resource's list so RemoveAll can drop the actions the player lacks
			// without changing the resource itself.
			this._specialActions = new List<int>(resourceItem.actionIDList);
			this._specialActions.RemoveAll((int actionID) => !GameManager.Get().myPlayer.hasValidItem(actionID));
		}
	}

	public void CellClicked(int clickedItemID)
	{
		// Remove then Insert at 0 gives most-recently-used order; for example, [5, 8, 9] with 9
		// clicked becomes [9, 5, 8].
		this._specialActions.Remove(clickedItemID);
		this._specialActions.Insert(0, clickedItemID);
		this.OnClose();
	}

	public void UpdateActions()
	{
		this.UpdateActionList();
		if (Utility.IsActive(this))
		{
			this.UpdatePanel();
		}
	}

	private void UpdateActionList()
	{
		int resourceUnit = Scene_Game.Get().player.resourceUnit;
		// The list is rebuilt only when the unit changes, so the click ordering survives closing
		// and reopening the menu.
		if (this._lastUnitID != resourceUnit)
		{
			this._lastUnitID = resourceUnit;
			this.GetSpecialActionList();
		}
	}

	private void UpdatePanel()
	{
		if (this._specialActions.Count != 0)
		{
			// Width stays at 170. Height is 50 per row plus 20, up to six rows; beyond that it is
			// capped at 400. For example, 3 actions give 170 and 7 or more give 400.
			this._background.SetDimensions(170, (this._specialActions.Count <= 6) ? (this._specialActions.Count * 50 + 20) : 400);
			this._draggablePanel2.Init(this._specialActions.Count, delegate(UIListItem listItem, int index)
			{
				int itemID = this._specialActions[index];
				listItem.Target.GetComponent<SpecialActionCell>().Init(itemID, index, this, this._draggablePanel2);
			}, false);
			this._draggablePanel2.UpdatePosition();
		}
		else
		{
			// With no actions the menu hides itself instead of showing an empty panel.
			Utility.SetActive(this, false);
		}
	}

	public bool CanAction()
	{
		MyPlayerUnit player = Scene_Game.Get().player;
		if (player == null)
		{
			return false;
		}
		if (Scene_Game.Get() == null)
		{
			return false;
		}
		if (player.isMoving)
		{
			return false;
		}
		// Only a current shot skill that is a cheer leader buff skill blocks the action; other
		// shot skills don't.
		Dictionary<long, ShotSkillUnit> shotSkills = Scene_Game.Get().shotSkills;
		if (shotSkills.ContainsKey(player.id))
		{
			if (shotSkills[player.id].skill.id.IsCheerLeaderBuffSkill())
			{
				return false;
			}
		}
		return true;
	}

	public void OnClose()
	{
		Utility.SetActive(this, false);
	}

	[SerializeField]
	private UISprite _background;

	[SerializeField]
	private UIDraggablePanel2 _draggablePanel2;

	private List<int> _specialActions;

	private int _lastUnitID = -1;
}

public class SwitchInfo : MonoBehaviour
{
	public void init(int type)
	{
		Utility.SetActive(this, true);
		// type indexes the sprite set, one of Type's values 0 to 2, for example
		// Switch_Gauge_1_Foreground.
		this._foreGroundSprite.spriteName = string.Format("Switch_Gauge_{0}_Foreground", type);
		this._backGroundSprite.spriteName = string.Format("Switch_Gauge_{0}_Background", type);
		this._destroyedSprite.spriteName = string.Format("Switch_Gauge_{0}_Destroyed", type);
	}

	public void SetInfo(float value, bool isAttacked)
	{
		// The background shows only while value is above zero, and the destroyed sprite is shown
		// exactly when it is hidden.
		Utility.SetActive(this._backGroundSprite, value > 0f);
		// Values up to 0.0001 don't shake. Otherwise any running shake is killed and x is reset to
		// 0, keeping y and z, so a cut-off punch doesn't leave the gauge offset.
		if (isAttacked && value > 0.0001f)
		{
			this.Shake();
		}
		else if (this._shake != null)
		{
			this._shake.Kill(false);
			this._shake = null;
			this._punchObject.transform.localPosition = new Vector3(0f, this._punchObject.transform.localPosition.y, this._punchObject.transform.localPosition.z);
		}
		Utility.SetActive(this._destroyedSprite, !Utility.IsActive(this._backGroundSprite));
		this._foreGroundSprite.fillAmount = value;
	}

	private void Shake()
	{
		// Punches 3 units to the left for 0.3 seconds with 10 vibrations, then snaps x back to 0.
		this._shake = DOTween.Sequence().Append(this._punchObject.transform.DOPunchPosition(new Vector3(-3f, 0f, 0f), 0.3f, 10, 1f, true)).AppendCallback(delegate
		{
			this._punchObject.transform.localPosition = new Vector3(0f, this._punchObject.transform.localPosition.y, this._punchObject.transform.localPosition.z);
		});
	}

	private const string FORE_GROUND_SPRITE_NAME = "Switch_Gauge_{0}_Foreground";

	private const string BACK_GROUND_SPRITE_NAME = "Switch_Gauge_{0}_Background";

	private const string DESTROYED_SPRITE_NAME = "Switch_Gauge_{0}_Destroyed";

	[SerializeField]
	private UISprite _foreGroundSprite;

	[SerializeField]
	private UISprite _backGroundSprite;

	[SerializeField]
	private UISprite _destroyedSprite;

	[SerializeField]
	private GameObject _punchObject;

	private DG.Tweening.Sequence _shake;

	/// <summary>
	/// Gauge type indices 0, 1 and 2, with COUNT holding the number of types.
	/// </summary>
	public class Type
	{
		public static int A;

		public static int B = 1;

		public static int C = 2;

		public static int COUNT = 3;
	}
}

/// <summary>
/// Plain holder of the labels and objects for one row of team results.
/// </summary>
public class TeamResultCell : MonoBehaviour
{
	public UILabel members;

	public UILabel round;

	public UILabel time;

	public UILabel rank;

	public GameObject focus;

	public GameObject medal;
}
