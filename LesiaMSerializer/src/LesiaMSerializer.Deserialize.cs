/*
 * Builds typed objects from protobuf input for a protobuf-net TypeModel by mapping a numeric type
 * index to a strongly typed Read overload. Deserialize takes the index, casts the caller's
 * existing value to the type for that index, and hands it to Read together with the ProtoReader.
 * It returns Read's result as object. Enum types take a separate path in which a null existing
 * value becomes the enum's zero value instead of being unboxed. The static Read…Type helpers
 * repeat that enum path, one helper for each of the 21 enum cases in the switch. None of these
 * methods touches a field, so each result depends only on the arguments and on Read.
 */
using lesiam;
using ProtoBuf;
using ProtoBuf.Serializers;

public sealed partial class LesiaMSerializer : global::ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Overrides the TypeModel hook that produces an object for a type key. assemblyTypeMapIndex
    /// selects the type, and origValue is an existing instance or boxed enum to read into, or null.
    /// source supplies the encoded input. The method does no reading itself: each case only
    /// converts origValue to the exact static type so that overload resolution picks the matching
    /// Read, and then returns Read's result unchanged apart from boxing for enums.
    /// </summary>
    protected override object Deserialize(int assemblyTypeMapIndex, object origValue, ProtoReader source)
    {
        // Cases run from 0 to 304 with no gaps, one per type. They are mostly in case-insensitive
        // alphabetical order of name, and each nested enum follows its outer type, for example
        // AskQuestion at 12 and AskQuestion.AnswerType at 13. A type's number is fixed by its
        // position here, so inserting a type in the middle would shift every later index and make
        // existing keys read as the wrong type.
        switch (assemblyTypeMapIndex)
        {
            case 0:
                // Reference-type cases cast without a null check, so a null origValue passes
                // through the cast and reaches Read as null. A non-null origValue of another class
                // makes the cast throw InvalidCastException before Read runs, so the index has to
                // agree with origValue's runtime type.
                return Read((AcceptClanInvite)origValue, source);
            case 1:
                return Read((AcceptClanInviteResult)origValue, source);
            case 2:
                return Read((AddFriend)origValue, source);
            case 3:
                return Read((AddFriendResult)origValue, source);
            case 4:
                return Read((AdminCommand)origValue, source);
            case 5:
                return Read((AdminCommandResult)origValue, source);
            case 6:
                return Read((Alert)origValue, source);
            case 7:
                return Read((AnswerBestFriend)origValue, source);
            case 8:
                return Read((AnswerBestFriendResult)origValue, source);
            case 9:
                return Read((AnswerConfession)origValue, source);
            case 10:
                return Read((AnswerConfessionResult)origValue, source);
            case 11:
                return Read((AnswerQuestion)origValue, source);
            case 12:
                return Read((AskQuestion)origValue, source);
            case 13:
                // Enum cases need this test because unboxing null into a value type throws
                // NullReferenceException. A null value goes to the default branch instead, and
                // only a real boxed value is unboxed.
                if (origValue != null)
                {
                    return Read((AskQuestion.AnswerType)origValue, source);
                }
                // default(AskQuestion.AnswerType) is the value whose underlying number is 0,
                // whether or not the enum names a member with that number. Read gets that zero as
                // its starting value, and the enum it returns is boxed again by the object return
                // type.
                return Read(default(AskQuestion.AnswerType), source);
            case 14:
                return Read((BanClanMember)origValue, source);
            case 15:
                return Read((BanClanMemberResult)origValue, source);
            case 16:
                return Read((BuffAdded)origValue, source);
            case 17:
                return Read((BuffRemoved)origValue, source);
            case 18:
                return Read((BuyItem)origValue, source);
            case 19:
                // EAccountType is a top-level enum rather than one nested in a message class, yet
                // it takes the same null-to-zero path. It is filed under E, so it sits between
                // DialogEnd and EquipEmblem.
                return Read((BuyItemResult)origValue, source);
            case 20:
                return Read((CashLimit)origValue, source);
            case 21:
                return Read((CashLimitResult)origValue, source);
            case 22:
                return Read((CatchSwitchInfo)origValue, source);
            case 23:
                return Read((ChangeAllowObservation)origValue, source);
            case 24:
                return Read((ChangeClanMark)origValue, source);
            case 25:
                return Read((ChangeClanMarkResult)origValue, source);
            case 26:
                return Read((ChangeClanMaster)origValue, source);
            case 27:
                return Read((ChangeClanMasterResult)origValue, source);
            case 28:
                return Read((ChangeClanName)origValue, source);
            case 29:
                return Read((ChangeClanNameResult)origValue, source);
            case 30:
                return Read((ChangeCustomMapName)origValue, source);
            case 31:
                return Read((ChangeCustomMapNameResult)origValue, source);
            case 32:
                return Read((ChangePlayerMode)origValue, source);
            case 33:
                return Read((ChatReport)origValue, source);
            case 34:
                if (origValue != null)
                {
                    return Read((ChatReport.Type)origValue, source);
                }
                return Read(default(ChatReport.Type), source);
            case 35:
                return Read((ChatReportResult)origValue, source);
            case 36:
                return Read((ClearItemTiles)origValue, source);
            case 37:
                return Read((ClosetRequest)origValue, source);
            case 38:
                if (origValue != null)
                {
                    return Read((ClosetRequest.Type)origValue, source);
                }
                return Read(default(ClosetRequest.Type), source);
            case 39:
                return Read((ClosetResult)origValue, source);
            case 40:
                return Read((CreateAccount)origValue, source);
            case 41:
                return Read((CreateAccountResult)origValue, source);
            case 42:
                return Read((CreateClan)origValue, source);
            case 43:
                return Read((CreateClanResult)origValue, source);
            case 44:
                return Read((CreateRoom)origValue, source);
            case 45:
                return Read((CreateRoomResult)origValue, source);
            case 46:
                return Read((CreateSubRoom)origValue, source);
            case 47:
                return Read((CustomLobbyEvent)origValue, source);
            case 48:
                return Read((DepositClanGameMoney)origValue, source);
            case 49:
                return Read((DepositClanGameMoneyResult)origValue, source);
            case 50:
                // Packet and its nested Packet.Type enum take adjacent indices, 125 and 126. The
                // class goes through the plain cast, while the enum at 126 needs the null check.
                return Read((DestroyClan)origValue, source);
            case 51:
                // PetAction is itself an enum even though its name does not end in Type or Status.
                // That is why it gets the null check; a plain unboxing cast like the message cases
                // would throw on null.
                return Read((DestroyClanResult)origValue, source);
            case 52:
                return Read((Dialog)origValue, source);
            case 53:
                return Read((DialogAnswer)origValue, source);
            case 54:
                return Read((DialogEnd)origValue, source);
            case 55:
                if (origValue != null)
                {
                    return Read((EAccountType)origValue, source);
                }
                return Read(default(EAccountType), source);
            case 56:
                return Read((EquipEmblem)origValue, source);
            case 57:
                return Read((EquipEmblemResult)origValue, source);
            case 58:
                return Read((EquipOneShotSkill)origValue, source);
            case 59:
                return Read((EventTouched)origValue, source);
            case 60:
                return Read((FieldUpdated)origValue, source);
            case 61:
                return Read((FireCustomEvent)origValue, source);
            case 62:
                return Read((FireMultiCustomEvent)origValue, source);
            case 63:
                return Read((FixedDirection)origValue, source);
            case 64:
                return Read((FollowFriend)origValue, source);
            case 65:
                return Read((FollowFriendResult)origValue, source);
            case 66:
                return Read((GetClan)origValue, source);
            case 67:
                return Read((GetClanResult)origValue, source);
            case 68:
                return Read((GetDropItem)origValue, source);
            case 69:
                return Read((GetEmblemAlert)origValue, source);
            case 70:
                return Read((GetFriends)origValue, source);
            case 71:
                return Read((GetFriendsResult)origValue, source);
            case 72:
                return Read((GetRooms)origValue, source);
            case 73:
                return Read((GetRoomsResult)origValue, source);
            case 74:
                return Read((GiftItem)origValue, source);
            case 75:
                return Read((GiftItemResult)origValue, source);
            case 76:
                return Read((GiveAsk)origValue, source);
            case 77:
                if (origValue != null)
                {
                    return Read((GiveAsk.AskType)origValue, source);
                }
                return Read(default(GiveAsk.AskType), source);
            case 78:
                return Read((GotQuest)origValue, source);
            case 79:
                return Read((GotSkill)origValue, source);
            case 80:
                return Read((HitByUnit)origValue, source);
            case 81:
                return Read((IncreaseClanMaxPlayers)origValue, source);
            case 82:
                return Read((IncreaseClanMaxPlayersResult)origValue, source);
            case 83:
                return Read((IncreaseCustomMapSize)origValue, source);
            case 84:
                return Read((IncreaseCustomMapSizeResult)origValue, source);
            case 85:
                return Read((InputCoupon)origValue, source);
            case 86:
                return Read((InputCouponResult)origValue, source);
            case 87:
                return Read((InviteClan)origValue, source);
            case 88:
                return Read((InviteClanResult)origValue, source);
            case 89:
                return Read((InviteLineFriend)origValue, source);
            case 90:
                return Read((InviteLineFriendResult)origValue, source);
            case 91:
                return Read((JoinEvent)origValue, source);
            case 92:
                // From here most names start with T. These are classes, so they take the same
                // plain cast as the messages above. Only the nested enums TGacha2.Type,
                // TLab.Status, TNotice.Type, ToggleOption.Type, TPost.Type and TRotation.Type need
                // the null check.
                return Read((JoinEventResult)origValue, source);
            case 93:
                return Read((JoinRoom)origValue, source);
            case 94:
                return Read((JoinRoomResult)origValue, source);
            case 95:
                return Read((JoinSecretSubRoom)origValue, source);
            case 96:
                return Read((KickedByRoom)origValue, source);
            case 97:
                return Read((KickPlayerVoteStart)origValue, source);
            case 98:
                return Read((LabQueryInfo)origValue, source);
            case 99:
                return Read((LabQueryInfoResult)origValue, source);
            case 100:
                return Read((LabRequest)origValue, source);
            case 101:
                if (origValue != null)
                {
                    return Read((LabRequest.Type)origValue, source);
                }
                return Read(default(LabRequest.Type), source);
            case 102:
                return Read((LabResult)origValue, source);
            case 103:
                return Read((LeaveRoom)origValue, source);
            case 104:
                return Read((LineAccount)origValue, source);
            case 105:
                if (origValue != null)
                {
                    return Read((LineAccount.Type)origValue, source);
                }
                return Read(default(LineAccount.Type), source);
            case 106:
                return Read((Login)origValue, source);
            case 107:
                return Read((LoginedOtherDevice)origValue, source);
            case 108:
                return Read((LoginGame)origValue, source);
            case 109:
                return Read((LoginGameResult)origValue, source);
            case 110:
                return Read((LoginResult)origValue, source);
            // TrackPage sits between TQuestMission and TRide, which matches a case-insensitive
            // order of names. However the list is re-sorted, each type's index must stay as
            // written here for existing keys to resolve to the same type.
            case 111:
                return Read((MakePublic)origValue, source);
            case 112:
                return Read((MakePublicResult)origValue, source);
            case 113:
                return Read((MoveItemtileRequest)origValue, source);
            case 114:
                return Read((MoveItemtileResult)origValue, source);
            case 115:
                return Read((MultiUnitJoined)origValue, source);
            case 116:
                return Read((MultiUnitMove)origValue, source);
            case 117:
                return Read((NameCheck)origValue, source);
            case 118:
                return Read((NameCheckResult)origValue, source);
            case 119:
                return Read((NpcEnded)origValue, source);
            case 120:
                return Read((NpcNext)origValue, source);
            case 121:
                return Read((NpcSay)origValue, source);
            case 122:
                return Read((NpcSelect)origValue, source);
            case 123:
                return Read((NpcShop)origValue, source);
            case 124:
                return Read((OccupationState)origValue, source);
            case 125:
                return Read((Packet)origValue, source);
            case 126:
                if (origValue != null)
                {
                    return Read((Packet.Type)origValue, source);
                }
                return Read(default(Packet.Type), source);
            case 127:
                if (origValue != null)
                {
                    return Read((PetAction)origValue, source);
                }
                return Read(default(PetAction), source);
            // LeaveGameReady breaks the alphabetical run and sits last. It has the highest index,
            // and every earlier index is unaffected by it. A further type added after it would
            // need case 305, and until then that index falls into the default branch.
            case 128:
                return Read((PetNameColor)origValue, source);
            case 129:
                return Read((PetNameColorResult)origValue, source);
            case 130:
                return Read((PetRename)origValue, source);
            case 131:
                return Read((PetRenameResult)origValue, source);
            case 132:
                return Read((PetRequest)origValue, source);
            case 133:
                if (origValue != null)
                {
                    return Read((PetRequest.Type)origValue, source);
                }
                return Read(default(PetRequest.Type), source);
            case 134:
                return Read((PetResult)origValue, source);
            case 135:
                return Read((PetUpdated)origValue, source);
            case 136:
                return Read((Ping)origValue, source);
            case 137:
                return Read((PlayerJoinedRoom)origValue, source);
            case 138:
                return Read((PlayerLeftRoom)origValue, source);
            case 139:
                return Read((PlayerPingUpdated)origValue, source);
            case 140:
                return Read((PlayerUpdated)origValue, source);
            case 141:
                return Read((PutItemTile)origValue, source);
            case 142:
                return Read((PutMultiItemTiles)origValue, source);
            case 143:
                return Read((QueryBuyItem)origValue, source);
            case 144:
                return Read((QueryBuyItemResult)origValue, source);
            case 145:
                return Read((QueryInvitedLineFriends)origValue, source);
            case 146:
                return Read((QueryInvitedLineFriendsResult)origValue, source);
            case 147:
                return Read((QueryPlayer)origValue, source);
            case 148:
                if (origValue != null)
                {
                    return Read((QueryPlayer.Type)origValue, source);
                }
                return Read(default(QueryPlayer.Type), source);
            case 149:
                return Read((QueryPlayerResult)origValue, source);
            case 150:
                return Read((QuestCompleted)origValue, source);
            case 151:
                return Read((QuestUpdated)origValue, source);
            case 152:
                return Read((RemoveFriend)origValue, source);
            case 153:
                return Read((RemoveFriendResult)origValue, source);
            case 154:
                return Read((RemoveSkillAndAllEffect)origValue, source);
            case 155:
                return Read((Rename)origValue, source);
            case 156:
                return Read((RenameResult)origValue, source);
            case 157:
                return Read((ReportPlayer)origValue, source);
            case 158:
                return Read((ReportPlayerResult)origValue, source);
            case 159:
                return Read((RequestGetPost)origValue, source);
            case 160:
                return Read((RequestGetPostResult)origValue, source);
            case 161:
                return Read((RequestKickPlayer)origValue, source);
            case 162:
                return Read((RequestPostbox)origValue, source);
            case 163:
                return Read((RequestPostboxResult)origValue, source);
            case 164:
                return Read((RequestValidateApk)origValue, source);
            case 165:
                return Read((RequestValidateApkResult)origValue, source);
            case 166:
                return Read((ResponseLineInvite)origValue, source);
            case 167:
                return Read((ResponseLineInviteResult)origValue, source);
            case 168:
                return Read((RideRequest)origValue, source);
            case 169:
                if (origValue != null)
                {
                    return Read((RideRequest.Type)origValue, source);
                }
                return Read(default(RideRequest.Type), source);
            case 170:
                return Read((RideResult)origValue, source);
            case 171:
                return Read((RoomPlayerUpdated)origValue, source);
            case 172:
                return Read((RoomReport)origValue, source);
            case 173:
                if (origValue != null)
                {
                    return Read((RoomReport.Type)origValue, source);
                }
                return Read(default(RoomReport.Type), source);
            case 174:
                return Read((RoomStateChanged)origValue, source);
            case 175:
                return Read((RoomSummaryChanged)origValue, source);
            case 176:
                return Read((Say)origValue, source);
            case 177:
                return Read((SceneChange)origValue, source);
            case 178:
                if (origValue != null)
                {
                    return Read((SceneChange.Type)origValue, source);
                }
                return Read(default(SceneChange.Type), source);
            case 179:
                return Read((SelectCustomMap)origValue, source);
            case 180:
                return Read((SelectCustomMapResult)origValue, source);
            case 181:
                return Read((SelfAttacked)origValue, source);
            case 182:
                return Read((SellItem)origValue, source);
            case 183:
                return Read((SellItemResult)origValue, source);
            case 184:
                return Read((SendConfession)origValue, source);
            case 185:
                return Read((SendConfessionResult)origValue, source);
            case 186:
                return Read((SendInviteRoom)origValue, source);
            case 187:
                return Read((SendInviteRoomResult)origValue, source);
            case 188:
                return Read((SendSelectBestFriend)origValue, source);
            case 189:
                return Read((SendSelectBestFriendResult)origValue, source);
            case 190:
                return Read((SendSingleModeInfo)origValue, source);
            case 191:
                if (origValue != null)
                {
                    return Read((SendSingleModeInfo.UseType)origValue, source);
                }
                return Read(default(SendSingleModeInfo.UseType), source);
            case 192:
                return Read((SendStopDash)origValue, source);
            case 193:
                return Read((SessionKey)origValue, source);
            case 194:
                return Read((SetClanComment)origValue, source);
            case 195:
                return Read((SetClanCommentResult)origValue, source);
            case 196:
                return Read((SetClanMemberAs)origValue, source);
            case 197:
                return Read((SetClanMemberAsResult)origValue, source);
            case 198:
                return Read((SetCustomSetting)origValue, source);
            case 199:
                return Read((SetFriendComment)origValue, source);
            case 200:
                return Read((SetFriendCommentResult)origValue, source);
            case 201:
                return Read((SetGameSetting)origValue, source);
            case 202:
                return Read((SetGameSettingResult)origValue, source);
            case 203:
                return Read((SetRecommendFriend)origValue, source);
            case 204:
                return Read((SetRecommendFriendResult)origValue, source);
            case 205:
                return Read((ShotMultiSkill)origValue, source);
            case 206:
                return Read((ShotSkill)origValue, source);
            case 207:
                return Read((ShowCenterLabel)origValue, source);
            case 208:
                return Read((ShowDamage)origValue, source);
            case 209:
                return Read((ShowEffect)origValue, source);
            case 210:
                return Read((SkillAttacked)origValue, source);
            case 211:
                return Read((SpecialAction)origValue, source);
            case 212:
                return Read((SpecialActionRequest)origValue, source);
            case 213:
                return Read((StartGame)origValue, source);
            case 214:
                return Read((StopSkill)origValue, source);
            case 215:
                return Read((SyncPing)origValue, source);
            case 216:
                return Read((SyncPong)origValue, source);
            case 217:
                return Read((TChannel)origValue, source);
            case 218:
                return Read((TChatReport)origValue, source);
            case 219:
                return Read((TClan)origValue, source);
            case 220:
                return Read((TCloset)origValue, source);
            case 221:
                return Read((TCustomEvent)origValue, source);
            case 222:
                return Read((TDefenseRecord)origValue, source);
            case 223:
                return Read((TEffect)origValue, source);
            case 224:
                return Read((TEmblem)origValue, source);
            case 225:
                return Read((TEventItem)origValue, source);
            case 226:
                return Read((TField)origValue, source);
            case 227:
                return Read((TGacha)origValue, source);
            case 228:
                return Read((TGacha2)origValue, source);
            case 229:
                if (origValue != null)
                {
                    return Read((TGacha2.Type)origValue, source);
                }
                return Read(default(TGacha2.Type), source);
            case 230:
                return Read((TGameOptions)origValue, source);
            case 231:
                return Read((TItem)origValue, source);
            case 232:
                return Read((TItemTile)origValue, source);
            case 233:
                return Read((TKeyValue)origValue, source);
            case 234:
                return Read((TLab)origValue, source);
            case 235:
                if (origValue != null)
                {
                    return Read((TLab.Status)origValue, source);
                }
                return Read(default(TLab.Status), source);
            case 236:
                return Read((TLadder)origValue, source);
            case 237:
                return Read((TMode)origValue, source);
            case 238:
                return Read((TMove)origValue, source);
            case 239:
                return Read((TNickColor)origValue, source);
            case 240:
                return Read((TNotice)origValue, source);
            case 241:
                if (origValue != null)
                {
                    return Read((TNotice.Type)origValue, source);
                }
                return Read(default(TNotice.Type), source);
            case 242:
                return Read((TNoticeAD)origValue, source);
            case 243:
                return Read((TNoticeEvent)origValue, source);
            case 244:
                return Read((ToggleAddFriendOption)origValue, source);
            case 245:
                return Read((ToggleInviteRoomOption)origValue, source);
            case 246:
                return Read((ToggleOption)origValue, source);
            case 247:
                if (origValue != null)
                {
                    return Read((ToggleOption.Type)origValue, source);
                }
                return Read(default(ToggleOption.Type), source);
            case 248:
                return Read((TPet)origValue, source);
            case 249:
                return Read((TPlayer)origValue, source);
            case 250:
                return Read((TPlayerClan)origValue, source);
            case 251:
                return Read((TPlayerDetailInfo)origValue, source);
            case 252:
                return Read((TPlayerFriend)origValue, source);
            case 253:
                return Read((TPlayerGame)origValue, source);
            case 254:
                return Read((TPlayerGameResult)origValue, source);
            case 255:
                return Read((TPlayerPrivate)origValue, source);
            case 256:
                return Read((TPlayerPublic)origValue, source);
            case 257:
                return Read((TPlayerRPG)origValue, source);
            case 258:
                return Read((TPost)origValue, source);
            case 259:
                if (origValue != null)
                {
                    return Read((TPost.Type)origValue, source);
                }
                return Read(default(TPost.Type), source);
            case 260:
                return Read((TQuest)origValue, source);
            case 261:
                return Read((TQuestMission)origValue, source);
            case 262:
                return Read((TrackPage)origValue, source);
            case 263:
                return Read((TRide)origValue, source);
            case 264:
                return Read((TRoom)origValue, source);
            case 265:
                return Read((TRoomCustom)origValue, source);
            case 266:
                return Read((TRoomStub)origValue, source);
            case 267:
                return Read((TRotation)origValue, source);
            case 268:
                if (origValue != null)
                {
                    return Read((TRotation.Type)origValue, source);
                }
                return Read(default(TRotation.Type), source);
            case 269:
                return Read((TSetItem)origValue, source);
            case 270:
                return Read((TShotSkill)origValue, source);
            case 271:
                return Read((TSingleItem)origValue, source);
            case 272:
                return Read((TSingleModeInfo)origValue, source);
            case 273:
                return Read((TSkill)origValue, source);
            case 274:
                return Read((TSwitchInfo)origValue, source);
            case 275:
                return Read((TUnit)origValue, source);
            case 276:
                return Read((TUnitAssets)origValue, source);
            case 277:
                return Read((TUnitBase)origValue, source);
            case 278:
                return Read((TUnitPrivate)origValue, source);
            case 279:
                return Read((TUnitSettings)origValue, source);
            case 280:
                return Read((UnequipItem)origValue, source);
            case 281:
                return Read((UnequipItemResult)origValue, source);
            case 282:
                return Read((UnitAttacked)origValue, source);
            case 283:
                return Read((UnitJoined)origValue, source);
            case 284:
                return Read((UnitLeft)origValue, source);
            case 285:
                return Read((UnitMove)origValue, source);
            case 286:
                return Read((UnitMoveShort)origValue, source);
            case 287:
                return Read((UnitSpawned)origValue, source);
            case 288:
                return Read((UnitUpdated)origValue, source);
            case 289:
                return Read((UnregisterClan)origValue, source);
            case 290:
                return Read((UnregisterClanResult)origValue, source);
            case 291:
                return Read((UpdatedGameOptions)origValue, source);
            case 292:
                return Read((UpdateInfo)origValue, source);
            case 293:
                return Read((UpdatePushToken)origValue, source);
            case 294:
                return Read((UpdateQuickSlot)origValue, source);
            case 295:
                return Read((UseClosetEffect)origValue, source);
            case 296:
                return Read((UseItem)origValue, source);
            case 297:
                return Read((UseItemResult)origValue, source);
            case 298:
                return Read((VoteCustomMap)origValue, source);
            case 299:
                return Read((VoteCustomMapResult)origValue, source);
            case 300:
                return Read((WeaponUpgrade)origValue, source);
            case 301:
                return Read((WeaponUpgradeResult)origValue, source);
            case 302:
                return Read((WelcomeField)origValue, source);
            case 303:
                return Read((WelcomeRoom)origValue, source);
            case 304:
                return Read((LeaveGameReady)origValue, source);
            // Any index outside 0 to 304 returns null instead of throwing. Callers therefore see
            // null for a type this model does not know, and must treat null as "not handled"
            // rather than as an empty message.
            default:
                return null;
        }
    }

    /// <summary>
    /// Runs the same logic as case 13 of Deserialize for AskQuestion.AnswerType, but as a
    /// standalone static method with an object parameter and an object result. Called with null, it
    /// reads into default(AskQuestion.AnswerType), the zero value. Called with a boxed AnswerType,
    /// it unboxes that value first. The switch case and this helper are separate copies, so a
    /// change to one has to be made in the other or the two paths read differently.
    /// </summary>
    internal static object ReadAskQuestionAnswerType(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((AskQuestion.AnswerType)origValue, source);
        }
        return Read(default(AskQuestion.AnswerType), source);
    }

    /// <summary>
    /// Same logic as case 34, for ChatReport.Type. The result comes back boxed, so a caller casts
    /// it back, as in (ChatReport.Type)ReadChatReportType(null, reader), which yields whatever Read
    /// produces when it starts from the zero value.
    /// </summary>
    internal static object ReadChatReportType(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((ChatReport.Type)origValue, source);
        }
        return Read(default(ChatReport.Type), source);
    }

    /// <summary>
    /// Same logic as case 38, for ClosetRequest.Type. A boxed value of an unrelated type, such as a
    /// string, fails at the unboxing cast with InvalidCastException, so the error shows up here
    /// rather than inside Read.
    /// </summary>
    internal static object ReadClosetRequestType(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((ClosetRequest.Type)origValue, source);
        }
        return Read(default(ClosetRequest.Type), source);
    }

    /// <summary>
    /// Handles EAccountType, the top-level enum at case 55; the name drops the leading E. A null
    /// argument produces Read(default(EAccountType), source), and a boxed EAccountType is unboxed
    /// and passed on as it is.
    /// </summary>
    internal static object ReadAccountType(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((EAccountType)origValue, source);
        }
        return Read(default(EAccountType), source);
    }

    /// <summary>
    /// Same logic as case 77, for GiveAsk.AskType. The null test has to stay ahead of the cast:
    /// with the order reversed, every call with null would throw NullReferenceException before Read
    /// is reached.
    /// </summary>
    internal static object ReadGiveAskType(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((GiveAsk.AskType)origValue, source);
        }
        return Read(default(GiveAsk.AskType), source);
    }

    /// <summary>
    /// Same logic as case 101, for LabRequest.Type. Unboxing copies the value, so Read works on a
    /// copy and the boxed origValue object is never changed. Only the return value carries what was
    /// read, so callers must use it rather than their own origValue.
    /// </summary>
    internal static object ReadLabRequestType(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((LabRequest.Type)origValue, source);
        }
        return Read(default(LabRequest.Type), source);
    }

    /// <summary>
    /// Same logic as case 105, for LineAccount.Type. Both branches call the same Read overload;
    /// they differ only in the starting value, which is either the caller's value or zero.
    /// </summary>
    internal static object ReadLineAccountType(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((LineAccount.Type)origValue, source);
        }
        return Read(default(LineAccount.Type), source);
    }

    /// <summary>
    /// Same logic as case 126, for Packet.Type, the enum nested in Packet. Passing a boxed Packet
    /// instance here, instead of its Type, fails at the cast because a class instance cannot be
    /// unboxed to an enum.
    /// </summary>
    internal static object ReadPacketType(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((Packet.Type)origValue, source);
        }
        return Read(default(Packet.Type), source);
    }

    /// <summary>
    /// Handles PetAction, the enum at case 127. The helper carries the enum's own name because
    /// PetAction is not nested in another type. Null produces the zero PetAction as the starting
    /// value.
    /// </summary>
    internal static object ReadPetAction(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((PetAction)origValue, source);
        }
        return Read(default(PetAction), source);
    }

    /// <summary>
    /// Same logic as case 133, for PetRequest.Type. The result is a boxed PetRequest.Type, even
    /// when the input was null.
    /// </summary>
    internal static object ReadPetRequestType(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((PetRequest.Type)origValue, source);
        }
        return Read(default(PetRequest.Type), source);
    }

    /// <summary>
    /// Same logic as case 148, for QueryPlayer.Type. A caller holding no earlier value passes null
    /// and gets Read's result when starting from zero.
    /// </summary>
    internal static object ReadQueryPlayerType(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((QueryPlayer.Type)origValue, source);
        }
        return Read(default(QueryPlayer.Type), source);
    }

    /// <summary>
    /// Same logic as case 169, for RideRequest.Type. Like every helper here, it is static and reads
    /// no instance state, so it can be called without a LesiaMSerializer object.
    /// </summary>
    internal static object ReadRideRequestType(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((RideRequest.Type)origValue, source);
        }
        return Read(default(RideRequest.Type), source);
    }

    /// <summary>
    /// Same logic as case 173, for RoomReport.Type. The explicit unboxing cast is what selects the
    /// RoomReport.Type overload of Read; passing the object straight through would not resolve to
    /// that overload.
    /// </summary>
    internal static object ReadRoomReportType(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((RoomReport.Type)origValue, source);
        }
        return Read(default(RoomReport.Type), source);
    }

    /// <summary>
    /// Same logic as case 178, for SceneChange.Type. A boxed SceneChange.Type keeps its value as
    /// Read's starting value, and null falls back to zero.
    /// </summary>
    internal static object ReadSceneChangeType(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((SceneChange.Type)origValue, source);
        }
        return Read(default(SceneChange.Type), source);
    }

    /// <summary>
    /// Handles SendSingleModeInfo.UseType, the enum at case 191, under a shortened name. The null
    /// and non-null branches call the same Read overload.
    /// </summary>
    internal static object ReadSingleModeUseType(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((SendSingleModeInfo.UseType)origValue, source);
        }
        return Read(default(SendSingleModeInfo.UseType), source);
    }

    /// <summary>
    /// Handles TGacha2.Type, the enum at case 229; the name drops the T prefix. Its checks match
    /// the switch case exactly, so both routes give the same result for the same input.
    /// </summary>
    internal static object ReadGacha2Type(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((TGacha2.Type)origValue, source);
        }
        return Read(default(TGacha2.Type), source);
    }

    /// <summary>
    /// Handles TLab.Status, the enum at case 235. It is the one nested enum named Status rather
    /// than Type, which is why the helper is named ReadLabStatus.
    /// </summary>
    internal static object ReadLabStatus(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((TLab.Status)origValue, source);
        }
        return Read(default(TLab.Status), source);
    }

    /// <summary>
    /// Same logic as case 241, for TNotice.Type. The enum is nested in TNotice, and the helper
    /// drops the T prefix from its name.
    /// </summary>
    internal static object ReadNoticeType(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((TNotice.Type)origValue, source);
        }
        return Read(default(TNotice.Type), source);
    }

    /// <summary>
    /// Same logic as case 247, for ToggleOption.Type. The result is the boxed enum from Read, so
    /// callers cast it back to ToggleOption.Type.
    /// </summary>
    internal static object ReadToggleOptionType(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((ToggleOption.Type)origValue, source);
        }
        return Read(default(ToggleOption.Type), source);
    }

    /// <summary>
    /// Same logic as case 259, for TPost.Type. Null becomes default(TPost.Type), and any other
    /// value has to be a boxed TPost.Type or the cast throws.
    /// </summary>
    internal static object ReadPostType(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((TPost.Type)origValue, source);
        }
        return Read(default(TPost.Type), source);
    }

    /// <summary>
    /// Same logic as case 268, for TRotation.Type, which is the last enum case before the classes
    /// that follow it in the switch. Null passes the zero value to Read, and a boxed TRotation.Type
    /// passes an unboxed copy.
    /// </summary>
    internal static object ReadRotationType(object origValue, ProtoReader source)
    {
        if (origValue != null)
        {
            return Read((TRotation.Type)origValue, source);
        }
        return Read(default(TRotation.Type), source);
    }
}
