/*
 * Fills the ending-credit user slots from the room's players, showing one slot per player in order
 * and hiding the rest.
 */
using lesiam;
using System.Collections.Generic;
using UnityEngine;

public class Panel_EndingCredit : MonoBehaviour
{
	public ECUser[] userSlots;

	public void Start()
	{
		List<TPlayer> players = GameManager.Get().room.troom.players;
		for (int i = 0; i < userSlots.Length; i++)
		{
			Utility.SetActive(userSlots[i], players.Count > i);
		}
		for (int j = 0; j < players.Count; j++)
		{
			userSlots[j].Set(players[j].@public.name, players[j].@public.humanAvatarID);
		}
	}
}
