public sealed partial class LesiaMSerializer : global::ProtoBuf.Meta.TypeModel {

    /// <summary>
    /// Sends one object to the writer for its type. The caller passes key as the number assigned to
    /// the value's type. The matching case casts value to that type, and the cast fixes which Write
    /// overload is called at compile time. So the type named in the case, not the object's runtime
    /// type, decides which writer fills dest. Each call does at most one cast and one Write into
    /// the caller's ProtoWriter. The method returns nothing, so dest holds the whole result.
    /// </summary>
    protected override void Serialize(int key, object value, global::ProtoBuf.ProtoWriter dest) {
        // There is no default branch. A key outside 0 to 304 falls through without writing
        // anything or throwing, so the caller gets an empty payload for that value rather than an
        // error.
        switch(key) {
            // Keys 0 through 303 follow the type names in alphabetical order, ignoring case,
            // starting here with AcceptClanInvite at 0. Example: key 0 with an AcceptClanInvite
            // instance casts cleanly and calls Write(AcceptClanInvite, dest). No other case runs,
            // because every case ends in break.
            case 0: Write((lesiam.AcceptClanInvite)value, dest); break;
            // A type and its Result counterpart get neighbouring keys only because their names
            // sort next to each other, as with 0 and 1 here, or AddFriend at 2 and AddFriendResult
            // at 3. This method gives the pairing no other meaning. Each half still needs its own
            // key.
            case 1: Write((lesiam.AcceptClanInviteResult)value, dest); break;
            case 2: Write((lesiam.AddFriend)value, dest); break;
            case 3: Write((lesiam.AddFriendResult)value, dest); break;
            case 4: Write((lesiam.AdminCommand)value, dest); break;
            case 5: Write((lesiam.AdminCommandResult)value, dest); break;
            case 6: Write((lesiam.Alert)value, dest); break;
            case 7: Write((lesiam.AnswerBestFriend)value, dest); break;
            case 8: Write((lesiam.AnswerBestFriendResult)value, dest); break;
            case 9: Write((lesiam.AnswerConfession)value, dest); break;
            case 10: Write((lesiam.AnswerConfessionResult)value, dest); break;
            case 11: Write((lesiam.AnswerQuestion)value, dest); break;
            case 12: Write((lesiam.AskQuestion)value, dest); break;
            // A nested type takes the key right after its containing type, because AskQuestion
            // sorts before AskQuestion.AnswerType. They are separate types. An AskQuestion passed
            // under key 13 reaches only the cast to AskQuestion.AnswerType and never the
            // AskQuestion writer, so key and value must match exactly, not just by a shared name.
            case 13: Write((lesiam.AskQuestion.AnswerType)value, dest); break;
            case 14: Write((lesiam.BanClanMember)value, dest); break;
            case 15: Write((lesiam.BanClanMemberResult)value, dest); break;
            case 16: Write((lesiam.BuffAdded)value, dest); break;
            case 17: Write((lesiam.BuffRemoved)value, dest); break;
            case 18: Write((lesiam.BuyItem)value, dest); break;
            case 19: Write((lesiam.BuyItemResult)value, dest); break;
            case 20: Write((lesiam.CashLimit)value, dest); break;
            case 21: Write((lesiam.CashLimitResult)value, dest); break;
            case 22: Write((lesiam.CatchSwitchInfo)value, dest); break;
            case 23: Write((lesiam.ChangeAllowObservation)value, dest); break;
            case 24: Write((lesiam.ChangeClanMark)value, dest); break;
            case 25: Write((lesiam.ChangeClanMarkResult)value, dest); break;
            case 26: Write((lesiam.ChangeClanMaster)value, dest); break;
            case 27: Write((lesiam.ChangeClanMasterResult)value, dest); break;
            case 28: Write((lesiam.ChangeClanName)value, dest); break;
            case 29: Write((lesiam.ChangeClanNameResult)value, dest); break;
            case 30: Write((lesiam.ChangeCustomMapName)value, dest); break;
            case 31: Write((lesiam.ChangeCustomMapNameResult)value, dest); break;
            case 32: Write((lesiam.ChangePlayerMode)value, dest); break;
            case 33: Write((lesiam.ChatReport)value, dest); break;
            // The same nesting rule holds for each nested type in the list, for example ChatReport
            // at 33 with ChatReport.Type at 34, and ClosetRequest at 37 with ClosetRequest.Type at
            // 38. Several containers each have a nested type named Type, so only the key, not the
            // short name, tells those writers apart.
            case 34: Write((lesiam.ChatReport.Type)value, dest); break;
            case 35: Write((lesiam.ChatReportResult)value, dest); break;
            case 36: Write((lesiam.ClearItemTiles)value, dest); break;
            case 37: Write((lesiam.ClosetRequest)value, dest); break;
            case 38: Write((lesiam.ClosetRequest.Type)value, dest); break;
            case 39: Write((lesiam.ClosetResult)value, dest); break;
            case 40: Write((lesiam.CreateAccount)value, dest); break;
            case 41: Write((lesiam.CreateAccountResult)value, dest); break;
            case 42: Write((lesiam.CreateClan)value, dest); break;
            case 43: Write((lesiam.CreateClanResult)value, dest); break;
            case 44: Write((lesiam.CreateRoom)value, dest); break;
            case 45: Write((lesiam.CreateRoomResult)value, dest); break;
            case 46: Write((lesiam.CreateSubRoom)value, dest); break;
            case 47: Write((lesiam.CustomLobbyEvent)value, dest); break;
            case 48: Write((lesiam.DepositClanGameMoney)value, dest); break;
            case 49: Write((lesiam.DepositClanGameMoneyResult)value, dest); break;
            case 50: Write((lesiam.DestroyClan)value, dest); break;
            case 51: Write((lesiam.DestroyClanResult)value, dest); break;
            case 52: Write((lesiam.Dialog)value, dest); break;
            case 53: Write((lesiam.DialogAnswer)value, dest); break;
            case 54: Write((lesiam.DialogEnd)value, dest); break;
            case 55: Write((lesiam.EAccountType)value, dest); break;
            case 56: Write((lesiam.EquipEmblem)value, dest); break;
            case 57: Write((lesiam.EquipEmblemResult)value, dest); break;
            case 58: Write((lesiam.EquipOneShotSkill)value, dest); break;
            case 59: Write((lesiam.EventTouched)value, dest); break;
            case 60: Write((lesiam.FieldUpdated)value, dest); break;
            case 61: Write((lesiam.FireCustomEvent)value, dest); break;
            case 62: Write((lesiam.FireMultiCustomEvent)value, dest); break;
            case 63: Write((lesiam.FixedDirection)value, dest); break;
            case 64: Write((lesiam.FollowFriend)value, dest); break;
            case 65: Write((lesiam.FollowFriendResult)value, dest); break;
            case 66: Write((lesiam.GetClan)value, dest); break;
            case 67: Write((lesiam.GetClanResult)value, dest); break;
            case 68: Write((lesiam.GetDropItem)value, dest); break;
            case 69: Write((lesiam.GetEmblemAlert)value, dest); break;
            case 70: Write((lesiam.GetFriends)value, dest); break;
            case 71: Write((lesiam.GetFriendsResult)value, dest); break;
            case 72: Write((lesiam.GetRooms)value, dest); break;
            case 73: Write((lesiam.GetRoomsResult)value, dest); break;
            case 74: Write((lesiam.GiftItem)value, dest); break;
            case 75: Write((lesiam.GiftItemResult)value, dest); break;
            case 76: Write((lesiam.GiveAsk)value, dest); break;
            case 77: Write((lesiam.GiveAsk.AskType)value, dest); break;
            case 78: Write((lesiam.GotQuest)value, dest); break;
            case 79: Write((lesiam.GotSkill)value, dest); break;
            case 80: Write((lesiam.HitByUnit)value, dest); break;
            case 81: Write((lesiam.IncreaseClanMaxPlayers)value, dest); break;
            case 82: Write((lesiam.IncreaseClanMaxPlayersResult)value, dest); break;
            case 83: Write((lesiam.IncreaseCustomMapSize)value, dest); break;
            case 84: Write((lesiam.IncreaseCustomMapSizeResult)value, dest); break;
            case 85: Write((lesiam.InputCoupon)value, dest); break;
            case 86: Write((lesiam.InputCouponResult)value, dest); break;
            case 87: Write((lesiam.InviteClan)value, dest); break;
            case 88: Write((lesiam.InviteClanResult)value, dest); break;
            case 89: Write((lesiam.InviteLineFriend)value, dest); break;
            case 90: Write((lesiam.InviteLineFriendResult)value, dest); break;
            // C# rejects duplicate case labels at compile time, so each key in this switch selects
            // exactly one type and one Write overload. Giving two types the same number would not
            // build, and removing a case opens a gap that falls through silently like an unknown
            // key.
            case 91: Write((lesiam.JoinEvent)value, dest); break;
            case 92: Write((lesiam.JoinEventResult)value, dest); break;
            case 93: Write((lesiam.JoinRoom)value, dest); break;
            case 94: Write((lesiam.JoinRoomResult)value, dest); break;
            case 95: Write((lesiam.JoinSecretSubRoom)value, dest); break;
            case 96: Write((lesiam.KickedByRoom)value, dest); break;
            case 97: Write((lesiam.KickPlayerVoteStart)value, dest); break;
            case 98: Write((lesiam.LabQueryInfo)value, dest); break;
            case 99: Write((lesiam.LabQueryInfoResult)value, dest); break;
            case 100: Write((lesiam.LabRequest)value, dest); break;
            case 101: Write((lesiam.LabRequest.Type)value, dest); break;
            case 102: Write((lesiam.LabResult)value, dest); break;
            case 103: Write((lesiam.LeaveRoom)value, dest); break;
            case 104: Write((lesiam.LineAccount)value, dest); break;
            case 105: Write((lesiam.LineAccount.Type)value, dest); break;
            // If the value's runtime type cannot convert to the type in its case, the cast throws
            // InvalidCastException before any Write runs. Example: key 106 with a LoginResult
            // instance tries (lesiam.Login)value and throws, unless LoginResult derives from
            // Login. A key computed for one type and a value of another therefore raise an error
            // instead of reaching a writer.
            case 106: Write((lesiam.Login)value, dest); break;
            case 107: Write((lesiam.LoginedOtherDevice)value, dest); break;
            case 108: Write((lesiam.LoginGame)value, dest); break;
            case 109: Write((lesiam.LoginGameResult)value, dest); break;
            case 110: Write((lesiam.LoginResult)value, dest); break;
            case 111: Write((lesiam.MakePublic)value, dest); break;
            case 112: Write((lesiam.MakePublicResult)value, dest); break;
            case 113: Write((lesiam.MoveItemtileRequest)value, dest); break;
            case 114: Write((lesiam.MoveItemtileResult)value, dest); break;
            case 115: Write((lesiam.MultiUnitJoined)value, dest); break;
            case 116: Write((lesiam.MultiUnitMove)value, dest); break;
            case 117: Write((lesiam.NameCheck)value, dest); break;
            case 118: Write((lesiam.NameCheckResult)value, dest); break;
            case 119: Write((lesiam.NpcEnded)value, dest); break;
            case 120: Write((lesiam.NpcNext)value, dest); break;
            case 121: Write((lesiam.NpcSay)value, dest); break;
            case 122: Write((lesiam.NpcSelect)value, dest); break;
            case 123: Write((lesiam.NpcShop)value, dest); break;
            case 124: Write((lesiam.OccupationState)value, dest); break;
            // Packet and Packet.Type follow the same container-then-nested order. The cast fixes
            // which overload is chosen. So an instance of a class derived from Packet, passed with
            // key 125, still goes to Write(lesiam.Packet, dest) and not to any writer for the
            // derived class.
            case 125: Write((lesiam.Packet)value, dest); break;
            case 126: Write((lesiam.Packet.Type)value, dest); break;
            case 127: Write((lesiam.PetAction)value, dest); break;
            case 128: Write((lesiam.PetNameColor)value, dest); break;
            case 129: Write((lesiam.PetNameColorResult)value, dest); break;
            case 130: Write((lesiam.PetRename)value, dest); break;
            case 131: Write((lesiam.PetRenameResult)value, dest); break;
            case 132: Write((lesiam.PetRequest)value, dest); break;
            case 133: Write((lesiam.PetRequest.Type)value, dest); break;
            case 134: Write((lesiam.PetResult)value, dest); break;
            case 135: Write((lesiam.PetUpdated)value, dest); break;
            // If the type in the case is a class, a null value passes through the cast unchanged,
            // and the Write overload receives null and handles it in its own way. If the type is a
            // struct or an enum, unboxing null throws NullReferenceException at the cast, before
            // any writer is reached.
            case 136: Write((lesiam.Ping)value, dest); break;
            case 137: Write((lesiam.PlayerJoinedRoom)value, dest); break;
            case 138: Write((lesiam.PlayerLeftRoom)value, dest); break;
            case 139: Write((lesiam.PlayerPingUpdated)value, dest); break;
            case 140: Write((lesiam.PlayerUpdated)value, dest); break;
            case 141: Write((lesiam.PutItemTile)value, dest); break;
            case 142: Write((lesiam.PutMultiItemTiles)value, dest); break;
            case 143: Write((lesiam.QueryBuyItem)value, dest); break;
            case 144: Write((lesiam.QueryBuyItemResult)value, dest); break;
            case 145: Write((lesiam.QueryInvitedLineFriends)value, dest); break;
            case 146: Write((lesiam.QueryInvitedLineFriendsResult)value, dest); break;
            case 147: Write((lesiam.QueryPlayer)value, dest); break;
            case 148: Write((lesiam.QueryPlayer.Type)value, dest); break;
            case 149: Write((lesiam.QueryPlayerResult)value, dest); break;
            case 150: Write((lesiam.QuestCompleted)value, dest); break;
            case 151: Write((lesiam.QuestUpdated)value, dest); break;
            case 152: Write((lesiam.RemoveFriend)value, dest); break;
            case 153: Write((lesiam.RemoveFriendResult)value, dest); break;
            case 154: Write((lesiam.RemoveSkillAndAllEffect)value, dest); break;
            case 155: Write((lesiam.Rename)value, dest); break;
            case 156: Write((lesiam.RenameResult)value, dest); break;
            case 157: Write((lesiam.ReportPlayer)value, dest); break;
            case 158: Write((lesiam.ReportPlayerResult)value, dest); break;
            case 159: Write((lesiam.RequestGetPost)value, dest); break;
            case 160: Write((lesiam.RequestGetPostResult)value, dest); break;
            case 161: Write((lesiam.RequestKickPlayer)value, dest); break;
            case 162: Write((lesiam.RequestPostbox)value, dest); break;
            case 163: Write((lesiam.RequestPostboxResult)value, dest); break;
            case 164: Write((lesiam.RequestValidateApk)value, dest); break;
            case 165: Write((lesiam.RequestValidateApkResult)value, dest); break;
            case 166: Write((lesiam.ResponseLineInvite)value, dest); break;
            case 167: Write((lesiam.ResponseLineInviteResult)value, dest); break;
            case 168: Write((lesiam.RideRequest)value, dest); break;
            case 169: Write((lesiam.RideRequest.Type)value, dest); break;
            case 170: Write((lesiam.RideResult)value, dest); break;
            case 171: Write((lesiam.RoomPlayerUpdated)value, dest); break;
            case 172: Write((lesiam.RoomReport)value, dest); break;
            case 173: Write((lesiam.RoomReport.Type)value, dest); break;
            case 174: Write((lesiam.RoomStateChanged)value, dest); break;
            case 175: Write((lesiam.RoomSummaryChanged)value, dest); break;
            case 176: Write((lesiam.Say)value, dest); break;
            case 177: Write((lesiam.SceneChange)value, dest); break;
            case 178: Write((lesiam.SceneChange.Type)value, dest); break;
            case 179: Write((lesiam.SelectCustomMap)value, dest); break;
            case 180: Write((lesiam.SelectCustomMapResult)value, dest); break;
            // There is no try block here. An exception from any cast or any Write leaves this
            // method at once and reaches the caller unchanged, and the remaining cases are never
            // looked at.
            case 181: Write((lesiam.SelfAttacked)value, dest); break;
            case 182: Write((lesiam.SellItem)value, dest); break;
            case 183: Write((lesiam.SellItemResult)value, dest); break;
            case 184: Write((lesiam.SendConfession)value, dest); break;
            case 185: Write((lesiam.SendConfessionResult)value, dest); break;
            case 186: Write((lesiam.SendInviteRoom)value, dest); break;
            case 187: Write((lesiam.SendInviteRoomResult)value, dest); break;
            case 188: Write((lesiam.SendSelectBestFriend)value, dest); break;
            case 189: Write((lesiam.SendSelectBestFriendResult)value, dest); break;
            case 190: Write((lesiam.SendSingleModeInfo)value, dest); break;
            case 191: Write((lesiam.SendSingleModeInfo.UseType)value, dest); break;
            case 192: Write((lesiam.SendStopDash)value, dest); break;
            case 193: Write((lesiam.SessionKey)value, dest); break;
            case 194: Write((lesiam.SetClanComment)value, dest); break;
            case 195: Write((lesiam.SetClanCommentResult)value, dest); break;
            case 196: Write((lesiam.SetClanMemberAs)value, dest); break;
            case 197: Write((lesiam.SetClanMemberAsResult)value, dest); break;
            case 198: Write((lesiam.SetCustomSetting)value, dest); break;
            case 199: Write((lesiam.SetFriendComment)value, dest); break;
            case 200: Write((lesiam.SetFriendCommentResult)value, dest); break;
            case 201: Write((lesiam.SetGameSetting)value, dest); break;
            case 202: Write((lesiam.SetGameSettingResult)value, dest); break;
            case 203: Write((lesiam.SetRecommendFriend)value, dest); break;
            case 204: Write((lesiam.SetRecommendFriendResult)value, dest); break;
            case 205: Write((lesiam.ShotMultiSkill)value, dest); break;
            case 206: Write((lesiam.ShotSkill)value, dest); break;
            case 207: Write((lesiam.ShowCenterLabel)value, dest); break;
            case 208: Write((lesiam.ShowDamage)value, dest); break;
            case 209: Write((lesiam.ShowEffect)value, dest); break;
            case 210: Write((lesiam.SkillAttacked)value, dest); break;
            case 211: Write((lesiam.SpecialAction)value, dest); break;
            case 212: Write((lesiam.SpecialActionRequest)value, dest); break;
            case 213: Write((lesiam.StartGame)value, dest); break;
            case 214: Write((lesiam.StopSkill)value, dest); break;
            case 215: Write((lesiam.SyncPing)value, dest); break;
            case 216: Write((lesiam.SyncPong)value, dest); break;
            // The T-prefixed names start here and are sorted together with the rest, ignoring
            // case. TNoticeEvent at 243 is followed by ToggleAddFriendOption at 244 and only then
            // by TPet at 248. TrackPage at 262 falls between TQuestMission and TRide. A
            // case-sensitive ordinal sort would place these differently, so read and check this
            // list with the case-insensitive order in mind.
            case 217: Write((lesiam.TChannel)value, dest); break;
            case 218: Write((lesiam.TChatReport)value, dest); break;
            case 219: Write((lesiam.TClan)value, dest); break;
            case 220: Write((lesiam.TCloset)value, dest); break;
            case 221: Write((lesiam.TCustomEvent)value, dest); break;
            case 222: Write((lesiam.TDefenseRecord)value, dest); break;
            case 223: Write((lesiam.TEffect)value, dest); break;
            case 224: Write((lesiam.TEmblem)value, dest); break;
            case 225: Write((lesiam.TEventItem)value, dest); break;
            case 226: Write((lesiam.TField)value, dest); break;
            // TGacha at 227 and TGacha2 at 228 are separate types with separate writers, and
            // TGacha2.Type takes 229 right after its container. A TGacha2 value sent with key 227
            // hits the TGacha cast and goes no further than the mismatch behaviour of any other
            // case.
            case 227: Write((lesiam.TGacha)value, dest); break;
            case 228: Write((lesiam.TGacha2)value, dest); break;
            case 229: Write((lesiam.TGacha2.Type)value, dest); break;
            case 230: Write((lesiam.TGameOptions)value, dest); break;
            case 231: Write((lesiam.TItem)value, dest); break;
            case 232: Write((lesiam.TItemTile)value, dest); break;
            case 233: Write((lesiam.TKeyValue)value, dest); break;
            case 234: Write((lesiam.TLab)value, dest); break;
            case 235: Write((lesiam.TLab.Status)value, dest); break;
            case 236: Write((lesiam.TLadder)value, dest); break;
            case 237: Write((lesiam.TMode)value, dest); break;
            case 238: Write((lesiam.TMove)value, dest); break;
            case 239: Write((lesiam.TNickColor)value, dest); break;
            case 240: Write((lesiam.TNotice)value, dest); break;
            case 241: Write((lesiam.TNotice.Type)value, dest); break;
            case 242: Write((lesiam.TNoticeAD)value, dest); break;
            case 243: Write((lesiam.TNoticeEvent)value, dest); break;
            case 244: Write((lesiam.ToggleAddFriendOption)value, dest); break;
            case 245: Write((lesiam.ToggleInviteRoomOption)value, dest); break;
            case 246: Write((lesiam.ToggleOption)value, dest); break;
            case 247: Write((lesiam.ToggleOption.Type)value, dest); break;
            case 248: Write((lesiam.TPet)value, dest); break;
            // The TPlayer family runs from 249 to 257 in sorted order, and each member has its own
            // key and overload. For example, writing a TPlayerPublic needs key 256. Sending it
            // with the TPlayer key 249 runs the TPlayer cast instead, which fails unless
            // TPlayerPublic converts to TPlayer.
            case 249: Write((lesiam.TPlayer)value, dest); break;
            case 250: Write((lesiam.TPlayerClan)value, dest); break;
            case 251: Write((lesiam.TPlayerDetailInfo)value, dest); break;
            case 252: Write((lesiam.TPlayerFriend)value, dest); break;
            case 253: Write((lesiam.TPlayerGame)value, dest); break;
            case 254: Write((lesiam.TPlayerGameResult)value, dest); break;
            case 255: Write((lesiam.TPlayerPrivate)value, dest); break;
            case 256: Write((lesiam.TPlayerPublic)value, dest); break;
            case 257: Write((lesiam.TPlayerRPG)value, dest); break;
            case 258: Write((lesiam.TPost)value, dest); break;
            case 259: Write((lesiam.TPost.Type)value, dest); break;
            case 260: Write((lesiam.TQuest)value, dest); break;
            case 261: Write((lesiam.TQuestMission)value, dest); break;
            case 262: Write((lesiam.TrackPage)value, dest); break;
            case 263: Write((lesiam.TRide)value, dest); break;
            case 264: Write((lesiam.TRoom)value, dest); break;
            case 265: Write((lesiam.TRoomCustom)value, dest); break;
            case 266: Write((lesiam.TRoomStub)value, dest); break;
            case 267: Write((lesiam.TRotation)value, dest); break;
            case 268: Write((lesiam.TRotation.Type)value, dest); break;
            case 269: Write((lesiam.TSetItem)value, dest); break;
            case 270: Write((lesiam.TShotSkill)value, dest); break;
            case 271: Write((lesiam.TSingleItem)value, dest); break;
            case 272: Write((lesiam.TSingleModeInfo)value, dest); break;
            case 273: Write((lesiam.TSkill)value, dest); break;
            case 274: Write((lesiam.TSwitchInfo)value, dest); break;
            // TUnit through TUnitSettings fill keys 275 to 279. TUnitBase at 277 sits between
            // TUnitAssets and TUnitPrivate only because of its spelling, which again shows that
            // the order is alphabetical and not grouped by any link between the types.
            case 275: Write((lesiam.TUnit)value, dest); break;
            case 276: Write((lesiam.TUnitAssets)value, dest); break;
            case 277: Write((lesiam.TUnitBase)value, dest); break;
            case 278: Write((lesiam.TUnitPrivate)value, dest); break;
            case 279: Write((lesiam.TUnitSettings)value, dest); break;
            case 280: Write((lesiam.UnequipItem)value, dest); break;
            case 281: Write((lesiam.UnequipItemResult)value, dest); break;
            case 282: Write((lesiam.UnitAttacked)value, dest); break;
            case 283: Write((lesiam.UnitJoined)value, dest); break;
            case 284: Write((lesiam.UnitLeft)value, dest); break;
            // UnitMove at 285 and UnitMoveShort at 286 are separate types with separate overloads.
            // A value of one sent under the other's key stops at the cast, like any other
            // mismatch, and is never written with the neighbouring writer.
            case 285: Write((lesiam.UnitMove)value, dest); break;
            case 286: Write((lesiam.UnitMoveShort)value, dest); break;
            case 287: Write((lesiam.UnitSpawned)value, dest); break;
            case 288: Write((lesiam.UnitUpdated)value, dest); break;
            case 289: Write((lesiam.UnregisterClan)value, dest); break;
            case 290: Write((lesiam.UnregisterClanResult)value, dest); break;
            case 291: Write((lesiam.UpdatedGameOptions)value, dest); break;
            case 292: Write((lesiam.UpdateInfo)value, dest); break;
            case 293: Write((lesiam.UpdatePushToken)value, dest); break;
            case 294: Write((lesiam.UpdateQuickSlot)value, dest); break;
            case 295: Write((lesiam.UseClosetEffect)value, dest); break;
            case 296: Write((lesiam.UseItem)value, dest); break;
            case 297: Write((lesiam.UseItemResult)value, dest); break;
            case 298: Write((lesiam.VoteCustomMap)value, dest); break;
            case 299: Write((lesiam.VoteCustomMapResult)value, dest); break;
            case 300: Write((lesiam.WeaponUpgrade)value, dest); break;
            case 301: Write((lesiam.WeaponUpgradeResult)value, dest); break;
            case 302: Write((lesiam.WelcomeField)value, dest); break;
            // WelcomeRoom ends the alphabetical run at 303. The key after it belongs to
            // LeaveGameReady, which by name would sort just before LeaveRoom at 103. Finding a
            // type's key by alphabet alone can give the wrong number, so check the final case as
            // well as the sorted block before you pair a key with a type.
            case 303: Write((lesiam.WelcomeRoom)value, dest); break;
            // This is the highest key in use, so the registered type count is 305. A new type
            // would take key 305 and needs a matching case here, or it hits the silent
            // fall-through described above.
            case 304: Write((lesiam.LeaveGameReady)value, dest); break;
        }
    }
}
