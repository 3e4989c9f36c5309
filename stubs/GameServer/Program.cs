// Stand-in for the game's server: runs it on the port from args[0] or PORT (default 5080) until killed.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var s = Server.Start(int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("PORT") ?? "5080"));
            Console.WriteLine(s.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
