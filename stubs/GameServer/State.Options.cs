// Stand-in for the game server: what it keeps for the lab, the privacy options and the coupons.
using System;
using System.Collections.Generic;
using lesiam;

public partial class Account
{
    // The privacy options (Scene_Setting), sent back in the next login result.
    public bool addFriendOption = true;
    public bool inviteRoomOption = true;
}
