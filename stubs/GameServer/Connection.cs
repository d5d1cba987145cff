// Stand-in for the game server: one client's link in the client's wire format (GameClient): per frame a 4-byte big-endian length, then a lesiam.Packet XORed with 0x78.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using lesiam;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Security;
using ProtoBuf;

public class Connection
{
    private static readonly LesiaMSerializer model = new LesiaMSerializer();
    // This test server's own RSA key pair, generated for this project: the private half here, the public half in
    // Assembly-CSharp/Resources/RSA_PublicKey.txt (RSACryptoHelper).
    private static readonly AsymmetricKeyParameter privateKey = PrivateKeyFactory.CreateKey(
        Convert.FromBase64String(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "TestServerKey.txt"))[1]));
    private static int _count;

    private readonly int _id = Interlocked.Increment(ref _count);
    private readonly TcpClient _client;
    private readonly Handlers _handlers;
    private readonly byte[] _sessionKey = new byte[16];
    // The frames not written yet (Flush).
    private readonly MemoryStream _out = new MemoryStream();
    public Account account;
    // The channel whose port the client connected to.
    public int channel;
    // The login scene's requests on this link: the nickname its name check passed, the unknown account it queried.
    public string checkedName, queriedAccount;

    public Connection(TcpClient client, Handlers handlers)
    {
        _client = client;
        _handlers = handlers;
    }

    public void Run()
    {
        Log("connected " + _client.Client.RemoteEndPoint + " to channel " + channel);
        _handlers.Opened(this);
        try
        {
            RandomNumberGenerator.Fill(_sessionKey);
            Send(Packet.Type.SECURE_CONNECTED, new SessionKey { key = RsaPrivate(_sessionKey) }, "AES key " + _sessionKey.Length + " bytes", false);
            var reader = new BinaryReader(_client.GetStream());
            while (true)
            {
                byte[] bytes = Xor(reader.ReadBytes(IPAddress.NetworkToHostOrder(reader.ReadInt32())));
                _handlers.Handle(this, (Packet)model.Deserialize(new MemoryStream(bytes), null, typeof(Packet)));
            }
        }
        catch (Exception e)
        {
            Log("closed (" + e.GetType().Name + ")");
        }
        _handlers.Closed(this);
        _client.Close();
    }

    public void Send(Packet.Type type, IExtensible body, string text, bool withTime)
    {
        var packet = new Packet(type);
        packet.AppendValue(body);
        // The server time in seconds, RSA-encrypted like the session key (GameClient.SaveServerTime).
        if (withTime)
            packet.timeStamp = RsaPrivate(Encoding.UTF8.GetBytes(DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString()));
        var stream = new MemoryStream();
        model.Serialize(stream, packet);
        byte[] bytes = Xor(stream.ToArray());
        lock (_out)
        {
            var writer = new BinaryWriter(_out);
            writer.Write(IPAddress.HostToNetworkOrder(bytes.Length));
            writer.Write(bytes);
            if (!_handlers.answering)
                Flush();
        }
        Log("-> " + (int)type + " " + body.GetType().Name + " " + text);
    }

    // Writes the frames waiting in one write: what the server sends while it answers a request goes out together, once
    // it has answered (Handlers.Handle). A frame written as its length, then its bytes, could leave a length alone at the
    // end of the client's first read; GameClient.connect resets the length it keeps after that read has begun, and the
    // client then read every later frame from the wrong place.
    public void Flush()
    {
        lock (_out)
        {
            byte[] frames = _out.ToArray();
            _out.SetLength(0);
            try
            {
                if (frames.Length > 0)
                    _client.GetStream().Write(frames);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // A link that is closing (another player's, written to from this thread): its own thread takes the player out.
            }
        }
    }

    public void Log(string text)
    {
        Console.WriteLine("#" + _id + " " + text);
    }

    // Opens Utility.AESEncryptWithServer: AES-CBC, PKCS7, key = the session key, IV = its first 16 bytes, Base64 text.
    // Null when the text does not open.
    public string Decrypt(string text)
    {
        if (string.IsNullOrEmpty(text))
            return string.Empty;
        try
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = _sessionKey;
                aes.IV = _sessionKey;
                byte[] bytes = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }
        catch (Exception)
        {
            return null;
        }
    }

    // PKCS#1 v1.5 with the private key (block type 1), which the client opens with Init(false, publicKey).
    private static byte[] RsaPrivate(byte[] data)
    {
        var cipher = new Pkcs1Encoding(new RsaEngine());
        cipher.Init(true, privateKey);
        return cipher.ProcessBlock(data, 0, data.Length);
    }

    private static byte[] Xor(byte[] bytes)
    {
        for (int i = 0; i < bytes.Length; i++)
            bytes[i] ^= 0x78;
        return bytes;
    }
}
