// lesiam protocol types (protobuf-net contracts): the T* data structures carried inside messages.
using System.Collections.Generic;
using ProtoBuf;

namespace lesiam
{
	[ProtoContract] public partial class TChannel : IExtensible
	{
		/// <summary>
		/// Each ProtoMember number is the wire tag. Peers match fields by these numbers, not by
		/// property names. Renaming a property leaves the wire format unchanged, but renumbering or
		/// reusing a tag does not.
		/// </summary>
		[ProtoMember(1)] public int serverID { get; set; }
		[ProtoMember(2)] public int type { get; set; }
		[ProtoMember(3)] public string name { get; set; }
		/// <summary>
		/// Holds any fields whose tags this class does not declare. protobuf-net fills it while
		/// deserializing so that those fields are written out again on re-serialization instead of
		/// being dropped. It stays null until such a field arrives or an extension is requested
		/// with createIfMissing set to true.
		/// </summary>
		IExtension extensionObject;
		/// <summary>
		/// This is an explicit IExtensible implementation, so protobuf-net reaches the extension
		/// store only through the interface and it is not a public member of the class.
		/// Extensible.GetExtensionObject creates the store through the ref argument only when
		/// createIfMissing is true.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TChatReport : IExtensible
	{
		/// <summary>
		/// userID is a 64-bit long, while the ids in TChannel are int. Copying it into an int would
		/// truncate large values.
		/// </summary>
		[ProtoMember(1)] public long userID { get; set; }
		[ProtoMember(2)] public string nickname { get; set; }
		[ProtoMember(3)] public string message { get; set; }
		/// <summary>
		/// timestamp is carried as a raw long. This class applies no unit or epoch to it.
		/// </summary>
		[ProtoMember(4)] public long timestamp { get; set; }
		[ProtoMember(5)] public int type { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TClan : IExtensible
	{
		[ProtoMember(1)] public long id { get; set; }
		[ProtoMember(2)] public string name { get; set; }
		[ProtoMember(3)] public int level { get; set; }
		[ProtoMember(4)] public long ownerID { get; set; }
		/// <summary>
		/// This list is get-only and created by the initializer, so it is never null on a fresh
		/// instance. protobuf-net adds each decoded TPlayer to it, which means deserializing into
		/// an existing TClan appends to the members already there rather than replacing them.
		/// </summary>
		[ProtoMember(5)] public List<TPlayer> players { get; } = new List<TPlayer>();
		[ProtoMember(6)] public int maxPlayers { get; set; }
		[ProtoMember(7)] public string comment { get; set; }
		/// <summary>
		/// The two mark slots are flat ID and colour int pairs under tags 8 to 11, not a repeated
		/// sub-message. Each slot is read and written independently.
		/// </summary>
		[ProtoMember(8)] public int mark0ID { get; set; }
		[ProtoMember(9)] public int mark0Color { get; set; }
		[ProtoMember(10)] public int mark1ID { get; set; }
		[ProtoMember(11)] public int mark1Color { get; set; }
		/// <summary>
		/// gameMoney and nextGameMoney are long here, while TPlayerPrivate.gameMoney is int. Moving
		/// a value from this class into that one can overflow.
		/// </summary>
		[ProtoMember(12)] public long gameMoney { get; set; }
		[ProtoMember(13)] public long nextGameMoney { get; set; }
		[ProtoMember(14)] public int rank { get; set; }
		[ProtoMember(15)] public int score { get; set; }
		[ProtoMember(16)] public int ladderMarkID { get; set; }
		/// <summary>
		/// Tags 17 to 20 each hold one long. With protobuf-net's default handling a zero value is
		/// not written, so a reader cannot tell an id of 0 from an absent one.
		/// </summary>
		[ProtoMember(17)] public long aceID { get; set; }
		[ProtoMember(18)] public long championID { get; set; }
		[ProtoMember(19)] public long noblessID { get; set; }
		[ProtoMember(20)] public long veteranID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TCloset : IExtensible
	{
		/// <summary>
		/// closetID and index are independent ints. Nothing here ties the slot index to the id.
		/// </summary>
		[ProtoMember(1)] public int closetID { get; set; }
		[ProtoMember(2)] public int index { get; set; }
		[ProtoMember(3)] public string name { get; set; }
		/// <summary>
		/// The five cosmetic ids under tags 4 to 8 are plain ints with no range check, so any value
		/// received is carried through as is.
		/// </summary>
		[ProtoMember(4)] public int skinID { get; set; }
		[ProtoMember(5)] public int wingID { get; set; }
		[ProtoMember(6)] public int auraID { get; set; }
		[ProtoMember(7)] public int nameTagID { get; set; }
		[ProtoMember(8)] public int chatBalloonID { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TCustomEvent : IExtensible
	{
		[ProtoMember(1)] public int type { get; set; }
		/// <summary>
		/// The @ lets the C# keyword params serve as the property name. On the wire only tag 2
		/// identifies the field. Being get-only, the list is never null and gains entries on each
		/// decode.
		/// </summary>
		[ProtoMember(2)] public List<int> @params { get; } = new List<int>();
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TDefenseRecord : IExtensible
	{
		[ProtoMember(1)] public int rank { get; set; }
		/// <summary>
		/// members is a single string, not a list. Any separator inside it is not interpreted by
		/// this class.
		/// </summary>
		[ProtoMember(2)] public string members { get; set; }
		[ProtoMember(3)] public int round { get; set; }
		/// <summary>
		/// time is a float and is encoded as a 32-bit fixed value.
		/// </summary>
		[ProtoMember(4)] public float time { get; set; }
		[ProtoMember(5)] public int score { get; set; }
		/// <summary>
		/// With default settings a false value is not written, so an absent mine field reads back
		/// as false.
		/// </summary>
		[ProtoMember(6)] public bool mine { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TEffect : IExtensible
	{
		[ProtoMember(1)] public int effectID { get; set; }
		/// <summary>
		/// TEffect positions are ints, unlike the float positions in TMove and the float lists in
		/// TUnit. Converting between them drops fractions.
		/// </summary>
		[ProtoMember(2)] public int x { get; set; }
		[ProtoMember(3)] public int y { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TEmblem : IExtensible
	{
		[ProtoMember(1)] public int dataID { get; set; }
		/// <summary>
		/// createdAt is a long here, while TPet.createdAt is a string. The two are not
		/// interchangeable.
		/// </summary>
		[ProtoMember(2)] public long createdAt { get; set; }
		[ProtoMember(3)] public int condValue { get; set; }
		/// <summary>
		/// condValue and currValue are separate ints. The class does not compare them or clamp one
		/// to the other.
		/// </summary>
		[ProtoMember(4)] public int currValue { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TEventItem : IExtensible
	{
		[ProtoMember(1)] public int dataID { get; set; }
		[ProtoMember(2)] public int eventID { get; set; }
		[ProtoMember(3)] public int eventCount { get; set; }
		[ProtoMember(4)] public int useCount { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TField : IExtensible
	{
		[ProtoMember(1)] public int dataID { get; set; }
		[ProtoMember(2)] public string name { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TGacha : IExtensible
	{
		/// <summary>
		/// All four TGacha fields are plain ints. A missing field reads back as 0, the same as an
		/// explicit 0.
		/// </summary>
		[ProtoMember(1)] public int gachaType { get; set; }
		[ProtoMember(2)] public int gainItemType { get; set; }
		[ProtoMember(3)] public int gainTypeId { get; set; }
		[ProtoMember(4)] public int price { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TGacha2 : IExtensible
	{
		[ProtoContract] public enum Type
		{
			NONE = 0
		}
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TGameOptions : IExtensible
	{
		[ProtoMember(1)] public int lang { get; set; }
		[ProtoMember(2)] public long accRentalTime { get; set; }
		[ProtoMember(3)] public long trailTime { get; set; }
		/// <summary>
		/// GetTrailTime returns the trailTime property unchanged. It has no ProtoMember, so it adds
		/// nothing to the wire format.
		/// </summary>
		public long GetTrailTime() { return trailTime; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TItem : IExtensible
	{
		[ProtoMember(1)] public int dataID { get; set; }
		[ProtoMember(2)] public int count { get; set; }
		/// <summary>
		/// untilAt is a long with no unit applied here.
		/// </summary>
		[ProtoMember(3)] public long untilAt { get; set; }
		/// <summary>
		/// ItemId, Price and CashPrice (tags 4 to 6) sit beside dataID and count. No link between
		/// dataID and ItemId is enforced.
		/// </summary>
		[ProtoMember(4)] public int ItemId { get; set; }
		[ProtoMember(5)] public int Price { get; set; }
		[ProtoMember(6)] public int CashPrice { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TItemTile : IExtensible
	{
		[ProtoMember(1)] public int x { get; set; }
		[ProtoMember(2)] public int y { get; set; }
		[ProtoMember(3)] public int tileID { get; set; }
		/// <summary>
		/// scaleX and scaleY are ints, so fractional scales cannot be carried in this message.
		/// </summary>
		[ProtoMember(4)] public int scaleX { get; set; }
		[ProtoMember(5)] public int scaleY { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TKeyValue : IExtensible
	{
		/// <summary>
		/// Both key and value are strings. A null string is not written, and an absent one
		/// deserializes as null.
		/// </summary>
		[ProtoMember(1)] public string key { get; set; }
		[ProtoMember(2)] public string value { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TLab : IExtensible
	{
		[ProtoContract] public enum Status
		{
			NONE = 0
		}
		[ProtoMember(1)] public int level { get; set; }
		/// <summary>
		/// status is a plain int rather than the nested Status enum, so any number the peer sends
		/// passes through unchanged.
		/// </summary>
		[ProtoMember(2)] public int status { get; set; }
		[ProtoMember(3)] public int itemID { get; set; }
		[ProtoMember(4)] public bool condition { get; set; }
		[ProtoMember(5)] public string conditionDesc { get; set; }
		[ProtoMember(6)] public int completeTime { get; set; }
		/// <summary>
		/// discount is a float; completeTime above is an int with no unit applied here.
		/// </summary>
		[ProtoMember(7)] public float discount { get; set; }
		[ProtoMember(8)] public int reresearchPrice { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TLadder : IExtensible
	{
		/// <summary>
		/// The current and old rank and score pairs are four independent ints. The class never
		/// derives one pair from the other.
		/// </summary>
		[ProtoMember(1)] public int currentLadderRank { get; set; }
		[ProtoMember(2)] public int currentLadderScore { get; set; }
		[ProtoMember(3)] public int oldLadderRank { get; set; }
		[ProtoMember(4)] public int oldLadderScore { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TMode : IExtensible
	{
		[ProtoMember(1)] public int modeId { get; set; }
		[ProtoMember(2)] public int sort { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TMove : IExtensible
	{
		/// <summary>
		/// The seven fields declared before the alias properties are the only TMove data on the
		/// wire, under tags 1 to 8.
		/// </summary>
		[ProtoMember(1)] public long id { get; set; }
		[ProtoMember(2)] public float positionX { get; set; }
		[ProtoMember(3)] public float positionY { get; set; }
		[ProtoMember(4)] public float directionX { get; set; }
		[ProtoMember(5)] public float directionY { get; set; }
		[ProtoMember(6)] public int fieldID { get; set; }
		[ProtoMember(7)] public int state { get; set; }
		[ProtoMember(8)] public float moveSpeed { get; set; }
		/// <summary>
		/// unitID, posX, posY and speed carry no ProtoMember, so they are not serialized. Each
		/// reads and writes the same storage as id, positionX, positionY or moveSpeed. For example,
		/// setting posX = 3.5f makes positionX 3.5f, and that value goes out under tag 2.
		/// </summary>
		public long unitID { get { return id; } set { id = value; } }
		public float posX { get { return positionX; } set { positionX = value; } }
		public float posY { get { return positionY; } set { positionY = value; } }
		public float speed { get { return moveSpeed; } set { moveSpeed = value; } }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TNickColor : IExtensible
	{
		[ProtoMember(1)] public int colorID { get; set; }
		[ProtoMember(2)] public string colorCode { get; set; }
		/// <summary>
		/// iid and bname are unserialized aliases. Reading or writing them reads or writes colorID
		/// and colorCode respectively.
		/// </summary>
		public int iid { get { return colorID; } set { colorID = value; } }
		public string bname { get { return colorCode; } set { colorCode = value; } }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TNotice : IExtensible
	{
		[ProtoContract] public enum Type
		{
			NONE = 0
		}
		/// <summary>
		/// noticeType is an int, not the nested Type enum, so values outside that enum are carried
		/// unchanged.
		/// </summary>
		[ProtoMember(1)] public int noticeType { get; set; }
		[ProtoMember(2)] public string text { get; set; }
		[ProtoMember(3)] public string linkUrl { get; set; }
		[ProtoMember(4)] public string imageUrl { get; set; }
		[ProtoMember(5)] public int imageSeq { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TNoticeAD : IExtensible
	{
		/// <summary>
		/// Both TNoticeAD fields are strings, so eventID here is text, while TEventItem.eventID is
		/// an int.
		/// </summary>
		[ProtoMember(1)] public string eventID { get; set; }
		[ProtoMember(2)] public string packageName { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TNoticeEvent : IExtensible
	{
		[ProtoMember(1)] public string id { get; set; }
		[ProtoMember(2)] public string packageID { get; set; }
		[ProtoMember(3)] public string imageURL { get; set; }
		[ProtoMember(4)] public string buttonLabel { get; set; }
		[ProtoMember(5)] public string linkURL { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TPet : IExtensible
	{
		[ProtoMember(1)] public int petId { get; set; }
		/// <summary>
		/// unitID in TPet is an int, whereas TMove.unitID and TUnit.id are long.
		/// </summary>
		[ProtoMember(2)] public int unitID { get; set; }
		[ProtoMember(3)] public string name { get; set; }
		[ProtoMember(4)] public int nameColor { get; set; }
		[ProtoMember(5)] public string colorCode { get; set; }
		[ProtoMember(6)] public int state { get; set; }
		[ProtoMember(7)] public int closenessLevel { get; set; }
		/// <summary>
		/// master is a long, and createdAt below is a string. Each is carried as given.
		/// </summary>
		[ProtoMember(8)] public long master { get; set; }
		[ProtoMember(9)] public string createdAt { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TPlayer : IExtensible
	{
		[ProtoMember(1)] public long id { get; set; }
		[ProtoMember(2)] public TPlayerPublic @public { get; set; }
		[ProtoMember(3)] public TPlayerPrivate @private { get; set; }
		[ProtoMember(4)] public TPlayerGame game { get; set; }
		[ProtoMember(5)] public TPlayerGameResult gameResult { get; set; }
		[ProtoMember(6)] public TPlayerDetailInfo detailInfo { get; set; }
		[ProtoMember(7)] public TPlayerFriend friend { get; set; }
		[ProtoMember(8)] public TPlayerClan clan { get; set; }
		[ProtoMember(9)] public TPlayerRPG info { get; set; }
		/// <summary>
		/// character is a full TUnit, so a TPlayer can carry the unit's nested sub-messages as
		/// well.
		/// </summary>
		[ProtoMember(10)] public TUnit character { get; set; }
		[ProtoMember(11)] public int ranking { get; set; }
		[ProtoMember(12)] public int lifeValue { get; set; }
		[ProtoMember(13)] public int extraLifeValue { get; set; }
		/// <summary>
		/// Clan is an unserialized alias of clan; setting either changes the same reference.
		/// </summary>
		public TPlayerClan Clan { get { return clan; } set { clan = value; } }
		public string name { get { return @public != null ? @public.name : null; } }
		/// <summary>
		/// Returns 0 when game is absent. A missing game and a real role of 0 therefore look the
		/// same to the caller.
		/// </summary>
		public int role { get { return game != null ? game.role : 0; } }
		/// <summary>
		/// Builds a new TeamIndex on every call. For example, with game.team = 2, int t =
		/// player.Team gives 2. With game null it gives 0. Nothing here is serialized.
		/// </summary>
		public TeamIndex Team { get { return new TeamIndex { Index = game != null ? game.team : 0 }; } }
		public TPlayerPrivate petinfo { get { return @private; } }
		public TPlayerPrivate setAccount() { return @private; }
		public int GetDevelopInfo_exp_level() { return @private.expBonusLevel; }
		public int GetDevelopInfo_gold_level() { return @private.mineralBonusLevel; }
		public int GetDevelopInfo_critical_level() { return @private.criticalBonusLevel; }
		public int GetDevelopInfo_chat_level() { return @private.chatMacroSlotLevel; }
		public int GetDevelopInfo_closet_level() { return @private.closetSlotLevel; }
		/// <summary>
		/// The implicit conversion lets a TeamIndex be used wherever an int is expected. Because it
		/// is a struct built fresh by Team, changing Index on the returned copy never alters
		/// game.team.
		/// </summary>
		public struct TeamIndex { public int Index; public static implicit operator int(TeamIndex team) { return team.Index; } }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TPlayerClan : IExtensible
	{
		/// <summary>
		/// The TPlayerClan fields are plain ints and strings with no range checks. TPlayer and
		/// TUnit both embed this type.
		/// </summary>
		[ProtoMember(1)] public int permission { get; set; }
		[ProtoMember(2)] public int depositGameMoney { get; set; }
		[ProtoMember(3)] public int depositScore { get; set; }
		/// <summary>
		/// Name and Color are PascalCase, unlike the other fields. Only the tag numbers 4 and 5
		/// matter on the wire.
		/// </summary>
		[ProtoMember(4)] public string Name { get; set; }
		[ProtoMember(5)] public int Color { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TPlayerDetailInfo : IExtensible
	{
		[ProtoMember(1)] public string comment { get; set; }
		[ProtoMember(2)] public int ladderRank { get; set; }
		[ProtoMember(3)] public int rank { get; set; }
		/// <summary>
		/// The kill and survival counters here are separate from the same-named fields in
		/// TPlayerGame and TPlayerPrivate. No code here keeps them in step.
		/// </summary>
		[ProtoMember(4)] public int humanKill { get; set; }
		[ProtoMember(5)] public int oniKill { get; set; }
		[ProtoMember(6)] public int survival { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TPlayerFriend : IExtensible
	{
		/// <summary>
		/// biFriend is a bool, so false is not written and an absent field reads as false.
		/// </summary>
		[ProtoMember(1)] public bool biFriend { get; set; }
		[ProtoMember(2)] public string coupleName { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TPlayerGame : IExtensible
	{
		/// <summary>
		/// team is the value TPlayer.Team wraps, and role below is what TPlayer.role returns.
		/// </summary>
		[ProtoMember(1)] public int team { get; set; }
		[ProtoMember(2)] public int score { get; set; }
		[ProtoMember(3)] public int role { get; set; }
		/// <summary>
		/// ping is an int with no unit applied here.
		/// </summary>
		[ProtoMember(4)] public int ping { get; set; }
		[ProtoMember(5)] public int humanKill { get; set; }
		[ProtoMember(6)] public int oniKill { get; set; }
		[ProtoMember(7)] public int survival { get; set; }
		[ProtoMember(8)] public int deathCount { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TPlayerGameResult : IExtensible
	{
		/// <summary>
		/// The four TPlayerGameResult fields are independent ints. The class computes none of them
		/// from another.
		/// </summary>
		[ProtoMember(1)] public int rank { get; set; }
		[ProtoMember(2)] public int exp { get; set; }
		[ProtoMember(3)] public int gold { get; set; }
		[ProtoMember(4)] public int ladderScore { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TPlayerPrivate : IExtensible
	{
		/// <summary>
		/// cashMoney and gameMoney are int here, narrower than the long money fields in TClan.
		/// </summary>
		[ProtoMember(1)] public int cashMoney { get; set; }
		[ProtoMember(2)] public int gameMoney { get; set; }
		[ProtoMember(3)] public int exp { get; set; }
		[ProtoMember(4)] public int baseEXP { get; set; }
		[ProtoMember(5)] public int maxEXP { get; set; }
		[ProtoMember(6)] public int rank { get; set; }
		/// <summary>
		/// Each collection in TPlayerPrivate is get-only and initialized. None is null on a fresh
		/// instance, and decoding into an existing instance appends to its entries.
		/// </summary>
		[ProtoMember(7)] public List<TItem> items { get; } = new List<TItem>();
		[ProtoMember(8)] public List<TEventItem> eventItems { get; } = new List<TEventItem>();
		[ProtoMember(9)] public List<TEmblem> emblems { get; } = new List<TEmblem>();
		/// <summary>
		/// currentEmblem is a separate sub-message, not a reference into emblems. After
		/// deserialization it is a distinct object even when its data matches an entry in the list.
		/// </summary>
		[ProtoMember(10)] public TEmblem currentEmblem { get; set; }
		[ProtoMember(11)] public List<TPet> pets { get; } = new List<TPet>();
		[ProtoMember(12)] public List<TRide> rides { get; } = new List<TRide>();
		[ProtoMember(13)] public List<TCloset> closets { get; } = new List<TCloset>();
		/// <summary>
		/// avatarIDs holds plain ints. The three single avatar ids below are separate fields, not
		/// indexes into this list.
		/// </summary>
		[ProtoMember(14)] public List<int> avatarIDs { get; } = new List<int>();
		[ProtoMember(15)] public int humanAvatarID { get; set; }
		[ProtoMember(16)] public int oniAvatarID { get; set; }
		[ProtoMember(17)] public int arrowAvatarID { get; set; }
		/// <summary>
		/// Tags 18 to 22 are the values the TPlayer GetDevelopInfo_ methods return.
		/// </summary>
		[ProtoMember(18)] public int expBonusLevel { get; set; }
		[ProtoMember(19)] public int mineralBonusLevel { get; set; }
		[ProtoMember(20)] public int criticalBonusLevel { get; set; }
		[ProtoMember(21)] public int chatMacroSlotLevel { get; set; }
		[ProtoMember(22)] public int closetSlotLevel { get; set; }
		[ProtoMember(23)] public int customRoomSlotCount { get; set; }
		[ProtoMember(24)] public int customRoomSize { get; set; }
		[ProtoMember(25)] public int humanKill { get; set; }
		[ProtoMember(26)] public int oniKill { get; set; }
		[ProtoMember(27)] public int survival { get; set; }
		[ProtoMember(28)] public int eventValue { get; set; }
		[ProtoMember(29)] public string bestFriendName { get; set; }
		[ProtoMember(30)] public int bestFriendPresent { get; set; }
		/// <summary>
		/// bestFriendPlayTime is a long with no unit applied here.
		/// </summary>
		[ProtoMember(31)] public long bestFriendPlayTime { get; set; }
		/// <summary>
		/// setCloset, setPets and getPetList all return the live lists without assigning anything.
		/// Adding or removing through them changes what is serialized next.
		/// </summary>
		public List<TCloset> setCloset() { return closets; }
		public List<TPet> setPets() { return pets; }
		public List<TPet> getPetList() { return pets; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TPlayerPublic : IExtensible
	{
		/// <summary>
		/// name is what TPlayer.name returns when this object is present.
		/// </summary>
		[ProtoMember(1)] public string name { get; set; }
		[ProtoMember(2)] public int level { get; set; }
		[ProtoMember(3)] public int nameColor { get; set; }
		/// <summary>
		/// clanID and clanName are stored separately. Nothing here checks that they refer to the
		/// same clan.
		/// </summary>
		[ProtoMember(4)] public long clanID { get; set; }
		[ProtoMember(5)] public string clanName { get; set; }
		/// <summary>
		/// ladder is a nested TLadder and is null when tag 6 is absent, while ladderMarkID and
		/// ladderScore are flat ints beside it.
		/// </summary>
		[ProtoMember(6)] public TLadder ladder { get; set; }
		[ProtoMember(7)] public int ladderMarkID { get; set; }
		[ProtoMember(8)] public int ladderScore { get; set; }
		[ProtoMember(9)] public int humanAvatarID { get; set; }
		[ProtoMember(10)] public int nameTagAvatarID { get; set; }
		[ProtoMember(11)] public int chatBalloonAvatarID { get; set; }
		/// <summary>
		/// lastConnectedAt is a long with no unit applied here.
		/// </summary>
		[ProtoMember(12)] public long lastConnectedAt { get; set; }
		[ProtoMember(13)] public bool nowAccess { get; set; }
		[ProtoMember(14)] public string coupleName { get; set; }
		[ProtoMember(15)] public int coupleAvatarID { get; set; }
		[ProtoMember(16)] public int coupleDay { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TPlayerRPG : IExtensible
	{
		/// <summary>
		/// colors is a single string and is not parsed by this class.
		/// </summary>
		[ProtoMember(1)] public string colors { get; set; }
		[ProtoMember(2)] public int userIdx { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TPost : IExtensible
	{
		[ProtoContract] public enum Type
		{
			NONE = 0
		}
		[ProtoMember(1)] public long postID { get; set; }
		/// <summary>
		/// type is an int rather than the nested Type enum, so any value is carried through.
		/// </summary>
		[ProtoMember(2)] public int type { get; set; }
		[ProtoMember(3)] public long fromPlayerID { get; set; }
		[ProtoMember(4)] public string fromPlayerName { get; set; }
		[ProtoMember(5)] public string message { get; set; }
		[ProtoMember(6)] public int itemID { get; set; }
		[ProtoMember(7)] public int itemCount { get; set; }
		/// <summary>
		/// gold and cash are ints, while itemID and itemCount describe an item. The class does not
		/// require any of them to be non-zero.
		/// </summary>
		[ProtoMember(8)] public int gold { get; set; }
		[ProtoMember(9)] public int cash { get; set; }
		[ProtoMember(10)] public long untilAt { get; set; }
		/// <summary>
		/// param is free text and is not interpreted here.
		/// </summary>
		[ProtoMember(11)] public string param { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TQuest : IExtensible
	{
		/// <summary>
		/// TQuest declares no members, so every field of an incoming TQuest goes into the extension
		/// store and is written back unchanged.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TQuestMission : IExtensible
	{
		/// <summary>
		/// TQuestMission declares no members either, so its fields survive only through the
		/// extension store.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TRide : IExtensible
	{
		/// <summary>
		/// TRide.unitID is an int, and masterID is a long.
		/// </summary>
		[ProtoMember(1)] public int unitID { get; set; }
		[ProtoMember(2)] public int state { get; set; }
		[ProtoMember(3)] public long masterID { get; set; }
		[ProtoMember(4)] public int rideCode { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TRoom : IExtensible
	{
		/// <summary>
		/// id and the other long ids in TRoom are independent fields. Nothing here checks that
		/// hostID, creatorID or masterPlayerID match an entry in players.
		/// </summary>
		[ProtoMember(1)] public long id { get; set; }
		[ProtoMember(2)] public string name { get; set; }
		[ProtoMember(3)] public int mode { get; set; }
		[ProtoMember(4)] public int state { get; set; }
		[ProtoMember(5)] public int roomType { get; set; }
		[ProtoMember(6)] public long hostID { get; set; }
		[ProtoMember(7)] public long creatorID { get; set; }
		[ProtoMember(8)] public long masterPlayerID { get; set; }
		/// <summary>
		/// maxPlayers is exposed again through the unserialized maxPlayer alias.
		/// TRoomCustom.maxPlayers is a separate field that is not kept in step with it.
		/// </summary>
		[ProtoMember(9)] public int maxPlayers { get; set; }
		[ProtoMember(10)] public int round { get; set; }
		[ProtoMember(11)] public int maxRound { get; set; }
		/// <summary>
		/// selectedMap is what mapID reads and writes.
		/// </summary>
		[ProtoMember(12)] public int selectedMap { get; set; }
		/// <summary>
		/// modeMaps and modeRounds are separate lists. Their lengths are not required to match.
		/// </summary>
		[ProtoMember(13)] public List<int> modeMaps { get; } = new List<int>();
		[ProtoMember(14)] public List<int> modeRounds { get; } = new List<int>();
		/// <summary>
		/// players and observers are distinct lists of full TPlayer messages. numOfPlayers counts
		/// only the first.
		/// </summary>
		[ProtoMember(15)] public List<TPlayer> players { get; } = new List<TPlayer>();
		[ProtoMember(16)] public List<TPlayer> observers { get; } = new List<TPlayer>();
		/// <summary>
		/// scores is a plain int list with no length tied to players or teams.
		/// </summary>
		[ProtoMember(17)] public List<int> scores { get; } = new List<int>();
		[ProtoMember(18)] public int winnerTeam { get; set; }
		[ProtoMember(19)] public bool allowObservation { get; set; }
		[ProtoMember(20)] public bool enableItemTile { get; set; }
		[ProtoMember(21)] public TRoomCustom custom { get; set; }
		/// <summary>
		/// couplePairs is one flat list of longs, with no pairing structure imposed by the type.
		/// </summary>
		[ProtoMember(22)] public List<long> couplePairs { get; } = new List<long>();
		[ProtoMember(23)] public List<TDefenseRecord> defenseRecords { get; } = new List<TDefenseRecord>();
		[ProtoMember(24)] public TSingleModeInfo singleModeInfo { get; set; }
		[ProtoMember(25)] public int bossID { get; set; }
		[ProtoMember(26)] public string title { get; set; }
		[ProtoMember(27)] public string secret { get; set; }
		/// <summary>
		/// timer is a float encoded as 32-bit fixed, so values carry float precision only.
		/// </summary>
		[ProtoMember(28)] public float timer { get; set; }
		/// <summary>
		/// maxPlayer, mapID and gameType are unserialized aliases. For example, setting gameType =
		/// 5 stores 5 in mode, which goes out under tag 3.
		/// </summary>
		public int maxPlayer { get { return maxPlayers; } set { maxPlayers = value; } }
		public int mapID { get { return selectedMap; } set { selectedMap = value; } }
		public int gameType { get { return mode; } set { mode = value; } }
		/// <summary>
		/// The count is computed on each call from players alone. With 3 players and 2 observers it
		/// returns 3. It is not serialized.
		/// </summary>
		public int numOfPlayers { get { return players.Count; } }
		/// <summary>
		/// GetPlayerList and GetCoupleList return the live lists, so changes made through them are
		/// serialized with the room.
		/// </summary>
		public List<TPlayer> GetPlayerList() { return players; }
		public List<long> GetCoupleList() { return couplePairs; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TRoomCustom : IExtensible
	{
		[ProtoMember(1)] public string desc { get; set; }
		/// <summary>
		/// This maxPlayers is separate from TRoom.maxPlayers. Setting one does not update the
		/// other.
		/// </summary>
		[ProtoMember(2)] public int maxPlayers { get; set; }
		[ProtoMember(3)] public int humanSight { get; set; }
		[ProtoMember(4)] public bool allowArrow { get; set; }
		[ProtoMember(5)] public int gameMode { get; set; }
		[ProtoMember(6)] public int gameTime { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TRoomStub : IExtensible
	{
		/// <summary>
		/// TRoomStub declares no members, so all its incoming fields are carried only in the
		/// extension store.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TRotation : IExtensible
	{
		[ProtoContract] public enum Type
		{
			NONE = 0
		}
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TSetItem : IExtensible
	{
		/// <summary>
		/// TSetItem declares no members, so every field it receives is preserved through the
		/// extension store.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TShotSkill : IExtensible
	{
		[ProtoMember(1)] public long unitID { get; set; }
		[ProtoMember(2)] public int skillID { get; set; }
		/// <summary>
		/// position and direction are float lists whose length is not fixed by the class. Being
		/// get-only, they are never null and gain entries on decode.
		/// </summary>
		[ProtoMember(3)] public List<float> position { get; } = new List<float>();
		[ProtoMember(4)] public List<float> direction { get; } = new List<float>();
		[ProtoMember(5)] public int arrowSkinID { get; set; }
		/// <summary>
		/// special is a bool that is not written when false.
		/// </summary>
		[ProtoMember(6)] public bool special { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TSingleItem : IExtensible
	{
		[ProtoMember(1)] public int itemID { get; set; }
		/// <summary>
		/// amount is an int with no lower bound enforced.
		/// </summary>
		[ProtoMember(2)] public int amount { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TSingleModeInfo : IExtensible
	{
		[ProtoMember(1)] public int episode { get; set; }
		[ProtoMember(2)] public bool hasSaveData { get; set; }
		/// <summary>
		/// inventory is a get-only list of TSingleItem entries that grows on each decode into an
		/// existing instance.
		/// </summary>
		[ProtoMember(3)] public List<TSingleItem> inventory { get; } = new List<TSingleItem>();
		[ProtoMember(4)] public int needGasAmount { get; set; }
		[ProtoMember(5)] public bool normalQuit { get; set; }
		[ProtoMember(6)] public int trophy { get; set; }
		[ProtoMember(7)] public int maxTrophy { get; set; }
		/// <summary>
		/// playTime is a float, and progressPercent below is an int with no clamp to any range.
		/// </summary>
		[ProtoMember(8)] public float playTime { get; set; }
		[ProtoMember(9)] public int startMap { get; set; }
		[ProtoMember(10)] public int progressPercent { get; set; }
		[ProtoMember(11)] public bool reviveItemBonus { get; set; }
		[ProtoMember(12)] public int waitingField { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TSkill : IExtensible
	{
		/// <summary>
		/// TSkill declares no members, so its fields round-trip only through the extension store.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TSwitchInfo : IExtensible
	{
		[ProtoMember(1)] public int type { get; set; }
		/// <summary>
		/// hp is a float here but an int in TUnit, so copying between them truncates the fraction.
		/// </summary>
		[ProtoMember(2)] public float hp { get; set; }
		[ProtoMember(3)] public bool attacked { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TUnit : IExtensible
	{
		[ProtoMember(1)] public long id { get; set; }
		[ProtoMember(2)] public int type { get; set; }
		[ProtoMember(3)] public int kind { get; set; }
		/// <summary>
		/// playerID, userID and uid are three independent longs; none is derived from another here.
		/// </summary>
		[ProtoMember(4)] public long playerID { get; set; }
		[ProtoMember(5)] public long userID { get; set; }
		[ProtoMember(6)] public long uid { get; set; }
		[ProtoMember(7)] public string name { get; set; }
		[ProtoMember(8)] public int fieldID { get; set; }
		/// <summary>
		/// position and direction are get-only float lists, never null on a fresh instance, with no
		/// fixed length.
		/// </summary>
		[ProtoMember(9)] public List<float> position { get; } = new List<float>();
		[ProtoMember(10)] public List<float> direction { get; } = new List<float>();
		[ProtoMember(11)] public int state { get; set; }
		/// <summary>
		/// flag, unitFlag, tag, enemyTag and visibleEnemyTag are plain ints. No bit layout is
		/// defined by this class.
		/// </summary>
		[ProtoMember(12)] public int flag { get; set; }
		[ProtoMember(13)] public int unitFlag { get; set; }
		[ProtoMember(14)] public int tag { get; set; }
		[ProtoMember(15)] public int enemyTag { get; set; }
		[ProtoMember(16)] public int visibleEnemyTag { get; set; }
		[ProtoMember(17)] public int team { get; set; }
		/// <summary>
		/// hp and maxHP are not compared, so hp may exceed maxHP if the peer sends that.
		/// </summary>
		[ProtoMember(18)] public int hp { get; set; }
		[ProtoMember(19)] public int maxHP { get; set; }
		/// <summary>
		/// speed and moveSpeed are two serialized fields under different tags. Unlike in TMove, no
		/// alias joins them.
		/// </summary>
		[ProtoMember(20)] public float speed { get; set; }
		[ProtoMember(21)] public float moveSpeed { get; set; }
		[ProtoMember(22)] public int clanPerm { get; set; }
		[ProtoMember(23)] public TUnitBase @base { get; set; }
		[ProtoMember(24)] public TUnitAssets equip { get; set; }
		[ProtoMember(25)] public TPlayerClan clan { get; set; }
		[ProtoMember(26)] public TPlayerFriend couple { get; set; }
		[ProtoMember(27)] public TPet pet { get; set; }
		/// <summary>
		/// ride and landingTent are both TRide sub-messages under separate tags and are independent
		/// of each other.
		/// </summary>
		[ProtoMember(28)] public TRide ride { get; set; }
		[ProtoMember(29)] public TUnitSettings settings { get; set; }
		/// <summary>
		/// respawnTime is a long with no unit applied here.
		/// </summary>
		[ProtoMember(30)] public long respawnTime { get; set; }
		[ProtoMember(31)] public TRide landingTent { get; set; }
		/// <summary>
		/// status, maxHp, PlayerId and unitType are unserialized aliases of state, maxHP, playerID
		/// and type.
		/// </summary>
		public int status { get { return state; } set { state = value; } }
		public int maxHp { get { return maxHP; } set { maxHP = value; } }
		public long PlayerId { get { return playerID; } set { playerID = value; } }
		public int unitType { get { return type; } set { type = value; } }
		public int dataID { get { return @base != null ? @base.dataID : 0; } }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TUnitAssets : IExtensible
	{
		/// <summary>
		/// wing and aura are plain ints that are not checked against any list.
		/// </summary>
		[ProtoMember(1)] public int wing { get; set; }
		[ProtoMember(2)] public int aura { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TUnitBase : IExtensible
	{
		[ProtoMember(1)] public int dataID { get; set; }
		/// <summary>
		/// chatBalloon is an int beside dataID, which TUnit.dataID reads.
		/// </summary>
		[ProtoMember(2)] public int chatBalloon { get; set; }
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TUnitPrivate : IExtensible
	{
		/// <summary>
		/// TUnitPrivate declares no members, so all of its fields are kept in the extension store.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	[ProtoContract] public partial class TUnitSettings : IExtensible
	{
		/// <summary>
		/// quickSkillIDs is get-only and initialized, so it is never null and appends on decode
		/// into an existing instance.
		/// </summary>
		[ProtoMember(1)] public List<int> quickSkillIDs { get; } = new List<int>();
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
