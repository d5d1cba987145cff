// lesiam protocol types (protobuf-net contracts): messages A to F and the top-level enums.
using System.Collections.Generic;
using ProtoBuf;

namespace lesiam
{
	[ProtoContract] public partial class AcceptClanInvite : IExtensible
	{
		/// <summary>
		/// Tag 1 goes out as an Int64 varint and, being a value type, is sent even when 0.
		/// </summary>
		[ProtoMember(1)] public long clanID { get; set; }
		/// <summary>
		/// Holds fields with tags this class does not declare: LesiaMSerializer's ReadMessage
		/// stores them here and WriteMessage appends them, so unknown data survives a read and a
		/// rewrite. Every message class below carries the same pair of members.
		/// </summary>
		IExtension extensionObject;
		/// <summary>
		/// Explicit IExtensible implementation; protobuf-net's Extensible.GetExtensionObject
		/// creates the storage only when createIfMissing is true, so a message without unknown
		/// fields keeps the field null.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class AcceptClanInviteResult : IExtensible
	{
		/// <summary>
		/// Result messages pair a status code in tag 1 with text in tag 2; status 0 is still sent,
		/// while a null message is left off the wire and reads back as null.
		/// </summary>
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class AddFriend : IExtensible
	{
		[ProtoMember(1)] public long playerID { get; set; }
		/// <summary>
		/// Strings are length-delimited, and a null one is skipped, so a missing name or userID
		/// leaves that tag out.
		/// </summary>
		[ProtoMember(2)] public string name { get; set; }
		[ProtoMember(3)] public string userID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class AddFriendResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class AdminCommand : IExtensible
	{
		/// <summary>
		/// No declared members, so an instance serializes to nothing but its extension data, which
		/// is zero bytes when there is none; the message's type carries all its meaning.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class AdminCommandResult : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class Alert : IExtensible
	{
		/// <summary>
		/// A plain int, so any number passes through without being checked against an enum.
		/// </summary>
		[ProtoMember(1)] public int type { get; set; }
		[ProtoMember(2)] public string text { get; set; }
		[ProtoMember(3)] public long param1 { get; set; }
		[ProtoMember(4)] public long param2 { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class AnswerBestFriend : IExtensible
	{
		[ProtoMember(1)] public long playerID { get; set; }
		/// <summary>
		/// A bool goes out as a varint, and false is sent too, because only null members are
		/// skipped.
		/// </summary>
		[ProtoMember(2)] public bool accept { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class AnswerBestFriendResult : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class AnswerConfession : IExtensible
	{
		[ProtoMember(1)] public long playerID { get; set; }
		[ProtoMember(2)] public bool accept { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class AnswerConfessionResult : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class AnswerQuestion : IExtensible
	{
		[ProtoMember(1)] public int askID { get; set; }
		[ProtoMember(2)] public int answerButton { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class AskQuestion : IExtensible
	{
		/// <summary>
		/// No member of this class has this enum as its type, so the enum does not limit askID or
		/// any other field.
		/// </summary>
		[ProtoContract] public enum AnswerType
		{
			NONE = 0
		}
		[ProtoMember(1)] public int askID { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		/// <summary>
		/// Get-only and initialized: ReadMessage adds each incoming tag-3 string to this list
		/// without a setter, and each answer goes out as its own tag-3 field in list order.
		/// </summary>
		[ProtoMember(3)] public List<string> answers { get; } = new List<string>();
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class BanClanMember : IExtensible
	{
		[ProtoMember(1)] public long playerID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class BanClanMemberResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class BuffAdded : IExtensible
	{
		[ProtoMember(1)] public long unitID { get; set; }
		[ProtoMember(2)] public int buffID { get; set; }
		/// <summary>
		/// A float travels as fixed 32 bits, four bytes whatever its value.
		/// </summary>
		[ProtoMember(3)] public float time { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class BuffRemoved : IExtensible
	{
		[ProtoMember(1)] public long unitID { get; set; }
		[ProtoMember(2)] public int buffID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class BuyItem : IExtensible
	{
		[ProtoMember(1)] public int dataID { get; set; }
		[ProtoMember(2)] public int param1 { get; set; }
		[ProtoMember(3)] public string param2 { get; set; }
		/// <summary>
		/// Both strings are carried exactly as given; the serializer neither checks nor changes
		/// them.
		/// </summary>
		[ProtoMember(4)] public string signedData { get; set; }
		[ProtoMember(5)] public string signature { get; set; }
		[ProtoMember(6)] public int option { get; set; }
		[ProtoMember(7)] public int eventBuy { get; set; }
		/// <summary>
		/// Tag 8, sent even when false.
		/// </summary>
		[ProtoMember(8)] public bool onestore { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class BuyItemResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		[ProtoMember(3)] public int itemID { get; set; }
		/// <summary>
		/// Written as a length-delimited sub-message; on read it merges into any TPlayer already
		/// set.
		/// </summary>
		[ProtoMember(4)] public TPlayer player { get; set; }
		/// <summary>
		/// Each gacha entry is its own tag-5 sub-message, and an empty list puts nothing on the
		/// wire.
		/// </summary>
		[ProtoMember(5)] public List<TGacha> gachaResult { get; } = new List<TGacha>();
		[ProtoMember(6)] public TNickColor tchangeColorBalloon { get; set; }
		/// <summary>
		/// Untagged, so it is not serialized on its own; reading or setting it reads or sets status
		/// in tag 1, and tplayer below does the same for player.
		/// </summary>
		public int result { get { return status; } set { status = value; } }
		public TPlayer tplayer { get { return player; } set { player = value; } }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class CashLimit : IExtensible
	{
		[ProtoMember(1)] public int dataID { get; set; }
		[ProtoMember(2)] public bool isGift { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class CashLimitResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class CatchSwitchInfo : IExtensible
	{
		/// <summary>
		/// Repeated tag 1 of TSwitchInfo sub-messages, filled in arrival order.
		/// </summary>
		[ProtoMember(1)] public List<TSwitchInfo> infos { get; } = new List<TSwitchInfo>();
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ChangeAllowObservation : IExtensible
	{
		[ProtoMember(1)] public bool allow { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ChangeClanMark : IExtensible
	{
		[ProtoMember(1)] public int mark0ID { get; set; }
		/// <summary>
		/// Colours travel as ints; a negative int, such as a packed colour with a high red byte,
		/// goes out as a 10-byte varint.
		/// </summary>
		[ProtoMember(2)] public int mark0Color { get; set; }
		[ProtoMember(3)] public int mark1ID { get; set; }
		[ProtoMember(4)] public int mark1Color { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ChangeClanMarkResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ChangeClanMaster : IExtensible
	{
		/// <summary>
		/// The new master is named by text, not by a numeric id.
		/// </summary>
		[ProtoMember(1)] public string userName { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ChangeClanMasterResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ChangeClanName : IExtensible
	{
		[ProtoMember(1)] public string name { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ChangeClanNameResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		/// <summary>
		/// The clan is carried as a nested sub-message next to the status.
		/// </summary>
		[ProtoMember(3)] public TClan clan { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ChangeCustomMapName : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ChangeCustomMapNameResult : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ChangePlayerMode : IExtensible
	{
		[ProtoMember(1)] public int mode { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ChatReport : IExtensible
	{
		[ProtoContract] public enum Type
		{
			NONE = 0
		}
		[ProtoMember(1)] public long myUserID { get; set; }
		[ProtoMember(2)] public long reportUserID { get; set; }
		/// <summary>
		/// An int, although the class nests an enum named Type; the member is not of that type, so
		/// its value is not tied to it.
		/// </summary>
		[ProtoMember(3)] public int type { get; set; }
		[ProtoMember(4)] public string message { get; set; }
		/// <summary>
		/// Repeated tag 5 of TChatReport sub-messages.
		/// </summary>
		[ProtoMember(5)] public List<TChatReport> chats { get; } = new List<TChatReport>();
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ChatReportResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ClearItemTiles : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ClosetRequest : IExtensible
	{
		[ProtoContract] public enum ClosetRequestType
		{
			/// <summary>
			/// USE is the only value and is 4; C# needs a cast between this enum and the int type
			/// field.
			/// </summary>
			USE = 4
		}
		[ProtoContract] public enum Type
		{
			NONE = 0
		}
		[ProtoMember(1)] public int type { get; set; }
		[ProtoMember(2)] public int closetID { get; set; }
		[ProtoMember(3)] public string name { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class ClosetResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		[ProtoMember(3)] public TPlayer tplayer { get; set; }
		/// <summary>
		/// A plain int in tag 4, sent even when 0.
		/// </summary>
		[ProtoMember(4)] public int packettype { get; set; }
		/// <summary>
		/// Untagged alias of status, so nothing extra goes on the wire.
		/// </summary>
		public int result { get { return status; } set { status = value; } }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class CreateAccount : IExtensible
	{
		[ProtoMember(1)] public string userID { get; set; }
		[ProtoMember(2)] public string password { get; set; }
		[ProtoMember(3)] public string email { get; set; }
		[ProtoMember(4)] public string name { get; set; }
		[ProtoMember(5)] public string deviceID { get; set; }
		/// <summary>
		/// lang, clientVersion and accountType are ints in tags 6 to 8, each sent even at 0.
		/// </summary>
		[ProtoMember(6)] public int lang { get; set; }
		[ProtoMember(7)] public int clientVersion { get; set; }
		[ProtoMember(8)] public int accountType { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class CreateAccountResult : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class CreateClan : IExtensible
	{
		[ProtoMember(1)] public string name { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class CreateClanResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class CreateRoom : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class CreateRoomResult : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class CreateSubRoom : IExtensible
	{
		[ProtoMember(1)] public string name { get; set; }
		[ProtoMember(2)] public int mode { get; set; }
		[ProtoMember(3)] public int playerLimit { get; set; }
		/// <summary>
		/// A string sent like name; null leaves tag 4 out.
		/// </summary>
		[ProtoMember(4)] public string secret { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class CustomLobbyEvent : IExtensible
	{
		[ProtoMember(1)] public int type { get; set; }
		/// <summary>
		/// The @ lets the C# keyword params serve as the property name; the wire carries only tag
		/// 2, so the name never appears in the data.
		/// </summary>
		[ProtoMember(2)] public List<int> @params { get; } = new List<int>();
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class DepositClanGameMoney : IExtensible
	{
		[ProtoMember(1)] public int amount { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class DepositClanGameMoneyResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class DestroyClan : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class DestroyClanResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class Dialog : IExtensible
	{
		[ProtoMember(1)] public int type { get; set; }
		[ProtoMember(2)] public int targetID { get; set; }
		[ProtoMember(3)] public string name { get; set; }
		[ProtoMember(4)] public string image { get; set; }
		[ProtoMember(5)] public string content { get; set; }
		/// <summary>
		/// Repeated tag 6 strings, one field for each selection.
		/// </summary>
		[ProtoMember(6)] public List<string> selections { get; } = new List<string>();
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class DialogAnswer : IExtensible
	{
		[ProtoMember(1)] public int answer { get; set; }
		[ProtoMember(2)] public int selection { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class DialogEnd : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	/// <summary>
	/// Sent on its own, an enum goes through LesiaMSerializer's Write and Read as field 1.
	/// </summary>
	[ProtoContract] public enum EAccountType
	{
		NONE = 0
	}
	[ProtoContract] public partial class EquipEmblem : IExtensible
	{
		[ProtoMember(1)] public int emblemID { get; set; }
		/// <summary>
		/// false is still sent, as only null members are skipped.
		/// </summary>
		[ProtoMember(2)] public bool unequip { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class EquipEmblemResult : IExtensible
	{
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class EquipOneShotSkill : IExtensible
	{
		[ProtoMember(1)] public int slot { get; set; }
		[ProtoMember(2)] public int skillID { get; set; }
		/// <summary>
		/// slot, skillID and count are ints in tags 1 to 3.
		/// </summary>
		[ProtoMember(3)] public int count { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class EventTouched : IExtensible
	{
		[ProtoMember(1)] public int fieldID { get; set; }
		[ProtoMember(2)] public string name { get; set; }
		/// <summary>
		/// Each coordinate is its own tag-3 fixed32 float; Utility.ToVector2 builds a Vector2 from
		/// entries 0 and 1 of such a list and needs at least two.
		/// </summary>
		[ProtoMember(3)] public List<float> position { get; } = new List<float>();
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class FieldUpdated : IExtensible
	{
		/// <summary>
		/// A TField sub-message; reading merges into a field object that is already set.
		/// </summary>
		[ProtoMember(1)] public TField field { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class FireCustomEvent : IExtensible
	{
		[ProtoContract] public enum Type
		{
			/// <summary>
			/// SKIP_ANIMATION and ANIMATION_END both have the value 0, each in its own enum.
			/// </summary>
			SKIP_ANIMATION = 0
		}
		[ProtoContract] public enum ReqFireCustomEventType
		{
			ANIMATION_END = 0
		}
		[ProtoMember(1)] public int type { get; set; }
		[ProtoMember(2)] public List<int> @params { get; } = new List<int>();
		/// <summary>
		/// WriteValue sends the enum as an Int32 varint, and ReadValue turns it back with
		/// Enum.ToObject, so undefined numbers survive; as a value type it is sent even when
		/// ANIMATION_END.
		/// </summary>
		[ProtoMember(3)] public ReqFireCustomEventType eventType { get; set; }
		/// <summary>
		/// Repeated int tag 4, with each number as its own varint field rather than packed.
		/// </summary>
		[ProtoMember(4)] public List<int> eventIndex { get; } = new List<int>();
		public List<int> data { get { return @params; } }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class FireMultiCustomEvent : IExtensible
	{
		/// <summary>
		/// Repeated tag 1 of TCustomEvent sub-messages.
		/// </summary>
		[ProtoMember(1)] public List<TCustomEvent> customEvent { get; } = new List<TCustomEvent>();
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class FixedDirection : IExtensible
	{
		[ProtoMember(1)] public long unitID { get; set; }
		/// <summary>
		/// The @ makes set usable as a plain member name; it is a bool in tag 2.
		/// </summary>
		[ProtoMember(2)] public bool @set { get; set; }
		[ProtoMember(3)] public float directionX { get; set; }
		[ProtoMember(4)] public float directionY { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class FollowFriend : IExtensible
	{
		[ProtoMember(1)] public long playerID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class FollowFriendResult : IExtensible
	{
		[ProtoMember(1)] public int status { get; set; }
		[ProtoMember(2)] public string message { get; set; }
		/// <summary>
		/// A long in tag 3, sent even when 0.
		/// </summary>
		[ProtoMember(3)] public long roomID { get; set; }
		[ProtoMember(4)] public int mode { get; set; }
		/// <summary>
		/// A bool in tag 5, sent even when false.
		/// </summary>
		[ProtoMember(5)] public bool hasSecret { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
