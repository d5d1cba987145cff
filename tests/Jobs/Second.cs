using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using lesiam;
using ProtoBuf;
using Xunit;
using static Lobby;

// A second player for the room tests: a link of its own to the server in the client's wire format (a 4-byte big-endian
// length, then the Packet XORed with 0x78), logged in by LoginGame; the player's frames run while it waits.
public class Second : IDisposable
{
	static readonly LesiaMSerializer model = new LesiaMSerializer();
	readonly TcpClient _client = new TcpClient("127.0.0.1", port);
	readonly List<Packet> _got = new List<Packet>();
	public readonly Account account;

	public Second(string id)
	{
		account = Account(id);
		new Thread(Read) { IsBackground = true }.Start();
		Send(Packet.Type.LoginGame, new LoginGame { playerID = account.player.id });
		Wait<LoginResult>(Packet.Type.LoginResult);
	}

	public long id { get { return account.player.id; } }

	// Joins the room and opens its game scene: its field comes back.
	public WelcomeField Join(long roomID, string secret = null)
	{
		Send(Packet.Type.JOIN_ROOM, new JoinRoom { roomID = roomID, secret = secret });
		Assert.Equal(0, Wait<JoinRoomResult>(Packet.Type.JoinRoomResult).status);
		Send((Packet.Type)285, new SceneChange { scene = 4 });
		return Wait<WelcomeField>(Packet.Type.WELCOME);
	}

	public void Send(Packet.Type type, IExtensible body)
	{
		var packet = new Packet(type);
		packet.AppendValue(body);
		var stream = new MemoryStream();
		model.Serialize(stream, packet);
		byte[] bytes = Xor(stream.ToArray());
		var writer = new BinaryWriter(_client.GetStream());
		writer.Write(IPAddress.HostToNetworkOrder(bytes.Length));
		writer.Write(bytes);
		writer.Flush();
	}

	// The first packet of the type that came (or comes) in since the last wait for it.
	public T Wait<T>(Packet.Type type, Func<T, bool> match = null)
	{
		T found = default(T);
		Assert.True(RunUntil(() =>
		{
			lock (_got)
			{
				int i = _got.FindIndex(p => p.type == type && (match == null || match(p.GetExtensible<T>())));
				if (i < 0) return false;
				found = _got[i].GetExtensible<T>();
				for (int k = i; k >= 0; k--)
					if (_got[k].type == type) _got.RemoveAt(k);
				return true;
			}
		}), "no " + type);
		return found;
	}

	void Read()
	{
		try
		{
			var reader = new BinaryReader(_client.GetStream());
			while (true)
			{
				byte[] bytes = Xor(reader.ReadBytes(IPAddress.NetworkToHostOrder(reader.ReadInt32())));
				var packet = (Packet)model.Deserialize(new MemoryStream(bytes), null, typeof(Packet));
				lock (_got) _got.Add(packet);
			}
		}
		catch (Exception) { }
	}

	static byte[] Xor(byte[] bytes)
	{
		for (int i = 0; i < bytes.Length; i++)
			bytes[i] ^= 0x78;
		return bytes;
	}

	public void Dispose()
	{
		_client.Close();
	}
}
