/*
 * Fills a static lookup that maps each listed lesiam type, including nested types, to a fixed
 * integer from 0 to 304, inside the static constructor of this protobuf-net TypeModel subclass.
 * The static constructor runs once, before the class is first used, so the table is complete
 * before any member of the class can read it. The integers have no gaps. They follow the type
 * names in alphabetical order, ignoring case, with each nested type placed directly after its
 * parent. The one exception is LeaveGameReady, which is appended at the end. Each type and each
 * integer appears exactly once.
 */
using System;
using System.Collections.Generic;
 
public sealed partial class LesiaMSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// The runtime calls this once, before the first access to a static member or the first
    /// instance. If it throws, for example because Dictionary.Add rejects a type that was already
    /// added, the failure surfaces as a TypeInitializationException. The class then stays unusable
    /// for the rest of the process, so a duplicate entry here breaks every use of the serializer.
    /// </summary>
    static LesiaMSerializer()
    {
        // The capacity of 305 equals the number of entries added below (indices 0 to 304), so the
        // dictionary is filled without resizing. Adding a type without raising this number still
        // works, but it costs one internal resize.
        knownTypes = new Dictionary<Type, int>(305);
        // Each Add below raises the index by exactly one, so a type's value equals its position in
        // this list. Inserting a type in the middle would renumber every entry after it. Appending
        // it at the end and giving it the next free number leaves all existing values as they are.
        knownTypes.Add(typeof(lesiam.AcceptClanInvite), 0);
        knownTypes.Add(typeof(lesiam.AcceptClanInviteResult), 1);
        knownTypes.Add(typeof(lesiam.AddFriend), 2);
        knownTypes.Add(typeof(lesiam.AddFriendResult), 3);
        knownTypes.Add(typeof(lesiam.AdminCommand), 4);
        knownTypes.Add(typeof(lesiam.AdminCommandResult), 5);
        knownTypes.Add(typeof(lesiam.Alert), 6);
        knownTypes.Add(typeof(lesiam.AnswerBestFriend), 7);
        knownTypes.Add(typeof(lesiam.AnswerBestFriendResult), 8);
        knownTypes.Add(typeof(lesiam.AnswerConfession), 9);
        knownTypes.Add(typeof(lesiam.AnswerConfessionResult), 10);
        knownTypes.Add(typeof(lesiam.AnswerQuestion), 11);
        knownTypes.Add(typeof(lesiam.AskQuestion), 12);
        // A nested type is its own dictionary key with its own index. The entry for AskQuestion
        // does not cover AskQuestion.AnswerType, so each nested type that needs a number must be
        // listed explicitly, right after its parent.
        knownTypes.Add(typeof(lesiam.AskQuestion.AnswerType), 13);
        knownTypes.Add(typeof(lesiam.BanClanMember), 14);
        knownTypes.Add(typeof(lesiam.BanClanMemberResult), 15);
        knownTypes.Add(typeof(lesiam.BuffAdded), 16);
        knownTypes.Add(typeof(lesiam.BuffRemoved), 17);
        knownTypes.Add(typeof(lesiam.BuyItem), 18);
        knownTypes.Add(typeof(lesiam.BuyItemResult), 19);
        knownTypes.Add(typeof(lesiam.CashLimit), 20);
        knownTypes.Add(typeof(lesiam.CashLimitResult), 21);
        knownTypes.Add(typeof(lesiam.CatchSwitchInfo), 22);
        knownTypes.Add(typeof(lesiam.ChangeAllowObservation), 23);
        knownTypes.Add(typeof(lesiam.ChangeClanMark), 24);
        knownTypes.Add(typeof(lesiam.ChangeClanMarkResult), 25);
        knownTypes.Add(typeof(lesiam.ChangeClanMaster), 26);
        knownTypes.Add(typeof(lesiam.ChangeClanMasterResult), 27);
        knownTypes.Add(typeof(lesiam.ChangeClanName), 28);
        knownTypes.Add(typeof(lesiam.ChangeClanNameResult), 29);
        knownTypes.Add(typeof(lesiam.ChangeCustomMapName), 30);
        knownTypes.Add(typeof(lesiam.ChangeCustomMapNameResult), 31);
        knownTypes.Add(typeof(lesiam.ChangePlayerMode), 32);
        knownTypes.Add(typeof(lesiam.ChatReport), 33);
        // ChatReport.Type (34) and ClosetRequest.Type (38) share the simple name Type. The
        // dictionary compares full Type objects, not names, so these are distinct keys and can
        // never collide with each other.
        knownTypes.Add(typeof(lesiam.ChatReport.Type), 34);
        knownTypes.Add(typeof(lesiam.ChatReportResult), 35);
        knownTypes.Add(typeof(lesiam.ClearItemTiles), 36);
        knownTypes.Add(typeof(lesiam.ClosetRequest), 37);
        knownTypes.Add(typeof(lesiam.ClosetRequest.Type), 38);
        knownTypes.Add(typeof(lesiam.ClosetResult), 39);
        knownTypes.Add(typeof(lesiam.CreateAccount), 40);
        knownTypes.Add(typeof(lesiam.CreateAccountResult), 41);
        knownTypes.Add(typeof(lesiam.CreateClan), 42);
        knownTypes.Add(typeof(lesiam.CreateClanResult), 43);
        knownTypes.Add(typeof(lesiam.CreateRoom), 44);
        knownTypes.Add(typeof(lesiam.CreateRoomResult), 45);
        knownTypes.Add(typeof(lesiam.CreateSubRoom), 46);
        knownTypes.Add(typeof(lesiam.CustomLobbyEvent), 47);
        knownTypes.Add(typeof(lesiam.DepositClanGameMoney), 48);
        knownTypes.Add(typeof(lesiam.DepositClanGameMoneyResult), 49);
        knownTypes.Add(typeof(lesiam.DestroyClan), 50);
        knownTypes.Add(typeof(lesiam.DestroyClanResult), 51);
        knownTypes.Add(typeof(lesiam.Dialog), 52);
        knownTypes.Add(typeof(lesiam.DialogAnswer), 53);
        knownTypes.Add(typeof(lesiam.DialogEnd), 54);
        knownTypes.Add(typeof(lesiam.EAccountType), 55);
        knownTypes.Add(typeof(lesiam.EquipEmblem), 56);
        knownTypes.Add(typeof(lesiam.EquipEmblemResult), 57);
        knownTypes.Add(typeof(lesiam.EquipOneShotSkill), 58);
        knownTypes.Add(typeof(lesiam.EventTouched), 59);
        knownTypes.Add(typeof(lesiam.FieldUpdated), 60);
        knownTypes.Add(typeof(lesiam.FireCustomEvent), 61);
        knownTypes.Add(typeof(lesiam.FireMultiCustomEvent), 62);
        knownTypes.Add(typeof(lesiam.FixedDirection), 63);
        knownTypes.Add(typeof(lesiam.FollowFriend), 64);
        knownTypes.Add(typeof(lesiam.FollowFriendResult), 65);
        knownTypes.Add(typeof(lesiam.GetClan), 66);
        knownTypes.Add(typeof(lesiam.GetClanResult), 67);
        knownTypes.Add(typeof(lesiam.GetDropItem), 68);
        knownTypes.Add(typeof(lesiam.GetEmblemAlert), 69);
        knownTypes.Add(typeof(lesiam.GetFriends), 70);
        knownTypes.Add(typeof(lesiam.GetFriendsResult), 71);
        knownTypes.Add(typeof(lesiam.GetRooms), 72);
        knownTypes.Add(typeof(lesiam.GetRoomsResult), 73);
        knownTypes.Add(typeof(lesiam.GiftItem), 74);
        knownTypes.Add(typeof(lesiam.GiftItemResult), 75);
        knownTypes.Add(typeof(lesiam.GiveAsk), 76);
        knownTypes.Add(typeof(lesiam.GiveAsk.AskType), 77);
        knownTypes.Add(typeof(lesiam.GotQuest), 78);
        knownTypes.Add(typeof(lesiam.GotSkill), 79);
        knownTypes.Add(typeof(lesiam.HitByUnit), 80);
        knownTypes.Add(typeof(lesiam.IncreaseClanMaxPlayers), 81);
        knownTypes.Add(typeof(lesiam.IncreaseClanMaxPlayersResult), 82);
        knownTypes.Add(typeof(lesiam.IncreaseCustomMapSize), 83);
        knownTypes.Add(typeof(lesiam.IncreaseCustomMapSizeResult), 84);
        knownTypes.Add(typeof(lesiam.InputCoupon), 85);
        knownTypes.Add(typeof(lesiam.InputCouponResult), 86);
        knownTypes.Add(typeof(lesiam.InviteClan), 87);
        knownTypes.Add(typeof(lesiam.InviteClanResult), 88);
        knownTypes.Add(typeof(lesiam.InviteLineFriend), 89);
        knownTypes.Add(typeof(lesiam.InviteLineFriendResult), 90);
        knownTypes.Add(typeof(lesiam.JoinEvent), 91);
        knownTypes.Add(typeof(lesiam.JoinEventResult), 92);
        knownTypes.Add(typeof(lesiam.JoinRoom), 93);
        knownTypes.Add(typeof(lesiam.JoinRoomResult), 94);
        knownTypes.Add(typeof(lesiam.JoinSecretSubRoom), 95);
        // KickedByRoom comes before KickPlayerVoteStart because the order ignores case: after
        // "Kick", 'e' sorts before 'p'. A plain ordinal comparison would put the uppercase 'P'
        // first and swap them. Any new name placed by hand must follow the same case-blind rule to
        // match the existing order.
        knownTypes.Add(typeof(lesiam.KickedByRoom), 96);
        knownTypes.Add(typeof(lesiam.KickPlayerVoteStart), 97);
        knownTypes.Add(typeof(lesiam.LabQueryInfo), 98);
        knownTypes.Add(typeof(lesiam.LabQueryInfoResult), 99);
        knownTypes.Add(typeof(lesiam.LabRequest), 100);
        knownTypes.Add(typeof(lesiam.LabRequest.Type), 101);
        knownTypes.Add(typeof(lesiam.LabResult), 102);
        knownTypes.Add(typeof(lesiam.LeaveRoom), 103);
        knownTypes.Add(typeof(lesiam.LineAccount), 104);
        knownTypes.Add(typeof(lesiam.LineAccount.Type), 105);
        knownTypes.Add(typeof(lesiam.Login), 106);
        knownTypes.Add(typeof(lesiam.LoginedOtherDevice), 107);
        knownTypes.Add(typeof(lesiam.LoginGame), 108);
        knownTypes.Add(typeof(lesiam.LoginGameResult), 109);
        knownTypes.Add(typeof(lesiam.LoginResult), 110);
        knownTypes.Add(typeof(lesiam.MakePublic), 111);
        knownTypes.Add(typeof(lesiam.MakePublicResult), 112);
        knownTypes.Add(typeof(lesiam.MoveItemtileRequest), 113);
        knownTypes.Add(typeof(lesiam.MoveItemtileResult), 114);
        knownTypes.Add(typeof(lesiam.MultiUnitJoined), 115);
        knownTypes.Add(typeof(lesiam.MultiUnitMove), 116);
        knownTypes.Add(typeof(lesiam.NameCheck), 117);
        knownTypes.Add(typeof(lesiam.NameCheckResult), 118);
        knownTypes.Add(typeof(lesiam.NpcEnded), 119);
        knownTypes.Add(typeof(lesiam.NpcNext), 120);
        knownTypes.Add(typeof(lesiam.NpcSay), 121);
        knownTypes.Add(typeof(lesiam.NpcSelect), 122);
        knownTypes.Add(typeof(lesiam.NpcShop), 123);
        knownTypes.Add(typeof(lesiam.OccupationState), 124);
        knownTypes.Add(typeof(lesiam.Packet), 125);
        knownTypes.Add(typeof(lesiam.Packet.Type), 126);
        knownTypes.Add(typeof(lesiam.PetAction), 127);
        knownTypes.Add(typeof(lesiam.PetNameColor), 128);
        knownTypes.Add(typeof(lesiam.PetNameColorResult), 129);
        knownTypes.Add(typeof(lesiam.PetRename), 130);
        knownTypes.Add(typeof(lesiam.PetRenameResult), 131);
        knownTypes.Add(typeof(lesiam.PetRequest), 132);
        knownTypes.Add(typeof(lesiam.PetRequest.Type), 133);
        knownTypes.Add(typeof(lesiam.PetResult), 134);
        knownTypes.Add(typeof(lesiam.PetUpdated), 135);
        knownTypes.Add(typeof(lesiam.Ping), 136);
        knownTypes.Add(typeof(lesiam.PlayerJoinedRoom), 137);
        knownTypes.Add(typeof(lesiam.PlayerLeftRoom), 138);
        knownTypes.Add(typeof(lesiam.PlayerPingUpdated), 139);
        knownTypes.Add(typeof(lesiam.PlayerUpdated), 140);
        knownTypes.Add(typeof(lesiam.PutItemTile), 141);
        knownTypes.Add(typeof(lesiam.PutMultiItemTiles), 142);
        knownTypes.Add(typeof(lesiam.QueryBuyItem), 143);
        knownTypes.Add(typeof(lesiam.QueryBuyItemResult), 144);
        knownTypes.Add(typeof(lesiam.QueryInvitedLineFriends), 145);
        knownTypes.Add(typeof(lesiam.QueryInvitedLineFriendsResult), 146);
        knownTypes.Add(typeof(lesiam.QueryPlayer), 147);
        knownTypes.Add(typeof(lesiam.QueryPlayer.Type), 148);
        knownTypes.Add(typeof(lesiam.QueryPlayerResult), 149);
        knownTypes.Add(typeof(lesiam.QuestCompleted), 150);
        knownTypes.Add(typeof(lesiam.QuestUpdated), 151);
        knownTypes.Add(typeof(lesiam.RemoveFriend), 152);
        knownTypes.Add(typeof(lesiam.RemoveFriendResult), 153);
        knownTypes.Add(typeof(lesiam.RemoveSkillAndAllEffect), 154);
        knownTypes.Add(typeof(lesiam.Rename), 155);
        knownTypes.Add(typeof(lesiam.RenameResult), 156);
        knownTypes.Add(typeof(lesiam.ReportPlayer), 157);
        knownTypes.Add(typeof(lesiam.ReportPlayerResult), 158);
        knownTypes.Add(typeof(lesiam.RequestGetPost), 159);
        knownTypes.Add(typeof(lesiam.RequestGetPostResult), 160);
        knownTypes.Add(typeof(lesiam.RequestKickPlayer), 161);
        knownTypes.Add(typeof(lesiam.RequestPostbox), 162);
        knownTypes.Add(typeof(lesiam.RequestPostboxResult), 163);
        knownTypes.Add(typeof(lesiam.RequestValidateApk), 164);
        knownTypes.Add(typeof(lesiam.RequestValidateApkResult), 165);
        knownTypes.Add(typeof(lesiam.ResponseLineInvite), 166);
        knownTypes.Add(typeof(lesiam.ResponseLineInviteResult), 167);
        knownTypes.Add(typeof(lesiam.RideRequest), 168);
        knownTypes.Add(typeof(lesiam.RideRequest.Type), 169);
        knownTypes.Add(typeof(lesiam.RideResult), 170);
        knownTypes.Add(typeof(lesiam.RoomPlayerUpdated), 171);
        knownTypes.Add(typeof(lesiam.RoomReport), 172);
        knownTypes.Add(typeof(lesiam.RoomReport.Type), 173);
        knownTypes.Add(typeof(lesiam.RoomStateChanged), 174);
        knownTypes.Add(typeof(lesiam.RoomSummaryChanged), 175);
        knownTypes.Add(typeof(lesiam.Say), 176);
        knownTypes.Add(typeof(lesiam.SceneChange), 177);
        // Not every nested type is called Type. AnswerType, AskType, UseType and TLab.Status
        // follow the same rule and sit directly after their containing type.
        knownTypes.Add(typeof(lesiam.SceneChange.Type), 178);
        knownTypes.Add(typeof(lesiam.SelectCustomMap), 179);
        knownTypes.Add(typeof(lesiam.SelectCustomMapResult), 180);
        knownTypes.Add(typeof(lesiam.SelfAttacked), 181);
        knownTypes.Add(typeof(lesiam.SellItem), 182);
        knownTypes.Add(typeof(lesiam.SellItemResult), 183);
        knownTypes.Add(typeof(lesiam.SendConfession), 184);
        knownTypes.Add(typeof(lesiam.SendConfessionResult), 185);
        knownTypes.Add(typeof(lesiam.SendInviteRoom), 186);
        knownTypes.Add(typeof(lesiam.SendInviteRoomResult), 187);
        knownTypes.Add(typeof(lesiam.SendSelectBestFriend), 188);
        knownTypes.Add(typeof(lesiam.SendSelectBestFriendResult), 189);
        knownTypes.Add(typeof(lesiam.SendSingleModeInfo), 190);
        knownTypes.Add(typeof(lesiam.SendSingleModeInfo.UseType), 191);
        knownTypes.Add(typeof(lesiam.SendStopDash), 192);
        knownTypes.Add(typeof(lesiam.SessionKey), 193);
        knownTypes.Add(typeof(lesiam.SetClanComment), 194);
        knownTypes.Add(typeof(lesiam.SetClanCommentResult), 195);
        knownTypes.Add(typeof(lesiam.SetClanMemberAs), 196);
        knownTypes.Add(typeof(lesiam.SetClanMemberAsResult), 197);
        knownTypes.Add(typeof(lesiam.SetCustomSetting), 198);
        knownTypes.Add(typeof(lesiam.SetFriendComment), 199);
        knownTypes.Add(typeof(lesiam.SetFriendCommentResult), 200);
        knownTypes.Add(typeof(lesiam.SetGameSetting), 201);
        knownTypes.Add(typeof(lesiam.SetGameSettingResult), 202);
        knownTypes.Add(typeof(lesiam.SetRecommendFriend), 203);
        knownTypes.Add(typeof(lesiam.SetRecommendFriendResult), 204);
        knownTypes.Add(typeof(lesiam.ShotMultiSkill), 205);
        knownTypes.Add(typeof(lesiam.ShotSkill), 206);
        knownTypes.Add(typeof(lesiam.ShowCenterLabel), 207);
        knownTypes.Add(typeof(lesiam.ShowDamage), 208);
        knownTypes.Add(typeof(lesiam.ShowEffect), 209);
        knownTypes.Add(typeof(lesiam.SkillAttacked), 210);
        knownTypes.Add(typeof(lesiam.SpecialAction), 211);
        knownTypes.Add(typeof(lesiam.SpecialActionRequest), 212);
        knownTypes.Add(typeof(lesiam.StartGame), 213);
        knownTypes.Add(typeof(lesiam.StopSkill), 214);
        // TGacha2 follows TGacha because a name sorts after any name that is its own prefix.
        // TGacha2.Type then follows TGacha2, keeping the nested type behind its own parent rather
        // than behind TGacha.
        knownTypes.Add(typeof(lesiam.SyncPing), 215);
        knownTypes.Add(typeof(lesiam.SyncPong), 216);
        knownTypes.Add(typeof(lesiam.TChannel), 217);
        knownTypes.Add(typeof(lesiam.TChatReport), 218);
        knownTypes.Add(typeof(lesiam.TClan), 219);
        knownTypes.Add(typeof(lesiam.TCloset), 220);
        knownTypes.Add(typeof(lesiam.TCustomEvent), 221);
        knownTypes.Add(typeof(lesiam.TDefenseRecord), 222);
        knownTypes.Add(typeof(lesiam.TEffect), 223);
        knownTypes.Add(typeof(lesiam.TEmblem), 224);
        knownTypes.Add(typeof(lesiam.TEventItem), 225);
        knownTypes.Add(typeof(lesiam.TField), 226);
        knownTypes.Add(typeof(lesiam.TGacha), 227);
        // TNotice.Type (241) comes before TNoticeAD (242) and TNoticeEvent (243). The parent-first
        // placement of nested types takes precedence over the plain spelling of the sibling names.
        knownTypes.Add(typeof(lesiam.TGacha2), 228);
        knownTypes.Add(typeof(lesiam.TGacha2.Type), 229);
        knownTypes.Add(typeof(lesiam.TGameOptions), 230);
        knownTypes.Add(typeof(lesiam.TItem), 231);
        knownTypes.Add(typeof(lesiam.TItemTile), 232);
        knownTypes.Add(typeof(lesiam.TKeyValue), 233);
        knownTypes.Add(typeof(lesiam.TLab), 234);
        knownTypes.Add(typeof(lesiam.TLab.Status), 235);
        knownTypes.Add(typeof(lesiam.TLadder), 236);
        knownTypes.Add(typeof(lesiam.TMode), 237);
        knownTypes.Add(typeof(lesiam.TMove), 238);
        knownTypes.Add(typeof(lesiam.TNickColor), 239);
        knownTypes.Add(typeof(lesiam.TNotice), 240);
        knownTypes.Add(typeof(lesiam.TNotice.Type), 241);
        knownTypes.Add(typeof(lesiam.TNoticeAD), 242);
        knownTypes.Add(typeof(lesiam.TNoticeEvent), 243);
        // ToggleAddFriendOption sits among the T-prefixed data types because, with case ignored,
        // "To" falls between "TN" and "TP". Its neighbours TNoticeEvent (243) and TPet (248) show
        // where the boundary lies.
        knownTypes.Add(typeof(lesiam.ToggleAddFriendOption), 244);
        knownTypes.Add(typeof(lesiam.ToggleInviteRoomOption), 245);
        knownTypes.Add(typeof(lesiam.ToggleOption), 246);
        knownTypes.Add(typeof(lesiam.ToggleOption.Type), 247);
        knownTypes.Add(typeof(lesiam.TPet), 248);
        knownTypes.Add(typeof(lesiam.TPlayer), 249);
        knownTypes.Add(typeof(lesiam.TPlayerClan), 250);
        knownTypes.Add(typeof(lesiam.TPlayerDetailInfo), 251);
        knownTypes.Add(typeof(lesiam.TPlayerFriend), 252);
        knownTypes.Add(typeof(lesiam.TPlayerGame), 253);
        knownTypes.Add(typeof(lesiam.TPlayerGameResult), 254);
        knownTypes.Add(typeof(lesiam.TPlayerPrivate), 255);
        knownTypes.Add(typeof(lesiam.TPlayerPublic), 256);
        knownTypes.Add(typeof(lesiam.TPlayerRPG), 257);
        knownTypes.Add(typeof(lesiam.TPost), 258);
        knownTypes.Add(typeof(lesiam.TPost.Type), 259);
        knownTypes.Add(typeof(lesiam.TQuest), 260);
        knownTypes.Add(typeof(lesiam.TQuestMission), 261);
        // TrackPage lands between TQuestMission and TRide for the same case-blind reason. "tra"
        // sorts after "tq" and before "tri", so lowercase letters in a name do not move it out of
        // the T group.
        knownTypes.Add(typeof(lesiam.TrackPage), 262);
        knownTypes.Add(typeof(lesiam.TRide), 263);
        knownTypes.Add(typeof(lesiam.TRoom), 264);
        knownTypes.Add(typeof(lesiam.TRoomCustom), 265);
        knownTypes.Add(typeof(lesiam.TRoomStub), 266);
        knownTypes.Add(typeof(lesiam.TRotation), 267);
        knownTypes.Add(typeof(lesiam.TRotation.Type), 268);
        knownTypes.Add(typeof(lesiam.TSetItem), 269);
        knownTypes.Add(typeof(lesiam.TShotSkill), 270);
        knownTypes.Add(typeof(lesiam.TSingleItem), 271);
        knownTypes.Add(typeof(lesiam.TSingleModeInfo), 272);
        knownTypes.Add(typeof(lesiam.TSkill), 273);
        knownTypes.Add(typeof(lesiam.TSwitchInfo), 274);
        knownTypes.Add(typeof(lesiam.TUnit), 275);
        knownTypes.Add(typeof(lesiam.TUnitAssets), 276);
        knownTypes.Add(typeof(lesiam.TUnitBase), 277);
        knownTypes.Add(typeof(lesiam.TUnitPrivate), 278);
        knownTypes.Add(typeof(lesiam.TUnitSettings), 279);
        knownTypes.Add(typeof(lesiam.UnequipItem), 280);
        knownTypes.Add(typeof(lesiam.UnequipItemResult), 281);
        knownTypes.Add(typeof(lesiam.UnitAttacked), 282);
        knownTypes.Add(typeof(lesiam.UnitJoined), 283);
        knownTypes.Add(typeof(lesiam.UnitLeft), 284);
        knownTypes.Add(typeof(lesiam.UnitMove), 285);
        knownTypes.Add(typeof(lesiam.UnitMoveShort), 286);
        knownTypes.Add(typeof(lesiam.UnitSpawned), 287);
        knownTypes.Add(typeof(lesiam.UnitUpdated), 288);
        // Entries 0 to 289 run without gaps up to UnregisterClan, and the run continues at 290 on
        // the next entry. Every listed type therefore maps to a value in the range 0 to 304.
        knownTypes.Add(typeof(lesiam.UnregisterClan), 289);
        // LeaveGameReady takes the last index, 304. A new type added after it would get index 305,
        // and the capacity above would then be one short.
        knownTypes.Add(typeof(lesiam.UnregisterClanResult), 290);
        knownTypes.Add(typeof(lesiam.UpdatedGameOptions), 291);
        knownTypes.Add(typeof(lesiam.UpdateInfo), 292);
        knownTypes.Add(typeof(lesiam.UpdatePushToken), 293);
        knownTypes.Add(typeof(lesiam.UpdateQuickSlot), 294);
        knownTypes.Add(typeof(lesiam.UseClosetEffect), 295);
        knownTypes.Add(typeof(lesiam.UseItem), 296);
        knownTypes.Add(typeof(lesiam.UseItemResult), 297);
        // VoteCustomMap and its result type take 298 and 299, keeping the request-then-result
        // pairing seen throughout the list. Each result type is a separate key with the next index
        // after its request.
        knownTypes.Add(typeof(lesiam.VoteCustomMap), 298);
        knownTypes.Add(typeof(lesiam.VoteCustomMapResult), 299);
        knownTypes.Add(typeof(lesiam.WeaponUpgrade), 300);
        knownTypes.Add(typeof(lesiam.WeaponUpgradeResult), 301);
        knownTypes.Add(typeof(lesiam.WelcomeField), 302);
        // WelcomeRoom, at 303, is the last name in alphabetical order. Everything from index 0 up
        // to here follows the case-blind sort without exception.
        knownTypes.Add(typeof(lesiam.WelcomeRoom), 303);
        // LeaveGameReady would fall alphabetically between LabResult (102) and LeaveRoom (103),
        // but it is appended here with 304. Moving it to its alphabetical position would shift
        // LeaveRoom and every later entry up by one. It would also make this no longer the highest
        // index, even though the capacity of 305 would stay correct.
        knownTypes.Add(typeof(lesiam.LeaveGameReady), 304);
    }
}
