// The server stand-in's console entry: `GameServer [port]` serves /vs/<cmd>.php on 127.0.0.1 until
// the process is stopped.
using System;
using System.IO;
using System.Threading;

public static class Program
{
    public static int Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        using GameServer server = new GameServer(Path.Combine(AppContext.BaseDirectory, "data.json"));
        server.Start(port);
        Console.WriteLine("game server stand-in on http://127.0.0.1:" + port + "/vs/");
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
