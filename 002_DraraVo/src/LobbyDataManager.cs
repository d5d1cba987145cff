using System.Collections.Generic;

public class LobbyDataManager
{
    public class Data
    {
        public float option1;
    }

    private static LobbyDataManager _singleton = new LobbyDataManager();

    public readonly List<Data> data = new List<Data>();

    public static LobbyDataManager getInstance()
    {
        return _singleton;
    }
}
