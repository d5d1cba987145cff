// Stand-in for the game server: listens on 127.0.0.1, channel N of the server list on the port PORT + N - 1 (PORT from the command
// line, 8283 by default; CHANNELS after it, 2 by default), one thread per client, and serves its web pages on the port after the
// channels' (PORT + CHANNELS, the server list's webPort); the console takes the operator's lines (README).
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
        int channels = args.Length > 1 ? int.Parse(args[1]) : 2;
        var listeners = new TcpListener[channels];
        for (int i = 0; i < channels; i++)
        {
            listeners[i] = new TcpListener(IPAddress.Loopback, port + i);
            listeners[i].Start();
            Console.WriteLine("GameServer channel " + (i + 1) + " on 127.0.0.1:" + (port + i));
        }
        handlers = new Handlers(new State());
        new Thread(ReadConsole) { IsBackground = true }.Start();
        new Thread(() => handlers.ServeWeb(port + channels)) { IsBackground = true }.Start();
        for (int i = 1; i < channels; i++)
        {
            int channel = i + 1;
            new Thread(() => Accept(listeners[channel - 1], channel)) { IsBackground = true }.Start();
        }
        Accept(listeners[0], 1);
    }

    private static void Accept(TcpListener listener, int channel)
    {
        while (true)
        {
            var connection = new Connection(listener.AcceptTcpClient(), handlers) { channel = channel };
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
