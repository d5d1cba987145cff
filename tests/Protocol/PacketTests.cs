/*
 * Checks that a Packet keeps every field through LesiaMSerializer. RoundTrip writes a packet into
 * a memory stream and reads it back. Payload pulls a typed extension value out of the read packet,
 * looked up under the packet's type number. The test fills plain fields, a nested move and a list
 * of moves attached as an extension, then compares each value after the round trip.
 */
using System.IO;
using lesiam;
using ProtoBuf;
using Xunit;

public class PacketTests
{
    static Packet RoundTrip(Packet packet)
    {
        var model = new LesiaMSerializer();
        var stream = new MemoryStream();
        model.Serialize(stream, packet);
        // Rewinds the stream; otherwise Deserialize would start at the end and read nothing.
        stream.Position = 0;
        return (Packet)model.Deserialize(stream, null, typeof(Packet));
    }

    static T Payload<T>(Packet packet)
    {
        object value;
        // The payload is looked up under the field number equal to the packet's type, and
        // TryGetValue returning false fails the assert.
        Assert.True(Extensible.TryGetValue(new LesiaMSerializer(), typeof(T), packet, (int)packet.type, DataFormat.Default, true, out value));
        return (T)value;
    }

    [Fact]
    public void NestedMessagesRepeatedFieldsAndEnumsKeepEveryValue()
    {
        // 1L << 40 needs more than 32 bits, so the id checks that a long survives whole.
        var packet = new Packet(Packet.Type.MULTI_UNIT_MOVE) { timeStamp = new byte[] { 1, 2, 3 }, move = new TMove { id = 1L << 40, positionX = -1.5f, state = 3 } };
        var moves = new MultiUnitMove();
        moves.moves.Add(new TMove { id = 7, positionX = 0.25f, positionY = 9f, moveSpeed = 4f });
        moves.moves.Add(new TMove { id = 8, directionX = -1f, fieldID = 12 });
        // The move list goes along as an extension value, which Payload reads back.
        packet.AppendValue(moves);

        var read = RoundTrip(packet);

        Assert.Equal(Packet.Type.MULTI_UNIT_MOVE, read.type);
        Assert.Equal(new byte[] { 1, 2, 3 }, read.timeStamp);
        Assert.Equal(1L << 40, read.move.id);
        Assert.Equal(-1.5f, read.move.positionX);
        Assert.Equal(3, read.move.state);
        var readMoves = Payload<MultiUnitMove>(read).moves;
        Assert.Equal(2, readMoves.Count);
        Assert.Equal(7, readMoves[0].id);
        Assert.Equal(0.25f, readMoves[0].positionX);
        Assert.Equal(9f, readMoves[0].positionY);
        Assert.Equal(4f, readMoves[0].moveSpeed);
        Assert.Equal(-1f, readMoves[1].directionX);
        Assert.Equal(12, readMoves[1].fieldID);
    }
}
