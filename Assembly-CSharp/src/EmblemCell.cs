/*
 * Row view for one emblem: Init stores its ID and resets the cell to show the equip button, and
 * SetUsing swaps between the in-use marker and that button.
 */
using UnityEngine;
using lesiam;

public class EmblemCell : MonoBehaviour {

	private int _emblemID;

	public UISprite emblemSprite;
	public UILabel emblemName;
	public UILabel createdAt;
	public GameObject usingNow;
	public GameObject equipButton;

	public void Init(int emblemID)
	{
		this._emblemID = emblemID;

		SetUsing (false);
	}

	public void SetUsing(bool value)
	{
		NGUITools.SetActive (usingNow.gameObject, value);
		equipButton.SetActive (!value);
	}

	/// <summary>
	/// Sends an equip request for the stored ID; if Init never ran, the ID is 0.
	/// </summary>
	public void OnClickEquip()
	{
		Packet.Type type = Packet.Type.EquipEmblem;
		EquipEmblem data = new EquipEmblem();
		data.emblemID = this._emblemID;
		data.unequip = false;
		ClientManager.SendPacket(type, data);
	}
}
