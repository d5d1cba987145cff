/*
 * Parses the server list XML from Resources once, when the static singleton is created, into a map
 * of servers keyed by id and an optional login server. An integer in the GAME_SERVER_PORT
 * environment variable moves every positive port and web port by one offset, so that the first
 * listed server lands on that port. Callers then read servers from ServerMap, GetLoginServer or
 * webRoot.
 */
using System;
using System.Xml;
using System.Collections.Generic;

public class ServerManager
{
    public struct Server
    {
        public int id;
        public int type;
        public string name;
        public string address;
        public string domain;
        public int port;
        public int webPort;
        public bool useLoginServer;
        public int userCount;
        public int maxUserCount;
        public int minLevel;
        public int maxLevel;
        public string inspection;

        // A server under inspection carries the key of the message to show.
        public bool DuringInspection()
        {
            return !string.IsNullOrEmpty(inspection);
        }
    }

    // The server list is a setting in Resources; the variable moves every port by the same amount.
    private const string SERVER_LIST_FILE = "ServerList";
    private const string PORT_VARIABLE = "GAME_SERVER_PORT";

    /// <summary>
    /// Created when the type is initialised, so the XML is parsed on first access, and Get never
    /// reads it again.
    /// </summary>
    private static ServerManager _singleton = new ServerManager();

    public readonly Dictionary<int, Server> ServerMap = new Dictionary<int, Server>();
    public readonly List<string> failedServerList = new List<string>();
    /// <summary>
    /// Stays a default Server (ports 0, strings null, useLoginServer false) when the XML has no
    /// LoginServer node.
    /// </summary>
    private Server _loginServer;

    public static ServerManager Get()
    {
        return _singleton;
    }

    private ServerManager()
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(Utility.LoadResource(SERVER_LIST_FILE, typeof(string)) as string);

        // The variable is the first server's port; the others keep their distance from it.
        XmlNodeList nodes = doc.SelectNodes("/ServerList/Server");
        int port, shift = 0;
        // Example: the first server's port is 9000 and the variable is 9100, so shift is 100 and a
        // server at 9010 becomes 9110. With no Server nodes, or a variable that is missing or not
        // an integer, shift stays 0.
        if (nodes.Count > 0 && int.TryParse(Environment.GetEnvironmentVariable(PORT_VARIABLE), out port))
            shift = port - Utility.GetAttributeInt(nodes[0], "port", port);

        for (int i = 0; i < nodes.Count; i++)
        {
            Server server = Read(nodes[i], shift);
            // Nodes are keyed by their id attribute, so a later node with the same id overwrites
            // the earlier one.
            ServerMap[server.id] = server;
        }

        // The login server takes the same shift as the game servers.
        XmlNode login = doc.SelectSingleNode("/ServerList/LoginServer");
        if (login != null)
            _loginServer = Read(login, shift);
    }

    private static Server Read(XmlNode n, int shift)
    {
        Server server = new Server();
        server.id = Utility.GetAttributeInt(n, "id", 0);
        server.type = Utility.GetAttributeInt(n, "type", 0);
        server.name = Utility.GetAttributeText(n, "name");
        server.address = Utility.GetAttributeText(n, "address");
        server.domain = Utility.GetAttributeText(n, "domain");
        server.port = Utility.GetAttributeInt(n, "port", -1);
        // Ports that are not positive, such as the -1 default, are not shifted.
        if (server.port > 0)
            server.port += shift;
        server.webPort = Utility.GetAttributeInt(n, "webPort", -1);
        if (server.webPort > 0)
            server.webPort += shift;
        server.useLoginServer = Utility.GetAttributeBool(n, "useLoginServer", false);
        server.userCount = Utility.GetAttributeInt(n, "userCount", 0);
        server.maxUserCount = Utility.GetAttributeInt(n, "maxUserCount", 1000);
        server.minLevel = Utility.GetAttributeInt(n, "minLevel", 0);
        server.maxLevel = Utility.GetAttributeInt(n, "maxLevel", 0);
        server.inspection = Utility.GetAttributeText(n, "inspection");
        return server;
    }

    public Server GetLoginServer()
    {
        return _loginServer;
    }

    // Web pages (rankings) are asked of the first server's host, on its web port.
    public string webRoot
    {
        get
        {
            // The loop returns on its first iteration, so only one server's host is used. Its
            // domain is used in place of its address when set. An empty map gives an empty string.
            foreach (Server server in ServerMap.Values)
                return string.Format("http://{0}:{1}/", string.IsNullOrEmpty(server.domain) ? server.address : server.domain, server.webPort);
            return string.Empty;
        }
    }
}
