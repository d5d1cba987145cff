/*
 * Back press returns false while closed; otherwise Scene_Clan's close handler runs and true is
 * returned.
 */
using UnityEngine;

public class Panel_ClanMark : PopupPanel {


    public override bool OnBack()
	{
		if(isOpen == false)
			return false;
		
		Scene_Clan.Get().OnClickCloseClanMark();
		
		return true;
	}

}
