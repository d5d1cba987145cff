// Stand-in for the game server: the state of the account area (SNS sign-ups, channels, notices, posts, emblems, lobby events).
using System;
using System.Collections.Generic;
using lesiam;

public partial class State
{
    // The last account an SNS login's query found unknown: its sign-up names no ID and takes this one.
    public string queriedAccount;
}
