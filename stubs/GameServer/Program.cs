// Stand-in for the game server: listens on 127.0.0.1 (port from the command line, 8283 by default), one thread per client,
// and serves its web pages on the next argument's port (the port after it by default);
// the console takes the operator's lines (README).
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class Program
{
    public static Handlers handlers;

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8283;
        int webPort = args.Length > 1 ? int.Parse(args[1]) : port + 1;
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("GameServer on 127.0.0.1:" + port);
        handlers = new Handlers(new State());
        new Thread(ReadConsole) { IsBackground = true }.Start();
        new Thread(() => handlers.ServeWeb(webPort)) { IsBackground = true }.Start();
        while (true)
        {
            var connection = new Connection(listener.AcceptTcpClient(), handlers);
            new Thread(connection.Run) { IsBackground = true }.Start();
        }
    }

    private static void ReadConsole()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
            handlers.Command(line.Trim());
    }
}
