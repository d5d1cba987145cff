/*
 * Carries the settings for following a room: server, room ID, mode, secret flags, follow kind and
 * channel type, all set once by the constructor.
 */
using UnityEngine;

public class FollowRoom {
    public FollowRoomType followRoomType;
    public int type;
    public long roomID;
    public int mode;
    public int serverID = -1;
    public bool ignoreScret;
    public bool hasSecret;

    /// <summary>
    /// The channelType argument is stored in the type field.
    /// </summary>
    public FollowRoom(int serverID, long roomID, int mode, bool ignoreScret, bool hasSecret = false, FollowRoomType followRoomType = FollowRoomType.ID, int channelType = 0) {
        this.serverID = serverID;
        this.roomID = roomID;
        this.mode = mode;
        this.ignoreScret = ignoreScret;
        this.hasSecret = hasSecret;
        this.followRoomType = followRoomType;
        this.type = channelType;
    }
}
