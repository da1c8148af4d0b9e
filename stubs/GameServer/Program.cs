// Stand-in for the game server (the server is not rebuilt): the command line around GameServer.Server.
//
//   dotnet run --project stubs/GameServer -- [--port N | N] [--gash N] [--pictures N] [script-file]
//
// --gash N also starts the GASH payment stand-in (GashServer) on 127.0.0.1:N; --pictures N the picture
// stand-in (PictureServer).
// Port: the argument, else the environment variable GAMES_SERVER_PORT, else 9580. It listens on 127.0.0.1.
// Script: the file named, else standard input; one command a line, run in order; "#" starts a comment:
//   5000 00 01 02 ...        send a body on service 5000 as a 30 frame with the service's next seq number
//                            (waits until the client has joined the service); words are hex bytes
//                            ("00", "0a0b"), or "quoted text" for its UTF-16LE bytes
//   bcast 5001 07 ...        the same with seq 0 (broadcast)
//   raw 08 cb 00 71 01 25 80 one frame with this payload as it is (e.g. 35, 8, 202, 203)
//   kick 5001                [33][svc]: the client destroys that service
//   wait 500                 sleep 500 ms
//   join 5001                wait until the client joins service 5001
//   expect 5000 00 f9        wait until the client sends a body on 5000 that starts with 00 f9
//   quit                     stop the server
// After the script ends the server keeps serving until "quit" or Ctrl-C. Every frame is logged as hex.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = Server.DefaultPort;
            string env = Environment.GetEnvironmentVariable("GAMES_SERVER_PORT");
            if (!string.IsNullOrEmpty(env))
            {
                port = int.Parse(env);
            }
            string script = null;
            GashServer gash = null;
            for (int i = 0; i < args.Length; i++)
            {
                int n;
                if (args[i] == "--port" && i + 1 < args.Length)
                {
                    port = int.Parse(args[++i]);
                }
                else if (args[i] == "--gash" && i + 1 < args.Length)
                {
                    gash = new GashServer();
                    gash.Start(int.Parse(args[++i]));
                }
                else if (args[i] == "--pictures" && i + 1 < args.Length)
                {
                    new PictureServer().Start(int.Parse(args[++i]));
                }
                else if (int.TryParse(args[i], out n))
                {
                    port = n;
                }
                else
                {
                    script = args[i];
                }
            }

            Server server = new Server();
            server.Start(port);
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
            {
                e.Cancel = true;
                stop.Set();
            };

            bool goOn;
            if (script != null)
            {
                using (StreamReader reader = new StreamReader(script))
                {
                    goOn = server.RunScript(reader);
                }
            }
            else
            {
                goOn = server.RunScript(Console.In);
            }
            if (goOn)
            {
                stop.WaitOne();
            }
            server.Stop();
            if (gash != null)
            {
                gash.Stop();
            }
            return 0;
        }
    }
}
