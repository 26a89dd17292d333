// Stand-in for the game's servers: one loopback HTTP process.
//   Server [--port N] [--build DIR] [--state FILE] [--pkgver V] [--resver V] [--maintenance]
// It prints "listening on 127.0.0.1:PORT" once it is ready, and serves until standard input closes.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        var settings = new Settings();
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--port": settings.Port = int.Parse(args[++i]); break;
                case "--build": settings.BuildDir = args[++i]; break;
                case "--state": settings.StateFile = args[++i]; break;
                case "--pkgver": settings.PkgVer = args[++i]; break;
                case "--resver": settings.ResVer = args[++i]; break;
                case "--maintenance": settings.Maintenance = 1; break;
            }
        }
        using (var server = new GameServer(settings))
        {
            server.Start();
            Console.WriteLine("listening on 127.0.0.1:" + server.Port);
            Console.Out.Flush();
            while (Console.In.ReadLine() != null) { }
        }
        return 0;
    }
}
