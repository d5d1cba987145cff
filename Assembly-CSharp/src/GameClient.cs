/*
 * Keeps one TCP connection to a game server. Outgoing protobuf packets are framed as a 4-byte
 * length header followed by a payload XORed with one byte, and incoming frames are reassembled in
 * the socket's async read callback. Decoded packets are queued under a lock and handled in
 * LateUpdate on the main thread, which also runs the ping and timeout logic and advances a
 * millisecond clock that server timestamps reset. A SECURE_CONNECTED packet carries a session key,
 * which triggers the login or sign-up request chosen by the login scene. An optional delay mode
 * holds outgoing packets in a queue and releases them after random intervals.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;

//for SOCKET
using System.Net.Sockets;
using Global;
using lesiam;
using ProtoBuf;

public class GameClient : EventDispatcher
{
    /// <summary>
    /// Size of each async read chunk (80 KB). A frame larger than this is assembled across several
    /// reads in readBuffer.
    /// </summary>
    private const int READ_BUFFER_SIZE = 1024 * 80;

    private ClientManager.ClientType _type;
    private TcpClient client = null;
    private byte[] tempBuffer = new byte[READ_BUFFER_SIZE];
    /// <summary>
    /// Payload length from a header that was already read but whose body hasn't fully arrived; -1
    /// means the next four bytes are a header.
    /// </summary>
    private int lastPacketLength = -1;
    /// <summary>
    /// Moves forward every frame by frame time and is reset from server timestamps; sendPacket
    /// stamps packets with its whole seconds.
    /// </summary>
    private long _serverSyncTime; //millisecond
    private long _lastSendTime = 0;
    /// <summary>
    /// Cached encrypted form of _lastSendTime, so RSA encryption runs at most once per distinct
    /// second.
    /// </summary>
    private byte[] _lastSendTimeEncrypted = null;
    private byte[] _lastServerTimeEncrypted = null;
    /// <summary>
    /// Received bytes not yet consumed as complete frames; after each read it is replaced by a new
    /// stream that holds only the leftover tail.
    /// </summary>
    private MemoryStream readBuffer = new MemoryStream();
    /// <summary>
    /// Filled by the read callback on a thread-pool thread and drained in LateUpdate, so every
    /// access locks the list.
    /// </summary>
    private List<Packet> packets = new List<Packet>();
    private bool _delayMode = false;
    private float _minDelayTime, _maxDelayTime;
    private float _delayTimer = 0f, _nextDelay = 0f;
    /// <summary>
    /// Starts at 5 so the first connected frame already passes the threshold and sends a ping.
    /// </summary>
    private float pingTimer = 5.0f;
    /// <summary>
    /// Refreshed on connect and on every PING from the server; LateUpdate closes the connection
    /// after 30 seconds without one.
    /// </summary>
    private float lastPingAt = Time.time;
    /// <summary>
    /// Set by the read callback when the server ends the stream, so close() runs on the main thread
    /// in the next LateUpdate.
    /// </summary>
    private bool _requestClose = false;
    private Queue<Packet> _delayedPackets = new Queue<Packet>();
    private byte[] _sessionKey = null;

    public GameClient(ClientManager.ClientType type)
    {
        _type = type;
    }

    public ClientManager.ClientType type
    {
        get { return _type; }
    }

    public bool connected
    {
        get { return client != null && client.Connected; }
    }

    public void LateUpdate()
    {
        if (_requestClose)
        {
            _requestClose = false;
            close();
        }

        float deltaTime = Time.deltaTime;

        lock (packets)
        {
            for (int i = 0; i < packets.Count; i++)
            {
                // Each packet has its own try, so one throwing handler neither stops the rest of
                // the batch nor keeps the list from being cleared.
                try
                {
                    handlePacket(packets[i]);
                }
                catch (Exception e)
                {
                    Utility.LogException(e);
                }
            }

            packets.Clear();
        }

        if (client != null && client.Connected == false)
        {
            handleDisconnected();
        }

        // Keeps the server clock running between resyncs. For example, a 0.016 s frame adds 16 ms,
        // and the cast truncates any fraction.
        _serverSyncTime += (long)(deltaTime * 1000.0f);

        if (_delayMode)
            HandleDelayedPackets(deltaTime);

        if (client != null && client.Connected)
        {
            pingTimer += deltaTime;

            // Pings roughly every five seconds while connected; the ping carries local Time.time.
            if (pingTimer > 5.0f)
            {
                var pingP = new Packet();
                pingP.type = Packet.Type.PING;
                var ping = new Ping();
                ping.time = Time.time;
                Utility.AppendValue(pingP, ping);
                sendPacket(pingP);
                pingTimer = 0.0f;
            }

            // Times out when the server has sent no PING for 30 seconds.
            if ((Time.time - lastPingAt) > 30.0f)
                close();
        }
    }

    /// <summary>
    /// In normal mode the packet gets the encrypted current server second (when withTime and
    /// TimeStampChecking are set) and is written. In delay mode a non-forced call stamps the packet
    /// and queues it; force=true skips both steps, so queued packets go out with the stamp they got
    /// when queued. Write errors are logged, not thrown.
    /// </summary>
    public void sendPacket(Packet p, bool withTime = true, bool force = false)
    {
        if (client == null)
        {
            Utility.LogWarning("SendPacket - no client!");
            return;
        }

        if (_delayMode == false || force == false)
        {
            if (withTime && GameManager.Get().TimeStampChecking)
            {
                // Whole seconds of the synced clock. For example, 12,345,678 ms gives 12345, and
                // every send within that second reuses the cached ciphertext.
                long sendTime = _serverSyncTime / 1000;
                if (_lastSendTime != sendTime)
                {
                    _lastSendTime = sendTime;
                    _lastSendTimeEncrypted = RSACryptoHelper.Encrypt(_lastSendTime.ToString());
                }

                p.timeStamp = _lastSendTimeEncrypted;
            }

            if (_delayMode)
            {
                _delayedPackets.Enqueue(p);
                return;
            }
        }

        try{
		    WritePacket(p);
        }catch(Exception)
        {
            Utility.LogWarning("Exception - SendPacket!");
        }
    }

    /// <summary>
    /// The length header goes through convertEndian and is taken before the XOR, which doesn't
    /// change the length; the serialized array is XORed in place.
    /// </summary>
    private void WritePacket(Packet p)
    {
        var copied = Utility.SerializePacket(p);
        var writer = new BinaryWriter(client.GetStream());
        writer.Write(Utility.convertEndian(copied.Length));
        writer.Write(MakeXor(copied));
        writer.Flush();
    }

    public void sendPacket(Packet.Type packetType, IExtensible ext)
    {
        Packet p = new Packet();
        p.type = packetType;
        Utility.AppendValue(p, ext);
        sendPacket(p);
    }

    /// <summary>
    /// Closes any existing connection first, so disconnect handling runs before the new connect.
    /// The TcpClient constructor connects synchronously and blocks the caller.
    /// </summary>
    public void connect(string address, int port=8283)
    {
        close();

        try
        {
            Utility.Log(string.Format("[GameClient-connect-address] {0}, {1}", address, port));

            client = new TcpClient(address, port);
            try
            {
                // Turns off Nagle's algorithm so small packets go out at once; a failure to set it
                // is ignored.
                client.NoDelay = true;
            }
            catch (Exception)
            {
            }
            
            // Resets per-connection state so bytes or packets left from an earlier socket can't
            // mix with the new stream.
            readBuffer = new MemoryStream();
            packets.Clear();

            handleConnected();

            lastPacketLength = -1;
            client.GetStream().BeginRead(tempBuffer, 0, READ_BUFFER_SIZE, DoRead, null);
        }
        catch (Exception ex)
        {
            // Records the address as failed before raising SOCKET_CONNECT_FAILED.
            if (Utility.IsNullOrEmpty(address) == false)
                ServerManager.Get().failedServerList.Add(address);

            dispatchEvent(new GameEvent(GameEventType.SOCKET_CONNECT_FAILED));
            Utility.LogWarning("[connect failed]" + ex.ToString());
        }
    }

    /// <summary>
    /// Errors from Close are swallowed; handleDisconnected still runs so listeners hear of it, and
    /// then client is cleared.
    /// </summary>
    public void close()
    {
        if (client != null)
        {
            try
            {
                client.Close();
            }
            catch (Exception)
            {
            }

            handleDisconnected();
            client = null;
        }
    }

    public void handleConnected()
    {
        Utility.Log("Socket connected");
        lastPingAt = Time.time;
        dispatchEvent(new GameEvent(GameEventType.SOCKET_CONNECTED));
    }

    /// <summary>
    /// With a game server in use, a disconnect during Scene_Game or on the GAME client only clears
    /// client and raises no event. Otherwise SOCKET_DISCONNECTED is sent through a coroutine on the
    /// current scene, and no event is raised when there is no current scene.
    /// </summary>
    public void handleDisconnected()
    {
        Scene_Base currentScene = GameManager.Get().currentScene;

        if (GameManager.Get().useGameServer)
        {
            if (currentScene is Scene_Game)
            {
                client = null;
                return;
            }

            if (type == ClientManager.ClientType.GAME)
            {
                client = null;
                return;
            }
        }

        if (currentScene != null)
        {
            currentScene.StartCoroutine(DispatchEventCo(new GameEvent(GameEventType.SOCKET_DISCONNECTED)));
        }

        client = null;
    }

    /// <summary>
    /// Waits one frame before dispatching, so listeners run in a later frame and not inside close()
    /// or LateUpdate.
    /// </summary>
    public IEnumerator DispatchEventCo(GameEvent e)
    {
        yield return null;

        dispatchEvent(e);
    }

    /// <summary>
    /// XORs every byte from startIndex onward with one fixed key, in place, and returns the same
    /// array. Applying it twice restores the input, so the one routine serves both sending and
    /// receiving.
    /// </summary>
    private byte[] MakeXor(byte[] InputBuffer, int startIndex = 0)
    {
        byte EncodeKey = 0x78;

        for (var i = startIndex; i < InputBuffer.Length; i++)
        {
            InputBuffer[i] = (byte)(InputBuffer[i] ^ EncodeKey);
        }

        return InputBuffer;
    }

    /// <summary>
    /// Async read callback: appends the chunk, pulls out every complete frame, keeps the remainder
    /// and starts the next read. An exception ends the read chain, because BeginRead is then not
    /// called again.
    /// </summary>
    private void DoRead(IAsyncResult ar)
    {
        if(client == null)
        {
            return;
        }

        try
        {
            int recieved = client.GetStream().EndRead(ar);

            // Zero bytes means the remote side closed the stream.
            if (recieved < 1)
            {
                // if no bytes were read from server.
                _requestClose = true;
                return;
            }

            readBuffer.Seek(0, SeekOrigin.End); // move to end of stream
            readBuffer.Write(tempBuffer, 0, recieved);

            var r = new BinaryReader(readBuffer);
            // Parsing starts again at the first unconsumed byte; earlier frames were already cut
            // off into the previous tail.
            readBuffer.Position = 0;

            // Example: a header saying 10 arrives with only 6 payload bytes. The loop breaks, the
            // 6 bytes are kept, and lastPacketLength stays 10. The next read appends the rest, and
            // the loop goes on without reading a header.
            while (lastPacketLength > 0 || (readBuffer.Length - readBuffer.Position) >= 4)
            {
                lastPacketLength = lastPacketLength > 0 ? lastPacketLength : Utility.convertEndian(r.ReadInt32());

                // A partial payload stops parsing; lastPacketLength keeps the length so its header
                // isn't read a second time.
                if (lastPacketLength > (readBuffer.Length - readBuffer.Position))
                    break;

                try
                {
                    // A frame that fails to deserialize is logged and skipped. Its bytes are
                    // already consumed, so the stream stays aligned on frame boundaries.
                    var packet = Utility.DeserializePacket(MakeXor(r.ReadBytes(lastPacketLength)));
                    lock (packets)
                    {
                        packets.Add(packet);
                    }
                }
                catch (Exception ex)
                {
                    Utility.LogWarning("Exception - ReadPacket!");
                    Utility.LogException(ex);
                }

                lastPacketLength = -1;
            }

            // Copies only the unread tail into a new stream, whose position ends up at its end,
            // ready for the next append.
            MemoryStream nextBuffer = new MemoryStream();
            nextBuffer.Write(readBuffer.GetBuffer(), (int)readBuffer.Position, (int)(readBuffer.Length - readBuffer.Position));

            readBuffer = nextBuffer;

            client.GetStream().BeginRead(tempBuffer, 0, READ_BUFFER_SIZE, DoRead, null);
        }
        catch (Exception e)
        {
            Utility.LogWarning(e.Message);
        }
    }

    /// <summary>
    /// Runs on the main thread from LateUpdate. PING and SECURE_CONNECTED are handled here and
    /// never dispatched to listeners.
    /// </summary>
    void handlePacket(Packet packet)
    {
        if (packet.type == Packet.Type.PING)
        {
            lastPingAt = Time.time;
            var p = new Packet();
            p.type = Packet.Type.SYNC_PONG;
            var syncPong = new SyncPong();
            Utility.AppendValue(p, syncPong);
            sendPacket(p);
            return;
        }

        if(packet.type == Packet.Type.SECURE_CONNECTED)
        {
            // The key arrives RSA-encrypted and then serves as the AES key for the credentials
            // sent next.
            SessionKey sessionKey = Utility.GetExtensible<SessionKey>(packet);
            _sessionKey = RSACryptoHelper.Decrypt(sessionKey.key);
            SendPacketsWaitingSessionKey();
            return;
        }

        // Only the CREATE_LOGIN_RES check sits inside the TimeStampChecking condition;
        // QUERY_PLAYER_RES timestamps are saved either way.
        if(GameManager.Get().TimeStampChecking)
        if(packet.type == Packet.Type.CREATE_LOGIN_RES)
            SaveServerTime(packet.timeStamp);
        if(packet.type == Packet.Type.QUERY_PLAYER_RES)
            SaveServerTime(packet.timeStamp);

        // Every other packet reaches listeners as SOCKET_GOT_PACKET, with the packet in args[0].
        var e = new GameEvent(GameEventType.SOCKET_GOT_PACKET);
        e.args[0] = packet;
        dispatchEvent(e);
    }

    /// <summary>
    /// Sends the request the login scene chose, once the session key exists. User IDs and passwords
    /// are AES-encrypted with that key before they leave the client.
    /// </summary>
    private void SendPacketsWaitingSessionKey()
    {
        Utility.Log("Start Sending CREATE_LOGIN_REQ");

        string id = null;
        string pw = null;

        if (Scene_Login.Get().funcType == Scene_Login.FuncType.SignUp)
        {
            id = Utility.AESEncryptWithServer(Scene_Login.Get().idToZHSignUp, _sessionKey);
            pw = Utility.AESEncryptWithServer(Scene_Login.Get().pwdToZHSignUp, _sessionKey);

            var createAccount = new CreateAccount();
            createAccount.email = string.Empty;
            createAccount.name = string.Empty;
            createAccount.userID = id;
            createAccount.password = pw;
            createAccount.deviceID = AndroidManager.GenerateDeviceUniqueIdentifier(false);
            createAccount.lang = (int)GlobalManager.Get().language;
            createAccount.clientVersion = Utility.GetVersionInt(CurrentBundleVersion.version);
            ClientManager.SendPacket(Packet.Type.CREATE_SIGNUP_REQ, createAccount);
        }
        else if(Scene_Login.Get().funcType == Scene_Login.FuncType.Guest_SignUp)
        {
            pw = Utility.AESEncryptWithServer(Scene_Login.Get().pwd, _sessionKey);

            id = Utility.AESEncryptWithServer(Scene_Login.Get().id, _sessionKey);

            var createAccount = new CreateAccount();
            createAccount.email = Scene_Login.Get().email;
            createAccount.name = Scene_Login.Get().Name;
            createAccount.userID = id;
            createAccount.password = pw;
            createAccount.deviceID = AndroidManager.GenerateDeviceUniqueIdentifier(false);
            createAccount.lang = (int)GlobalManager.Get().language;
            createAccount.clientVersion = Utility.GetVersionInt(CurrentBundleVersion.version);
            createAccount.accountType = GameManager.Get().accountType;
            ClientManager.SendPacket(Packet.Type.CREATE_SIGNUP_REQ, createAccount);
        }
        else if (Scene_Login.Get().funcType == Scene_Login.FuncType.SNS_SignUp)
        {
            // SNS sign-up sends empty ID and password and relies on email, name and account type.
            var createAccount = new CreateAccount();
            createAccount.email = Scene_Login.Get().emailToSNSSignUp;
            createAccount.name = Scene_Login.Get().nicknameToSNSSignUp;
            createAccount.userID = string.Empty;
            createAccount.password = string.Empty;
            createAccount.deviceID = AndroidManager.GenerateDeviceUniqueIdentifier(false);
            createAccount.accountType = GameManager.Get().accountType;
            createAccount.lang = (int)GlobalManager.Get().language;
            createAccount.clientVersion = Utility.GetVersionInt(CurrentBundleVersion.version);
            ClientManager.SendPacket(Packet.Type.CREATE_SIGNUP_REQ, createAccount);
        }
        else if (Scene_Login.Get().funcType == Scene_Login.FuncType.QueryPlayer)
        {
            id = Utility.AESEncryptWithServer(Scene_Login.Get().id, _sessionKey);

            var p = new Packet();
            p.type = Packet.Type.QUERY_PLAYER_REQ;
            QueryPlayer queryPlayer = new QueryPlayer();
            queryPlayer.type = (int)QueryPlayer.Type.ACCOUNT;
            queryPlayer.value = id;
            queryPlayer.accountType = GameManager.Get().accountType;
            queryPlayer.lang = (int)GlobalManager.Get().language;
            queryPlayer.clientVersion = Utility.GetVersionInt(CurrentBundleVersion.version);
            Utility.AppendValue(p, queryPlayer);
            ClientManager.SendPacket(p, true);
        }
        else
        {
            id = Utility.AESEncryptWithServer(Scene_Login.Get().id, _sessionKey);
            pw = Utility.AESEncryptWithServer(Scene_Login.Get().pwd, _sessionKey);

            // The plain login path depends on the scene: a lobby re-login, or from the login scene
            // either a direct login or a game-server login.
            if (GameManager.Get().currentScene is Scene_Lobby)
            {
                LoginManager.Get().SendLoginRequest(id, pw, false, true);
            }
            else if (GameManager.Get().currentScene is Scene_Login)
            {
                if (!GameManager.Get().useGameServer)
                {
                    LoginManager.Get().SendLoginRequest(id, pw, Scene_Login.Get().registerLadderID, false);
                    // The ladder flag is used once and then cleared.
                    Scene_Login.Get().registerLadderID = false;
                }
                else
                {
                    LoginManager.Get().SendLoginGameRequest();
                }
            }
        }
    }

    /// <summary>
    /// Decrypts an RSA-encrypted decimal count of seconds and sets the clock to it in milliseconds;
    /// for example, "1700" gives 1,700,000. Null stamps are ignored. If parsing fails, serverTime
    /// is 0 and the clock is set to zero.
    /// </summary>
    private void SaveServerTime(byte[] timeStamp)
    {
        if (timeStamp == null)
            return;

        if (_lastServerTimeEncrypted != null && _lastServerTimeEncrypted.Equals(timeStamp))
            return;

        _lastServerTimeEncrypted = timeStamp;
        long serverTime;
        long.TryParse(Encoding.Default.GetString(RSACryptoHelper.Decrypt(timeStamp)), out serverTime);
        _serverSyncTime = serverTime * 1000;
    }

    /// <summary>
    /// Turning the mode on stores the bounds and draws the first delay. Turning it off zeroes them,
    /// and only when the mode goes from on to off does it flush the queue through sendPacket, which
    /// then re-stamps and writes each packet at once.
    /// </summary>
    public void SetNetworkDelay(bool set, float min = 0.0f, float max = 0.0f)
    {
        var prevMode = _delayMode;
        _delayMode = set;

        if (_delayMode)
        {
            _minDelayTime = min;
            _maxDelayTime = max;
            SetNextDelay();
        }
        else
        {
            _minDelayTime = 0.0f;
            _maxDelayTime = 0.0f;
        }

        if (prevMode == false || _delayMode)
            return;

        while (_delayedPackets.Count != 0)
        {
            sendPacket(_delayedPackets.Dequeue());
        }
    }

    /// <summary>
    /// Each send resets the timer through SetNextDelay, so the loop releases at most one packet per
    /// frame unless the drawn delay is negative.
    /// </summary>
    private void HandleDelayedPackets(float deltaTime)
    {
        _delayTimer += deltaTime;

        while (_delayedPackets.Count != 0 && _delayTimer > _nextDelay)
        {
            Packet p = _delayedPackets.Dequeue();
            // A null entry is dropped without resetting the timer, so the next packet can go out
            // in the same frame.
            if (p == null)
                continue;

            Utility.Log("DequeDelayedPacket : " + p.type.ToString() + " timer : " + _delayTimer);
            sendPacket(p, true, true);
            SetNextDelay();
        }
    }

    /// <summary>
    /// Draws the wait before the next release from [min, max], using Unity's float Range, which
    /// includes both ends.
    /// </summary>
    private void SetNextDelay()
    {
        _delayTimer = 0f;
        _nextDelay = UnityEngine.Random.Range(_minDelayTime, _maxDelayTime);
    }

}
