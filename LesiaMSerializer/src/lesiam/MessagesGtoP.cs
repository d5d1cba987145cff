// lesiam protocol types (protobuf-net contracts): messages G to P.
using System.Collections.Generic;
using ProtoBuf;

namespace lesiam
{
	[ProtoContract] public partial class GetClan : IExtensible
	{
		/// <summary>
		/// GetClan has no fields of its own, so its body is empty except for any unknown fields
		/// that protobuf-net keeps in this extension object. The field starts null and gets an
		/// object only when the library asks with createIfMissing set.
		/// </summary>
		IExtension extensionObject;
		/// <summary>
		/// This explicit interface implementation keeps the extension hook off the public surface.
		/// Extensible.GetExtensionObject takes the field by ref, so it can create and store the
		/// object on first write and can hand back nothing on read when no extra data was kept.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class GetClanResult : IExtensible
	{
		/// <summary>
		/// status, message and clan use tags 1 to 3. On the wire, the tag number identifies each
		/// field, not the property name. Renaming a property leaves the encoding unchanged, but
		/// renumbering a tag breaks exchange with any peer that uses the old numbers.
		/// </summary>
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		/// <summary>
		/// clan refers to another contract. When it is null, nothing is written for tag 3, and a
		/// reader that finds no tag 3 leaves it null, so callers must check it before use.
		/// </summary>
		[ProtoMember(3)] public TClan clan { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class GetDropItem : IExtensible
	{
		/// <summary>
		/// GetDropItem, like the other requests here that have no members, gets all its meaning
		/// from its type. Any field added later needs a tag number that no other member of this
		/// type uses.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class GetEmblemAlert : IExtensible
	{
		/// <summary>
		/// This list is get-only and has an initializer, so it is never null. protobuf-net
		/// deserializes by adding elements to this existing instance, so reading into a reused
		/// object appends to whatever the list already holds.
		/// </summary>
		[ProtoMember(1)] public List<int> emblemIDs { get; } = new List<int>();
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class GetFriends : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class GetFriendsResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		/// <summary>
		/// players and incomingPlayers have the same element type, TPlayer, and differ only by tag,
		/// 3 versus 4. Swapping the two tag numbers would quietly move entries from one list to the
		/// other rather than fail.
		/// </summary>
		[ProtoMember(3)] public List<TPlayer> players { get; } = new List<TPlayer>();
		[ProtoMember(4)] public List<TPlayer> incomingPlayers { get; } = new List<TPlayer>();
		/// <summary>
		/// recommended is one optional player, and showRecommendFriend is a separate bool. The two
		/// travel independently, so a true flag with a null player, or a player with a false flag,
		/// decodes without error.
		/// </summary>
		[ProtoMember(5)] public TPlayer recommended { get; set; }
		[ProtoMember(6)] public bool showRecommendFriend { get; set; }
		[ProtoMember(7)] public string myComment { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class GetRooms : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class GetRoomsResult : IExtensible
	{
		/// <summary>
		/// GetRoomsResult has no status and message pair, only rooms. An empty list writes no bytes
		/// for tag 1, and decoding such a message gives an empty list rather than null because of
		/// the initializer.
		/// </summary>
		[ProtoMember(1)] public List<TRoom> rooms { get; } = new List<TRoom>();
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class GiftItem : IExtensible
	{
		/// <summary>
		/// dataID and param1 are 32-bit ints, while targetID is a long, so target ids beyond the
		/// int range survive here but data ids do not.
		/// </summary>
		[ProtoMember(1)] public int dataID { get; set; }
		[ProtoMember(2)] public long targetID { get; set; }
		[ProtoMember(3)] public int param1 { get; set; }
		/// <summary>
		/// signedData and signature are carried as opaque strings, and this type does not compare
		/// one against the other.
		/// </summary>
		[ProtoMember(4)] public string signedData { get; set; }
		[ProtoMember(5)] public string signature { get; set; }
		/// <summary>
		/// option is an int and onestore is a bool, at tags 6 and 7. When the sender leaves them
		/// out, they decode as 0 and false.
		/// </summary>
		[ProtoMember(6)] public int option { get; set; }
		[ProtoMember(7)] public bool onestore { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class GiftItemResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		/// <summary>
		/// itemID is independent of status on the wire, and it decodes as zero whenever the sender
		/// omitted it.
		/// </summary>
		[ProtoMember(3)] public int itemID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class GiveAsk : IExtensible
	{
		/// <summary>
		/// AskType names only NONE, and it is not the declared type of askType, which is a plain
		/// int. Any integer therefore round-trips, and casting anything but 0 to AskType gives an
		/// unnamed enum value.
		/// </summary>
		[ProtoContract] public enum AskType
		{
			NONE = 0
		}
		[ProtoMember(1)] public int askType { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class GotQuest : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class GotSkill : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class HitByUnit : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class IncreaseClanMaxPlayers : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class IncreaseClanMaxPlayersResult : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class IncreaseCustomMapSize : IExtensible
	{
		/// <summary>
		/// increase is the only payload. A message that lacks tag 1 reads as false, because false
		/// is the default for bool.
		/// </summary>
		[ProtoMember(1)] public bool increase { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class IncreaseCustomMapSizeResult : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class InputCoupon : IExtensible
	{
		/// <summary>
		/// couponID is carried as given, and this type does no trimming, case folding or format
		/// check.
		/// </summary>
		[ProtoMember(1)] public string couponID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class InputCouponResult : IExtensible
	{
		/// <summary>
		/// Many result types in this file use the same status and message pair at tags 1 and 2.
		/// NameCheckResult, PetNameColorResult and PetRenameResult instead call their tag-1 field
		/// result.
		/// </summary>
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class InviteClan : IExtensible
	{
		/// <summary>
		/// The invitee is named by userName, a string, not by a numeric id as in
		/// KickPlayerVoteStart.
		/// </summary>
		[ProtoMember(1)] public string userName { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class InviteClanResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class InviteLineFriend : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class InviteLineFriendResult : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class JoinEvent : IExtensible
	{
		/// <summary>
		/// name and deviceID are both free-form strings, and the contract imposes no format or
		/// length on either.
		/// </summary>
		[ProtoMember(1)] public string name { get; set; }
		[ProtoMember(2)] public string deviceID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class JoinEventResult : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class JoinRoom : IExtensible
	{
		/// <summary>
		/// roomID is a long and secret is a plain string beside it. byInvite and mode are
		/// independent and read as false and 0 when absent.
		/// </summary>
		[ProtoMember(1)] public long roomID { get; set; }
		[ProtoMember(2)] public string secret { get; set; }
		[ProtoMember(3)] public bool byInvite { get; set; }
		[ProtoMember(4)] public int mode { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class JoinRoomResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		/// <summary>
		/// room stays null when tag 3 is absent, so a result can decode with only status and
		/// message set.
		/// </summary>
		[ProtoMember(3)] public TRoom room { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class JoinSecretSubRoom : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class KickPlayerVoteStart : IExtensible
	{
		/// <summary>
		/// playerID names the target by a long id, and message carries text with it. Either may be
		/// absent on the wire and then reads as 0 or null.
		/// </summary>
		[ProtoMember(1)] public long playerID { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class KickedByRoom : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class LabQueryInfo : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class LabQueryInfoResult : IExtensible
	{
		/// <summary>
		/// LabQueryInfoResult carries only lab, at tag 1, while LabResult puts the same TLab at tag
		/// 3 after status and message. Code that moves data between the two must map the fields by
		/// name, not by tag.
		/// </summary>
		[ProtoMember(1)] public TLab lab { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class LabRequest : IExtensible
	{
		/// <summary>
		/// Type names the codes 0 through 5, but the type field below is an int. The enum only
		/// labels the codes, and a value such as 6 still decodes and is passed through unchanged.
		/// </summary>
		[ProtoContract] public enum Type
		{
			RESEARCH_START = 0, RESEARCH_CANCEL = 1, RE_RESEARCH = 2, UPGRADE_START = 3, UPGRADE_IMMEDIATE = 4,
			BUY_SKIN = 5
		}
		/// <summary>
		/// Casting type to LabRequest.Type maps, for example, 3 to UPGRADE_START. Values outside 0
		/// to 5 cast to unnamed enum values instead of throwing.
		/// </summary>
		[ProtoMember(1)] public int type { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class LabResult : IExtensible
	{
		/// <summary>
		/// LabResult pairs the usual status and message with a lab snapshot at tag 3, which is null
		/// when omitted.
		/// </summary>
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		[ProtoMember(3)] public TLab lab { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class LeaveGameReady : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class LeaveRoom : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class LineAccount : IExtensible
	{
		/// <summary>
		/// LineAccount declares a nested Type with only NONE and has no serialized fields, so it
		/// encodes to an empty body.
		/// </summary>
		[ProtoContract] public enum Type
		{
			NONE = 0
		}
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class Login : IExtensible
	{
		/// <summary>
		/// userID and password are plain strings at tags 1 and 2. options is a nested contract that
		/// stays null when tag 3 is absent.
		/// </summary>
		[ProtoMember(1)] public string userID { get; set; }
		[ProtoMember(2)] public string password { get; set; }
		[ProtoMember(3)] public TGameOptions options { get; set; }
		/// <summary>
		/// clientVersion and patchVersion are separate ints at tags 4 and 7, and this type does not
		/// relate one to the other.
		/// </summary>
		[ProtoMember(4)] public int clientVersion { get; set; }
		[ProtoMember(5)] public string deviceID { get; set; }
		[ProtoMember(6)] public bool registerLadderID { get; set; }
		[ProtoMember(7)] public int patchVersion { get; set; }
		[ProtoMember(8)] public int accountType { get; set; }
		[ProtoMember(9)] public bool changeChannel { get; set; }
		[ProtoMember(10)] public bool please { get; set; }
		/// <summary>
		/// Login sends loginServerStep, loginServerID and loginAuthenToken at tags 11 to 13.
		/// LoginResult returns a field with the same name, loginAuthenToken, at tag 30, next to
		/// loginIp and loginPort. The shared name sits at different tags in the two types, so
		/// copying between them must go by property.
		/// </summary>
		[ProtoMember(11)] public int loginServerStep { get; set; }
		[ProtoMember(12)] public int loginServerID { get; set; }
		[ProtoMember(13)] public string loginAuthenToken { get; set; }
		[ProtoMember(14)] public string email { get; set; }
		[ProtoMember(15)] public int clientOS { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class LoginGame : IExtensible
	{
		/// <summary>
		/// LoginGame identifies the caller with two longs and a token string, and it does not check
		/// the token's format.
		/// </summary>
		[ProtoMember(1)] public long playerID { get; set; }
		[ProtoMember(2)] public long roomID { get; set; }
		[ProtoMember(3)] public string token { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class LoginGameResult : IExtensible
	{
		/// <summary>
		/// LoginGameResult, like the other result types here that have no members, encodes to an
		/// empty body apart from any retained unknown fields.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class LoginResult : IExtensible
	{
		/// <summary>
		/// LoginResult is the widest contract here, with 34 tags: four nested contracts, eight
		/// lists and many scalars. Each list is get-only and never null, so a response that sends
		/// no notices still yields an empty notices list.
		/// </summary>
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		[ProtoMember(3)] public TPlayer player { get; set; }
		[ProtoMember(4)] public TClan clan { get; set; }
		[ProtoMember(5)] public TChannel channel { get; set; }
		[ProtoMember(6)] public List<TItem> discountItems { get; } = new List<TItem>();
		[ProtoMember(7)] public List<TKeyValue> keyValues { get; } = new List<TKeyValue>();
		/// <summary>
		/// joinedEvents and crossRewardAppIDs are string lists. Duplicates are kept exactly as
		/// sent, since List&lt;T&gt; does no de-duplication, and order on the wire is preserved.
		/// </summary>
		[ProtoMember(8)] public List<string> joinedEvents { get; } = new List<string>();
		[ProtoMember(9)] public List<TMode> modes { get; } = new List<TMode>();
		[ProtoMember(10)] public List<int> availableStoryModes { get; } = new List<int>();
		[ProtoMember(11)] public List<TNotice> notices { get; } = new List<TNotice>();
		[ProtoMember(12)] public TNoticeEvent noticeEvent { get; set; }
		[ProtoMember(13)] public List<TNoticeAD> otherNoticeADs { get; } = new List<TNoticeAD>();
		[ProtoMember(14)] public List<string> crossRewardAppIDs { get; } = new List<string>();
		[ProtoMember(15)] public string noticeImageLink { get; set; }
		[ProtoMember(16)] public string customButtonURL { get; set; }
		[ProtoMember(17)] public string exitADLink { get; set; }
		[ProtoMember(18)] public int dayContinued { get; set; }
		[ProtoMember(19)] public bool mineralChargeEvent { get; set; }
		[ProtoMember(20)] public bool addFriendOption { get; set; }
		[ProtoMember(21)] public bool inviteRoomOption { get; set; }
		[ProtoMember(22)] public int chatReportCount { get; set; }
		[ProtoMember(23)] public string hottimeComment { get; set; }
		/// <summary>
		/// hottimeEXPRatio and hottimeGoldRatio are 32-bit floats. hottimeFrom and hottimeTo are
		/// longs, and this contract does not fix their unit.
		/// </summary>
		[ProtoMember(24)] public float hottimeEXPRatio { get; set; }
		[ProtoMember(25)] public float hottimeGoldRatio { get; set; }
		[ProtoMember(26)] public long hottimeFrom { get; set; }
		[ProtoMember(27)] public long hottimeTo { get; set; }
		/// <summary>
		/// ladderSeason and openLadderState are plain ints with no enum attached here, so any value
		/// passes through.
		/// </summary>
		[ProtoMember(28)] public int ladderSeason { get; set; }
		[ProtoMember(29)] public int openLadderState { get; set; }
		[ProtoMember(30)] public string loginAuthenToken { get; set; }
		[ProtoMember(31)] public string loginIp { get; set; }
		[ProtoMember(32)] public int loginPort { get; set; }
		[ProtoMember(33)] public bool turnHackDetector { get; set; }
		[ProtoMember(34)] public string xigncodeSeed { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class LoginedOtherDevice : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class MakePublic : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class MakePublicResult : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class MoveItemtileRequest : IExtensible
	{
		/// <summary>
		/// position and direction are repeated floats, not fixed-size vectors, and the contract
		/// allows any count. A reader that expects, say, three components has to check Count before
		/// indexing.
		/// </summary>
		[ProtoMember(1)] public List<float> position { get; } = new List<float>();
		[ProtoMember(2)] public List<float> direction { get; } = new List<float>();
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class MoveItemtileResult : IExtensible
	{
		/// <summary>
		/// The result repeats the same position and direction shape at tags 1 and 2 and adds speed
		/// as an int at tag 3.
		/// </summary>
		[ProtoMember(1)] public List<float> position { get; } = new List<float>();
		[ProtoMember(2)] public List<float> direction { get; } = new List<float>();
		[ProtoMember(3)] public int speed { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class MultiUnitJoined : IExtensible
	{
		/// <summary>
		/// MultiUnitJoined and MultiUnitMove each batch many entries, TUnit or TMove, into one
		/// message. The list keeps the order in which the elements appeared on the wire.
		/// </summary>
		[ProtoMember(1)] public List<TUnit> units { get; } = new List<TUnit>();
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class MultiUnitMove : IExtensible
	{
		[ProtoMember(1)] public List<TMove> moves { get; } = new List<TMove>();
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class NameCheck : IExtensible
	{
		/// <summary>
		/// type is an int with no enum bound to it in this type, and name is the string being
		/// checked.
		/// </summary>
		[ProtoMember(1)] public int type { get; set; }
		[ProtoMember(2)] public string name { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class NameCheckResult : IExtensible
	{
		[ProtoMember(1)] public int result { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class NpcEnded : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class NpcNext : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class NpcSay : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class NpcSelect : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class NpcShop : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class OccupationState : IExtensible
	{
		/// <summary>
		/// inBattle, currentTeam and the two gauges are independent fields. redGauge and blueGauge
		/// are floats, and the contract sets no range on them.
		/// </summary>
		[ProtoMember(1)] public bool inBattle { get; set; }
		[ProtoMember(2)] public int currentTeam { get; set; }
		[ProtoMember(3)] public float redGauge { get; set; }
		[ProtoMember(4)] public float blueGauge { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	/// <summary>
	/// PetAction is a top-level enum that names only NONE. PetUpdated.action is an int, not this
	/// enum, so other values pass through unchanged.
	/// </summary>
	[ProtoContract] public enum PetAction
	{
		NONE = 0
	}
	[ProtoContract] public partial class PetNameColor : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class PetNameColorResult : IExtensible
	{
		/// <summary>
		/// PetNameColorResult and PetRenameResult both place result, message and tplayer at tags 1
		/// to 3. PetNameColorResult adds petId, iid and bname at tags 4 to 6.
		/// </summary>
		[ProtoMember(1)] public int result { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		[ProtoMember(3)] public TPlayer tplayer { get; set; }
		[ProtoMember(4)] public int petId { get; set; }
		[ProtoMember(5)] public int iid { get; set; }
		[ProtoMember(6)] public string bname { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class PetRename : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class PetRenameResult : IExtensible
	{
		[ProtoMember(1)] public int result { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		[ProtoMember(3)] public TPlayer tplayer { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class PetRequest : IExtensible
	{
		[ProtoContract] public enum Type
		{
			NONE = 0
		}
		/// <summary>
		/// type and param1 are ints. The nested Type enum names only NONE, so any type value other
		/// than 0 has no name here.
		/// </summary>
		[ProtoMember(1)] public int type { get; set; }
		[ProtoMember(2)] public int param1 { get; set; }
		/// <summary>
		/// SetReqCode writes code straight into type with no range check, which is the same as
		/// assigning the property.
		/// </summary>
		public void SetReqCode(int code) { type = code; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class PetResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		[ProtoMember(3)] public int type { get; set; }
		[ProtoMember(4)] public TPlayer player { get; set; }
		/// <summary>
		/// result and tplayer have no ProtoMember attribute, so protobuf-net skips them. They are
		/// views onto status and player: setting result to 2 makes status 2, and that value goes on
		/// the wire at tag 1.
		/// </summary>
		public int result { get { return status; } set { status = value; } }
		/// <summary>
		/// tplayer matches the property name used by PetNameColorResult and PetRenameResult, and it
		/// returns and replaces the same reference as player.
		/// </summary>
		public TPlayer tplayer { get { return player; } set { player = value; } }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class PetUpdated : IExtensible
	{
		/// <summary>
		/// pet is a nested contract at tag 1, action is an int at tag 2, and dialog is optional
		/// text at tag 3.
		/// </summary>
		[ProtoMember(1)] public TPet pet { get; set; }
		[ProtoMember(2)] public int action { get; set; }
		[ProtoMember(3)] public string dialog { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class Ping : IExtensible
	{
		/// <summary>
		/// time is a 32-bit float, so its resolution coarsens as it grows. Near 100000 the smallest
		/// step between representable values is 2^-7, about 0.0078.
		/// </summary>
		[ProtoMember(1)] public float time { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class PlayerJoinedRoom : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class PlayerLeftRoom : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class PlayerPingUpdated : IExtensible
	{
		/// <summary>
		/// playerID and ping are two separate repeated fields, and nothing in the contract ties
		/// their lengths together. Pairing playerID[i] with ping[i] relies on the sender having
		/// filled both lists in step.
		/// </summary>
		[ProtoMember(1)] public List<long> playerID { get; } = new List<long>();
		[ProtoMember(2)] public List<int> ping { get; } = new List<int>();
		/// <summary>
		/// time is a float, like Ping.time, with the same loss of resolution at large values.
		/// </summary>
		[ProtoMember(3)] public float time { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class PlayerUpdated : IExtensible
	{
		/// <summary>
		/// PlayerUpdated declares only tag 3. If a peer sends tags 1 or 2, they are kept in the
		/// extension object rather than dropped, because the type implements IExtensible.
		/// </summary>
		[ProtoMember(3)] public TPlayer player { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class PutItemTile : IExtensible
	{
		/// <summary>
		/// x, y, scaleX and scaleY are all ints, so each carries only whole numbers.
		/// </summary>
		[ProtoMember(1)] public int x { get; set; }
		[ProtoMember(2)] public int y { get; set; }
		[ProtoMember(3)] public int tileID { get; set; }
		[ProtoMember(4)] public int scaleX { get; set; }
		[ProtoMember(5)] public int scaleY { get; set; }
		/// <summary>
		/// tileId differs from tileID only in letter case and has no ProtoMember attribute, so it
		/// is not serialized. It reads and writes the same value that goes out at tag 3.
		/// </summary>
		public int tileId { get { return tileID; } set { tileID = value; } }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class PutMultiItemTiles : IExtensible
	{
		/// <summary>
		/// itemTiles batches many TItemTile entries into one message. An empty list produces a
		/// message whose body holds no fields.
		/// </summary>
		[ProtoMember(1)] public List<TItemTile> itemTiles { get; } = new List<TItemTile>();
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
