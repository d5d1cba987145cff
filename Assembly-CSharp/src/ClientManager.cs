/*
 * Keeps three network connections (lobby, game and chat) behind one static instance and routes
 * outgoing packets to one of them. Listeners and LateUpdate calls are passed on to all three
 * clients. SendPacket builds a packet from a type and a protobuf payload, then chooses a
 * connection. When the game server is in use, GetClient picks it from a fixed table keyed by the
 * packet type's number; otherwise the lobby connection is used. DisconnectInClient sets a flag,
 * calls GameManager's clear and closes every connection.
 */
using UnityEngine;
using ProtoBuf;
using System;
using lesiam;

public class ClientManager  {

    public enum ClientType
    {
        LOBBY,
        GAME,
        CHAT,
    }

    /// <summary>
    /// Set to true only by DisconnectInClient; nothing here resets it.
    /// </summary>
    public bool disconnectInClient = false;
    GameClient lobbyClient = new GameClient(ClientType.LOBBY);
    GameClient gameClient = new GameClient(ClientType.GAME);
    GameClient chatClient = new GameClient(ClientType.CHAT);

    private ClientManager() {  }

    /// <summary>
    /// Created when the class is initialised, so Get never returns null.
    /// </summary>
    private static ClientManager _singleton = new ClientManager();
    public static ClientManager Get()
    {
        return _singleton;   
    }

    /// <summary>
    /// Returns null only for a value that is not one of the three enum members, such as an
    /// out-of-range integer cast.
    /// </summary>
    private GameClient GetGameClient(ClientType type)
    {
        if(type == ClientType.GAME )
            return gameClient;
        else if (type == ClientType.CHAT )
            return chatClient;
        else if( type == ClientType.LOBBY)
            return lobbyClient;
        return null;
    }

    /// <summary>
    /// The same listener is registered on all three connections, so it receives events from each of
    /// them.
    /// </summary>
    public void AddListener(EventListener listener)
    {
        gameClient.addListener(listener);
        lobbyClient.addListener(listener);
        chatClient.addListener(listener);
    }

    public void RemoveListener(EventListener listener)
    {
        gameClient.removeListener(listener);
        lobbyClient.removeListener(listener);
        chatClient.removeListener(listener);
    }
    
    /// <summary>
    /// ClientManager is not a MonoBehaviour, so Unity does not call this; some owner must call it
    /// every frame.
    /// </summary>
    public void LateUpdate()
    {
        gameClient.LateUpdate();
        lobbyClient.LateUpdate();
        chatClient.LateUpdate();
    }

    public static void ConnectLobby( string address , int port )
    {
        // Closing first means a second call drops the current lobby connection before the new one
        // opens.
        ClientManager.Get().lobbyClient.close();
        ClientManager.Get().lobbyClient.connect( address , port );
    }

    public static void ConnectGame( string address , int port )
    {
        ClientManager.Get().gameClient.close();
        ClientManager.Get().gameClient.connect(address, port);
    }


    public static void DisconnectGame()
    {
        ClientManager.Get().gameClient.close();
    }

    /// <summary>
    /// The packet is sent with the default withTime value of true.
    /// </summary>
    public static void SendPacket(Packet.Type packetType, IExtensible ext) {
        Packet packet = new Packet();
        packet.type = packetType;
        Utility.AppendValue(packet, ext);
        SendPacket(packet);
    }

    public static void SendPacket(Packet p, bool withTime = true)
    {
        GameClient c;
        // If the game server is not in use, every packet goes to the lobby connection whatever its
        // type.
        if (GameManager.Get().useGameServer)
        {
            c = GetClient(p.type);
            // A type with no entry in GetClient's table is dropped without an error.
            if (c == null)
                return;
        }
        else
        {
            c = ClientManager.Get().lobbyClient;
        }
        
        c.sendPacket(p, withTime);
    }

    public static void Close()
    {
        ClientManager.Get().gameClient.close(); 
        ClientManager.Get().lobbyClient.close();
        ClientManager.Get().chatClient.close();
    }

    /// <summary>
    /// Sets the flag first, then clears GameManager, then closes all three connections.
    /// </summary>
    public static void DisconnectInClient()
    {
        ClientManager.Get().disconnectInClient = true;
        GameManager.Get().clear();
        ClientManager.Close();
    }

    private static GameClient GetClient(Packet.Type type)
    {
        // Routes by number, for example 120 goes to the game connection, 121 to the lobby, and 106
        // depends on the scene. This method never returns the chat connection.
        switch ((int)type)
        {
            case 102: case 103: case 104: case 105:
            case 107: case 108: case 109: case 110:
            case 112: case 113: case 114:
            case 120:
            case 131:
            case 134: case 135:
            case 139: case 140: case 141: case 142:
            case 147: case 148:
            case 151:
            case 156: case 157:
            case 174:
            case 179:
            case 187:
            case 198: case 199:
            case 206: case 207: case 208: case 209: case 210:
            case 219: case 220: case 221: case 222: case 223: case 224:
            case 225: case 226: case 227: case 228: case 229: case 230:
            case 231: case 232: case 233: case 234: case 235: case 236:
            case 240: case 241:
            case 248: case 249: case 250: case 251: case 252:
            case 266: case 267: case 268: case 269:
            case 272: case 273: case 274:
            case 279: case 280: case 281:
            case 284:
            case 288:
            case 291: case 292: case 293:
            case 296: case 297:
                return ClientManager.Get().gameClient;

            case 100: case 101:
            case 121: case 122: case 123: case 124: case 125: case 126: case 127: case 128:
            case 136: case 137: case 138:
            case 143: case 144: case 145: case 146:
            case 149: case 150:
            case 152: case 153: case 154: case 155:
            case 158: case 159:
            case 161: case 162: case 163: case 164: case 165: case 166: case 167:
            case 168: case 169: case 170: case 171: case 172: case 173:
            case 175: case 176:
            case 180: case 181: case 182: case 183:
            case 185: case 186:
            case 188: case 189: case 190: case 191: case 192:
            case 193: case 194: case 195: case 196: case 197:
            case 200: case 201: case 202: case 203:
            case 211: case 212: case 213: case 214: case 215: case 216: case 217: case 218:
            case 237: case 238: case 239:
            case 242: case 243: case 244: case 245: case 246: case 247:
            case 253: case 254: case 255: case 256: case 257: case 258: case 259:
            case 260: case 261: case 262: case 263: case 264: case 265:
            case 270: case 271:
            case 275: case 276: case 277: case 278:
            case 282: case 283:
            case 286: case 287:
            case 294: case 295:
                return ClientManager.Get().lobbyClient;

            case 106:
            case 111:
            case 160:
            case 177: case 178:
            case 184:
            case 204: case 205:
            case 285:
            case 289: case 290:
                // These shared types use the game connection only while the current scene is
                // Scene_Game.
                if (GameManager.Get().currentScene is Scene_Game)
                    return ClientManager.Get().gameClient;
                return ClientManager.Get().lobbyClient;

            default: break;

        }   
        
        // Reached for any number not listed, such as 99 or 298, which makes SendPacket skip the
        // send.
        return null;
    }
}
