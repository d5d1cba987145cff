// lesiam protocol types (protobuf-net contracts): messages Q to Z.
using System.Collections.Generic;
using ProtoBuf;

namespace lesiam
{
	[ProtoContract] public partial class QueryBuyItem : IExtensible
	{
		/// <summary>
		/// Holds the unknown-field store that protobuf-net uses for this message. It stays null
		/// until something asks for it with createIfMissing set to true, so a message that carried
		/// no unrecognized data has no extra object. Every class below declares this same field and
		/// accessor pair, and they work the same way in each.
		/// </summary>
		IExtension extensionObject;
		/// <summary>
		/// protobuf-net calls this while reading, to keep fields whose tag numbers no member here
		/// claims. It calls it again while writing, to emit them. A read-modify-write therefore
		/// keeps data this type does not declare. Passing the field by ref lets
		/// Extensible.GetExtensionObject create and store the object on first use; with
		/// createIfMissing false it returns whatever is stored, possibly null. Because the
		/// implementation is explicit, callers must cast to IExtensible to reach it.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class QueryBuyItemResult : IExtensible
	{
		/// <summary>
		/// Like QueryBuyItem, this message declares no serialized members, so a fresh instance
		/// writes zero bytes. An empty payload and one holding only unknown tags both decode to an
		/// instance with default state, the latter with its extension object filled.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class QueryInvitedLineFriends : IExtensible
	{
		/// <summary>
		/// Declares no members, so any field a sender includes is kept in the extension object
		/// instead of being dropped.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class QueryInvitedLineFriendsResult : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class QueryPlayer : IExtensible
	{
		[ProtoContract] public enum Type
		{
			ACCOUNT = 0
		}
		/// <summary>
		/// Stored as a plain int rather than the nested Type enum, so a number with no enum member,
		/// such as 7, is read and written unchanged. ACCOUNT is 0, which is also what a missing
		/// field decodes to. On the wire this is tag 1 as a varint, key byte 0x08.
		/// </summary>
		[ProtoMember(1)] public int type { get; set; }
		/// <summary>
		/// A string on tag 2, key byte 0x12 (2 &lt;&lt; 3 | 2 for length-delimited). A null value
		/// is not written, and the reader then gets null.
		/// </summary>
		[ProtoMember(2)] public string value { get; set; }
		/// <summary>
		/// Each int here decodes to 0 when absent, so a reader cannot tell "not sent" from an
		/// explicit 0.
		/// </summary>
		[ProtoMember(3)] public int accountType { get; set; }
		[ProtoMember(4)] public int lang { get; set; }
		/// <summary>
		/// Worked encoding: clientVersion = 300 gives key byte 0x28 (5 &lt;&lt; 3) followed by
		/// varint bytes AC 02.
		/// </summary>
		[ProtoMember(5)] public int clientVersion { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class QueryPlayerResult : IExtensible
	{
		/// <summary>
		/// Ints use the default varint encoding. A negative value such as -1 is sign-extended to 64
		/// bits and costs ten bytes, while small positive codes take one.
		/// </summary>
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		/// <summary>
		/// Nested message on tag 3, written length-delimited. When it is null nothing is written
		/// and a reader gets null, so handlers must check before use.
		/// </summary>
		[ProtoMember(3)] public TPlayer player { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class QuestCompleted : IExtensible
	{
		/// <summary>
		/// No serialized members; the message's presence alone is its content.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class QuestUpdated : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class RemoveFriend : IExtensible
	{
		/// <summary>
		/// Worked encoding: playerID = 150 is written as 08 96 01 — key byte 0x08 for tag 1 varint,
		/// then 150 as two varint bytes.
		/// </summary>
		[ProtoMember(1)] public long playerID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class RemoveFriendResult : IExtensible
	{
		/// <summary>
		/// The status/message pair on tags 1 and 2 recurs in many result types here. For example,
		/// status 1 with message "ok" serializes as 08 01 12 02 6F 6B.
		/// </summary>
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class RemoveSkillAndAllEffect : IExtensible
	{
		/// <summary>
		/// A 64-bit id written as a varint; it is 0 when absent.
		/// </summary>
		[ProtoMember(1)] public long unitID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class Rename : IExtensible
	{
		/// <summary>
		/// The requested name as sent. Nothing in this type checks its length or content.
		/// </summary>
		[ProtoMember(1)] public string nameToChange { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class RenameResult : IExtensible
	{
		/// <summary>
		/// The field is named result rather than status, but only tag numbers go on the wire. A
		/// reader with an int at tag 1 under either name sees the same value.
		/// </summary>
		[ProtoMember(1)] public int result { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		/// <summary>
		/// Tag 3 nested player; null when the sender left it out.
		/// </summary>
		[ProtoMember(3)] public TPlayer tplayer { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ReportPlayer : IExtensible
	{
		[ProtoMember(1)] public long playerID { get; set; }
		/// <summary>
		/// A raw int code; the meaning of each number is not defined in this type.
		/// </summary>
		[ProtoMember(2)] public int reason { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ReportPlayerResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class RequestGetPost : IExtensible
	{
		/// <summary>
		/// The post id being asked for, as a 64-bit varint on tag 1.
		/// </summary>
		[ProtoMember(1)] public long postID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class RequestGetPostResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		/// <summary>
		/// Tags 3 to 5 follow the status/message pair. Each decodes to 0 when absent, so 0 cannot
		/// mark "no skin" apart from a missing field.
		/// </summary>
		[ProtoMember(3)] public long postID { get; set; }
		[ProtoMember(4)] public int gachaSkinID { get; set; }
		[ProtoMember(5)] public int gachaSkinDayCount { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class RequestKickPlayer : IExtensible
	{
		/// <summary>
		/// No serialized members.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class RequestPostbox : IExtensible
	{
		/// <summary>
		/// No serialized members; the request is the message itself.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class RequestPostboxResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		/// <summary>
		/// Get-only and created with the instance, so it is never null and callers fill it with
		/// Add. protobuf-net adds decoded items into the existing list, so merging into an instance
		/// that already holds posts appends to them. Each post goes out as its own tag-3 record in
		/// list order; an empty list writes nothing.
		/// </summary>
		[ProtoMember(3)] public List<TPost> posts { get; } = new List<TPost>();
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class RequestValidateApk : IExtensible
	{
		/// <summary>
		/// A string on tag 1, written length-delimited; null is omitted.
		/// </summary>
		[ProtoMember(1)] public string cookie { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class RequestValidateApkResult : IExtensible
	{
		/// <summary>
		/// No serialized members.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ResponseLineInvite : IExtensible
	{
		/// <summary>
		/// No serialized members.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ResponseLineInviteResult : IExtensible
	{
		/// <summary>
		/// No serialized members.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class RideRequest : IExtensible
	{
		[ProtoContract] public enum Type
		{
			NONE = 0
		}
		/// <summary>
		/// A raw int on tag 1, not the nested Type enum, so any number round-trips. SetReqCode is a
		/// second way to assign it.
		/// </summary>
		[ProtoMember(1)] public int type { get; set; }
		/// <summary>
		/// Has no helper setter; it stays 0 unless assigned directly.
		/// </summary>
		[ProtoMember(2)] public int itemID { get; set; }
		[ProtoMember(3)] public int rideCode { get; set; }
		/// <summary>
		/// Writes the type property at tag 1. Calling SetReqCode(3) is the same as setting type =
		/// 3.
		/// </summary>
		public void SetReqCode(int code) { type = code; }
		/// <summary>
		/// Assigns rideCode at tag 3 and leaves itemID and type untouched.
		/// </summary>
		public void SetRideCode(int code) { rideCode = code; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class RideResult : IExtensible
	{
		[ProtoMember(1)] public int result { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		[ProtoMember(3)] public TPlayer player { get; set; }
		/// <summary>
		/// Has no ProtoMember attribute, so it is not serialized on its own. It reads and writes
		/// player, so both names refer to one value and tag 3 appears at most once. Setting tplayer
		/// to null also clears player.
		/// </summary>
		public TPlayer tplayer { get { return player; } set { player = value; } }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class RoomPlayerUpdated : IExtensible
	{
		/// <summary>
		/// The updated player as a tag-1 nested message; null is not written.
		/// </summary>
		[ProtoMember(1)] public TPlayer player { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class RoomReport : IExtensible
	{
		[ProtoContract] public enum Type
		{
			NONE = 0
		}
		/// <summary>
		/// The two ids are 64-bit varints on tags 1 and 2.
		/// </summary>
		[ProtoMember(1)] public long myUserID { get; set; }
		[ProtoMember(2)] public long roomID { get; set; }
		/// <summary>
		/// A raw int code, not typed as the nested enum.
		/// </summary>
		[ProtoMember(3)] public int type { get; set; }
		/// <summary>
		/// Free text on tag 4; null is omitted.
		/// </summary>
		[ProtoMember(4)] public string comment { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class RoomStateChanged : IExtensible
	{
		/// <summary>
		/// Carries the room as a nested message on tag 1. The wire format itself says nothing of
		/// whether it is a full or partial state.
		/// </summary>
		[ProtoMember(1)] public TRoom room { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class RoomSummaryChanged : IExtensible
	{
		/// <summary>
		/// A single string on tag 1; null is omitted.
		/// </summary>
		[ProtoMember(1)] public string summary { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class Say : IExtensible
	{
		/// <summary>
		/// A raw int on tag 1. Nothing here limits it to a set of values.
		/// </summary>
		[ProtoMember(1)] public int type { get; set; }
		[ProtoMember(2)] public long unitID { get; set; }
		[ProtoMember(3)] public long playerID { get; set; }
		[ProtoMember(4)] public string unitName { get; set; }
		[ProtoMember(5)] public string text { get; set; }
		/// <summary>
		/// Unsigned varint, so large values never hit the ten-byte cost a negative int would. The
		/// maximum 0xFFFFFFFF takes five bytes after the key.
		/// </summary>
		[ProtoMember(6)] public uint color { get; set; }
		/// <summary>
		/// An optional name on tag 7; null is not written.
		/// </summary>
		[ProtoMember(7)] public string emoticonName { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SceneChange : IExtensible
	{
		[ProtoContract] public enum Type
		{
			NONE = 0
		}
		/// <summary>
		/// A raw int on tag 1, not typed as the nested enum, so any scene number round-trips.
		/// </summary>
		[ProtoMember(1)] public int scene { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SelectCustomMap : IExtensible
	{
		/// <summary>
		/// A single int on tag 1; 0 and absent decode alike.
		/// </summary>
		[ProtoMember(1)] public int value { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SelectCustomMapResult : IExtensible
	{
		/// <summary>
		/// No serialized members.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SelfAttacked : IExtensible
	{
		/// <summary>
		/// The capitalized name has no effect on the wire, since only the tag number (1) is
		/// written.
		/// </summary>
		[ProtoMember(1)] public long AttackerID { get; set; }
		[ProtoMember(2)] public long AttackedID { get; set; }
		/// <summary>
		/// An int skill code on tag 3, alongside the two 64-bit unit ids.
		/// </summary>
		[ProtoMember(3)] public int skillID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SellItem : IExtensible
	{
		/// <summary>
		/// No serialized members.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SellItemResult : IExtensible
	{
		/// <summary>
		/// No serialized members.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SendConfession : IExtensible
	{
		/// <summary>
		/// The target player id as a tag-1 varint.
		/// </summary>
		[ProtoMember(1)] public long playerID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SendConfessionResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SendInviteRoom : IExtensible
	{
		/// <summary>
		/// The target player id as a tag-1 varint.
		/// </summary>
		[ProtoMember(1)] public long playerID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SendInviteRoomResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SendSelectBestFriend : IExtensible
	{
		/// <summary>
		/// The target player id as a tag-1 varint.
		/// </summary>
		[ProtoMember(1)] public long playerID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SendSelectBestFriendResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SendSingleModeInfo : IExtensible
	{
		[ProtoContract] public enum UseType
		{
			NONE = 0
		}
		/// <summary>
		/// Nested message on tag 1; null when not sent.
		/// </summary>
		[ProtoMember(1)] public TSingleModeInfo singleModeInfo { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SendStopDash : IExtensible
	{
		/// <summary>
		/// A 64-bit unit id on tag 1.
		/// </summary>
		[ProtoMember(1)] public long unitID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SessionKey : IExtensible
	{
		/// <summary>
		/// Written length-delimited under tag 1 (key byte 0x0A): a 16-byte array takes 18 bytes on
		/// the wire. When the property is null, nothing is written.
		/// </summary>
		[ProtoMember(1)] public byte[] key { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SetClanComment : IExtensible
	{
		/// <summary>
		/// Comment text on tag 1; null is omitted.
		/// </summary>
		[ProtoMember(1)] public string comment { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SetClanCommentResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SetClanMemberAs : IExtensible
	{
		/// <summary>
		/// The member is named here by both a userName and a userID string.
		/// </summary>
		[ProtoMember(1)] public string userName { get; set; }
		[ProtoMember(2)] public string userID { get; set; }
		/// <summary>
		/// Tag 3 carries an int permission code; its values are not defined in this type.
		/// </summary>
		[ProtoMember(3)] public int permission { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SetClanMemberAsResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SetCustomSetting : IExtensible
	{
		/// <summary>
		/// Six independent settings on tags 1 to 6.
		/// </summary>
		[ProtoMember(1)] public string customDesc { get; set; }
		[ProtoMember(2)] public int customMaxPlayer { get; set; }
		[ProtoMember(3)] public int customHumanSight { get; set; }
		/// <summary>
		/// For the bool, false and absent decode alike. Each int field likewise reads 0 when
		/// missing, so a partial message resets unset values to their defaults in the receiver's
		/// copy.
		/// </summary>
		[ProtoMember(4)] public bool customAllowArrow { get; set; }
		[ProtoMember(5)] public int customGameMode { get; set; }
		[ProtoMember(6)] public int customGameTime { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SetFriendComment : IExtensible
	{
		/// <summary>
		/// A string on tag 1; null is omitted.
		/// </summary>
		[ProtoMember(1)] public string text { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SetFriendCommentResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SetGameSetting : IExtensible
	{
		/// <summary>
		/// Two int settings on tags 1 and 2, each 0 when absent.
		/// </summary>
		[ProtoMember(1)] public int round { get; set; }
		[ProtoMember(2)] public int map { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SetGameSettingResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SetRecommendFriend : IExtensible
	{
		/// <summary>
		/// The user id is carried as a string here rather than a long.
		/// </summary>
		[ProtoMember(1)] public string userID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SetRecommendFriendResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ShotMultiSkill : IExtensible
	{
		/// <summary>
		/// Get-only, so it is never null. Decoding adds each tag-1 record in wire order, so several
		/// shots travel in one message with their order kept. Decoding into an existing instance
		/// appends to its entries.
		/// </summary>
		[ProtoMember(1)] public List<TShotSkill> skills { get; } = new List<TShotSkill>();
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ShotSkill : IExtensible
	{
		[ProtoMember(1)] public long unitID { get; set; }
		[ProtoMember(2)] public int skillID { get; set; }
		/// <summary>
		/// Element count is not fixed by the type and nothing here checks it. Each float is written
		/// as a fixed 32-bit value. In the default unpacked layout, three floats cost 3 × (1 key
		/// byte + 4) = 15 bytes.
		/// </summary>
		[ProtoMember(3)] public List<float> position { get; } = new List<float>();
		/// <summary>
		/// A second list, independent of position. The two counts are not tied together by this
		/// type.
		/// </summary>
		[ProtoMember(4)] public List<float> direction { get; } = new List<float>();
		[ProtoMember(5)] public int arrowSkinID { get; set; }
		/// <summary>
		/// false and absent decode alike.
		/// </summary>
		[ProtoMember(6)] public bool special { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ShowCenterLabel : IExtensible
	{
		/// <summary>
		/// The label text on tag 1; null is omitted.
		/// </summary>
		[ProtoMember(1)] public string text { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ShowDamage : IExtensible
	{
		[ProtoMember(1)] public long unitID { get; set; }
		/// <summary>
		/// The damage number as an int varint on tag 2. A negative value would take ten bytes.
		/// </summary>
		[ProtoMember(2)] public int value { get; set; }
		/// <summary>
		/// false and absent decode alike.
		/// </summary>
		[ProtoMember(3)] public bool critical { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ShowEffect : IExtensible
	{
		/// <summary>
		/// A sound name on tag 1; null is not written.
		/// </summary>
		[ProtoMember(1)] public string sound { get; set; }
		/// <summary>
		/// Each effect is written as its own tag-2 record. The list is created with the instance
		/// and never null.
		/// </summary>
		[ProtoMember(2)] public List<TEffect> effects { get; } = new List<TEffect>();
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SkillAttacked : IExtensible
	{
		[ProtoMember(1)] public int skillID { get; set; }
		/// <summary>
		/// Both lists are get-only and created empty. They are separate repeated fields, and
		/// nothing in this type keeps their counts equal.
		/// </summary>
		[ProtoMember(2)] public List<long> unitIDs { get; } = new List<long>();
		[ProtoMember(3)] public List<int> directions { get; } = new List<int>();
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SpecialAction : IExtensible
	{
		[ProtoMember(1)] public long unitID { get; set; }
		/// <summary>
		/// The same item id as SpecialActionRequest, here paired with the unit that acts.
		/// </summary>
		[ProtoMember(2)] public int actionItemID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SpecialActionRequest : IExtensible
	{
		/// <summary>
		/// Only the item id is sent, on tag 1.
		/// </summary>
		[ProtoMember(1)] public int actionItemID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class StartGame : IExtensible
	{
		/// <summary>
		/// false and absent decode alike.
		/// </summary>
		[ProtoMember(1)] public bool isSingleStart { get; set; }
		/// <summary>
		/// Both names are strings on tags 2 and 3; null is omitted.
		/// </summary>
		[ProtoMember(2)] public string fieldName { get; set; }
		[ProtoMember(3)] public string roomName { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class StopSkill : IExtensible
	{
		[ProtoMember(1)] public long unitID { get; set; }
		/// <summary>
		/// The unit id and skill code on tags 1 and 2.
		/// </summary>
		[ProtoMember(2)] public int skillID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SyncPing : IExtensible
	{
		/// <summary>
		/// No serialized members; the message's arrival is its content.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class SyncPong : IExtensible
	{
		/// <summary>
		/// No serialized members.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ToggleAddFriendOption : IExtensible
	{
		/// <summary>
		/// A single bool on tag 1; false cannot be told from a missing field.
		/// </summary>
		[ProtoMember(1)] public bool enabled { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ToggleInviteRoomOption : IExtensible
	{
		/// <summary>
		/// Same layout as ToggleAddFriendOption. The bytes alone do not say which of the two was
		/// sent.
		/// </summary>
		[ProtoMember(1)] public bool enabled { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ToggleOption : IExtensible
	{
		[ProtoContract] public enum Type
		{
			NONE = 0
		}
		/// <summary>
		/// Apart from the nested enum, this type declares no serialized members, so its payload is
		/// empty.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TrackPage : IExtensible
	{
		/// <summary>
		/// A page name string on tag 1.
		/// </summary>
		[ProtoMember(1)] public string page { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class UnequipItem : IExtensible
	{
		/// <summary>
		/// An int item id on tag 1.
		/// </summary>
		[ProtoMember(1)] public int dataID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class UnequipItemResult : IExtensible
	{
		/// <summary>
		/// Same result/message/tplayer layout on tags 1 to 3 as RenameResult and UseItemResult.
		/// </summary>
		[ProtoMember(1)] public int result { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		[ProtoMember(3)] public TPlayer tplayer { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class UnitAttacked : IExtensible
	{
		/// <summary>
		/// Lowercase names, unlike SelfAttacked, but tags 1 to 3 line up the same way on the wire.
		/// </summary>
		[ProtoMember(1)] public long attackerID { get; set; }
		[ProtoMember(2)] public long attackedID { get; set; }
		[ProtoMember(3)] public int skillID { get; set; }
		/// <summary>
		/// Float lists are created with the instance and never null. Their length is not checked
		/// here.
		/// </summary>
		[ProtoMember(4)] public List<float> position { get; } = new List<float>();
		[ProtoMember(5)] public List<float> direction { get; } = new List<float>();
		/// <summary>
		/// Each of the three bools reads false when absent.
		/// </summary>
		[ProtoMember(6)] public bool knockback { get; set; }
		[ProtoMember(7)] public bool backAttacked { get; set; }
		[ProtoMember(8)] public bool isCritical { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class UnitJoined : IExtensible
	{
		/// <summary>
		/// UnitJoined, UnitLeft, UnitMove and UnitSpawned share the same single tag-1 TUnit layout.
		/// Their bytes are interchangeable, so the message kind must come from elsewhere.
		/// </summary>
		[ProtoMember(1)] public TUnit unit { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class UnitLeft : IExtensible
	{
		/// <summary>
		/// The departing unit as a tag-1 nested message; null is not written.
		/// </summary>
		[ProtoMember(1)] public TUnit unit { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class UnitMove : IExtensible
	{
		/// <summary>
		/// A full unit record on tag 1, unlike UnitMoveShort, which carries a TMove.
		/// </summary>
		[ProtoMember(1)] public TUnit unit { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class UnitMoveShort : IExtensible
	{
		/// <summary>
		/// The same tag-1 slot as UnitMove but with a different nested type, so these payloads do
		/// not decode as each other.
		/// </summary>
		[ProtoMember(1)] public TMove move { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class UnitSpawned : IExtensible
	{
		/// <summary>
		/// The spawned unit as a tag-1 nested message.
		/// </summary>
		[ProtoMember(1)] public TUnit unit { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class UnitUpdated : IExtensible
	{
		[ProtoMember(1)] public TUnit unit { get; set; }
		/// <summary>
		/// Tag 2 is the only field that sets UnitUpdated apart from UnitMove; false and absent
		/// decode alike.
		/// </summary>
		[ProtoMember(2)] public bool fixPosition { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class UnregisterClan : IExtensible
	{
		/// <summary>
		/// No serialized members.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class UnregisterClanResult : IExtensible
	{
		/// <summary>
		/// Uses the shared status/message pair on tags 1 and 2.
		/// </summary>
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class UpdateInfo : IExtensible
	{
		/// <summary>
		/// No serialized members.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class UpdatePushToken : IExtensible
	{
		/// <summary>
		/// A token string on tag 1; null is omitted.
		/// </summary>
		[ProtoMember(1)] public string pushToken { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class UpdateQuickSlot : IExtensible
	{
		/// <summary>
		/// No serialized members.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class UpdatedGameOptions : IExtensible
	{
		/// <summary>
		/// Nested options on tag 1; null when not sent.
		/// </summary>
		[ProtoMember(1)] public TGameOptions options { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class UseClosetEffect : IExtensible
	{
		/// <summary>
		/// Declared as int, so this id holds 32-bit values, while the player ids in other messages
		/// here are long.
		/// </summary>
		[ProtoMember(1)] public int userID { get; set; }
		/// <summary>
		/// An int on tag 2; 0 and absent decode alike.
		/// </summary>
		[ProtoMember(2)] public int use { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class UseItem : IExtensible
	{
		/// <summary>
		/// The item id on tag 1.
		/// </summary>
		[ProtoMember(1)] public int dataID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class UseItemResult : IExtensible
	{
		/// <summary>
		/// Same layout as UnequipItemResult.
		/// </summary>
		[ProtoMember(1)] public int result { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		[ProtoMember(3)] public TPlayer tplayer { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class VoteCustomMap : IExtensible
	{
		/// <summary>
		/// A bool vote; false cannot be told from a missing field.
		/// </summary>
		[ProtoMember(1)] public bool value { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class VoteCustomMapResult : IExtensible
	{
		/// <summary>
		/// No serialized members.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class WeaponUpgrade : IExtensible
	{
		/// <summary>
		/// No serialized members.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class WeaponUpgradeResult : IExtensible
	{
		/// <summary>
		/// Only an int result is returned, with no message or player.
		/// </summary>
		[ProtoMember(1)] public int result { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class WelcomeField : IExtensible
	{
		/// <summary>
		/// Tags 1 and 3 are nested messages that are null when absent; level reads 0 when missing.
		/// </summary>
		[ProtoMember(1)] public TField field { get; set; }
		[ProtoMember(2)] public int level { get; set; }
		[ProtoMember(3)] public TUnit me { get; set; }
		/// <summary>
		/// Created with the instance and filled by Add. Each unit is a separate tag-4 record in
		/// list order.
		/// </summary>
		[ProtoMember(4)] public List<TUnit> units { get; } = new List<TUnit>();
		/// <summary>
		/// false and absent decode alike.
		/// </summary>
		[ProtoMember(5)] public bool observation { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class WelcomeRoom : IExtensible
	{
		/// <summary>
		/// No serialized members.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
