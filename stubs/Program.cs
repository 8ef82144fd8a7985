// Starts the stand-in video site (stubs/) on 127.0.0.1 at the port given on the command line.
using System;
using System.Threading;

namespace VideoSiteStub
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (var server = new VideoSiteServer(args.Length > 0 ? int.Parse(args[0]) : 8085))
            {
                Console.WriteLine($"Stand-in video site listening on {server.Address}");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
