/*
 * Extends a ride with a second rider: it draws the partner's down, up and side ride sprites on
 * three extra renderers, and it shows a name tag when either rider is a MyPlayerUnit. InitInGame
 * runs the three-argument setup first. It then either attaches the partner here, or, when the
 * partner's id differs from the master's, passes the partner to the master's own DoubleRideUnit.
 * After that, partnerID is the only link kept to the partner. RefreshHumanSkin looks it up again
 * through Scene_Game, and HandleLeftPartner sets it to -1 before refreshing.
 */
using System;
using UnityEngine;

public class DoubleRideUnit : RideUnit
{
	[SerializeField]
	protected SpriteRenderer partner_humanSprite_Down_Renderer;

	[SerializeField]
	protected SpriteRenderer partner_humanSprite_Up_Renderer;

	[SerializeField]
	protected SpriteRenderer partner_humanSprite_Side_Renderer;

	// NGUI
	[SerializeField]
	protected GameObject nameTag;

	[SerializeField]
	protected GameLabel nameLabel;


	private long partnerID;

	public void Init(int id, int masterUnitId, long partnerID, bool makeNGUI = false, int NGUIDepthBase = -1)
	{
		base.Init(id, masterUnitId, makeNGUI, NGUIDepthBase);
		// The tag starts hidden, and only RefreshNameLabel turns it back on.
		nameTag.SetActive (false);
	}
	public void InitInGame(int id, PlayerUnit newMaster, PlayerUnit newPartner, bool isTransParent)
	{
		this.InitInGame(id, newMaster, isTransParent);
		if (newMaster != null)
		{
			// A null partner hides the partner renderers. A partner whose id matches the master's
			// is attached to this ride directly.
			if (newPartner == null || master.id == newPartner.id)
			{
				SetPartnerUnit( newPartner );
			}

			if (newPartner != null)
			{
				// Matching ids only re-flag the partners' vehicles. A different partner is
				// attached to the master's vehicle instead of this one.
				if (newMaster.id == newPartner.id)
				{
					RefreshPartners();
				}
				else
				{
					RefreshMaster(master, newPartner);
				}
			}
		}
		
		RefreshNameLabel (newMaster, newPartner);
	}

	/// <summary>
	/// Always returns true. The partner is added to partners at most once. A null partner hides the
	/// renderers but leaves partnerID and partners untouched.
	/// </summary>
	public bool SetPartnerUnit(PlayerUnit partner)
	{
		if (partner != null) 
		{
			ResourceSprite partnerSprite = (partner as PlayerUnit).sprite.resourceSprite;
			SetPartnerSprite( partnerSprite );
			partnerID = partner.id;
			if (false == partners.Contains( partner ))
			{
				partners.Add( partner );
			}
		}
		else
		{
			SetPartnerSpriteRenderer(false);
		}

		return true;
	}
		
	/// <summary>
	/// A null resource sprite hides all three renderers. The side renderer takes the left-facing
	/// sprite.
	/// </summary>
	private void SetPartnerSprite(ResourceSprite partnerSprite)
	{
		if (partnerSprite != null)
		{
			SetPartnerSpriteRenderer(true);
			partner_humanSprite_Down_Renderer.sprite = partnerSprite.rideSprite.humanDownSprite;
			partner_humanSprite_Up_Renderer.sprite = partnerSprite.rideSprite.humanUpSprite;
			partner_humanSprite_Side_Renderer.sprite = partnerSprite.rideSprite.humanLeftSprite;
		}
		else
		{
			SetPartnerSpriteRenderer(false);
		}
	}

	private void SetPartnerSpriteRenderer(bool set)
	{
		partner_humanSprite_Down_Renderer.gameObject.SetActive(set);
		partner_humanSprite_Up_Renderer.gameObject.SetActive(set);
		partner_humanSprite_Side_Renderer.gameObject.SetActive(set);
	}

	public override void RefreshHumanSkin()
	{
		base.RefreshHumanSkin ();

		// Hiding first means that a partner id no longer found in the scene leaves no partner
		// sprite showing.
		SetPartnerSpriteRenderer(false);

		PlayerUnit partner = Scene_Game.Get().GetUnitByID( partnerID ) as PlayerUnit;
		if (partner != null)
		{
			SetPartnerSprite (partner.sprite.resourceSprite);
		}
	}

	public override void MakeDead()
	{
		isDead = true;
		PlayerUnit unit;
		for (int i = 0; i < partners.Count; ++i )
		{
			unit = partners[i];
			if (unit != null)
			{
				// Only a ride that is not itself a partner kills its partners' vehicles. A partner
				// ride only marks itself dead and plays its own trigger.
				if (false == isPartner )
				{
					if(null != unit.vehicle)
					{
						unit.vehicle.MakeDead();
					}
				}
			}
		}
		rideAnimator.SetTrigger("Dead");
	}

	protected override void RefreshPartners()
	{
		PlayerUnit unit;
		for (int i = 0; i < partners.Count; ++i )
		{
			unit = partners[i];
			if (unit != null && unit.vehicle != null)
			{
				// Visibility is read from isPartner before SetPartner(true) sets it. On the first
				// refresh, a visible, non-partner vehicle stays active.
				unit.vehicle.SetActive( !unit.vehicle.isPartner && !unit.isTransparent );
				unit.vehicle.SetPartner(true);
				unit.updateLayout(false, false);
			}
		}
	}

	void RefreshMaster(PlayerUnit unit, PlayerUnit newPartner)
	{
		// Does nothing unless the master's vehicle is a DoubleRideUnit.
		DoubleRideUnit vehicle = (unit.vehicle as DoubleRideUnit);
		if (vehicle != null)
		{
			vehicle.SetPartnerUnit( newPartner );
			unit.updateLayout(false, false);
		}
	}

	public void RefreshNameLabel(PlayerUnit newMaster, PlayerUnit newPartner)
	{
		bool set = false;

		// The master wins over the partner. If neither is a MyPlayerUnit, the tag is hidden and
		// the old label text is kept.
		if (newMaster is MyPlayerUnit)
		{
			set = true;
			nameLabel.text = newMaster.name;
		}
		else if (newPartner is MyPlayerUnit)
		{
			set = true;
			nameLabel.text = newPartner.name;
		}

		nameTag.SetActive (set);
		nameLabel.SetActive (set);
	}

	public void SetNameLabel(bool set)
	{
		nameLabel.SetActive (set);
	}

	public override bool HandleLeftPartner (PlayerUnit partner)
	{
		bool ret = base.HandleLeftPartner (partner);

		// The partner link is cleared only when the base call reports success.
		if( true == ret )
		{
			partnerID = -1;

			RefreshHumanSkin();
		}
		return ret;
	}
}
