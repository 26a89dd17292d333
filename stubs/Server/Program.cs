// Stand-in for the game's servers: one loopback HTTP process.
//   Server [--port N] [--build DIR] [--state FILE] [--pkgver V] [--resver V] [--maintenance]
//          [--takeover SMILEID] [--signup-cancel] [--option bgm=1,se=0,lang=Japanese,name=Jack,tutorial=0]
// The web-view pages have no input, so these say what the player would enter in them:
//   --takeover SMILEID   the take-over page (Login/input) answers that account (default: the newest account)
//   --signup-cancel      the sign-up page (Login/signup_index) answers "cancel"
//   --option ...         the settings page (Option/index) answers these values (and stores them in the account)
// A test in the same process sets WebPages.Next["<page>"] = "key=value&..." for the next opening of a page.
// It may also make the next API call answer with a result code (ApiServer.NextResult), lose its answer (LoseNextAnswer)
// or fail with a 500 error page (FailNextCall).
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
                case "--takeover": WebPages.Defaults["Login/input"] = "smile_id=" + Uri.EscapeDataString(args[++i]); break;
                case "--signup-cancel": WebPages.Defaults["Login/signup_index"] = "cancel=1"; break;
                case "--option": WebPages.Defaults["Option/index"] = args[++i]; break;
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
