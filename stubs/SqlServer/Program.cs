// Stand-in SQL Server: the console program. Usage: SqlServerStandIn <port> [data-file]
using System;
using System.Threading;

namespace StandIn.SqlServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: SqlServerStandIn <port> [data-file]");
                return 2;
            }
            Server server = new Server();
            if (args.Length > 1) server.LoadData(args[1]);
            server.Start(int.Parse(args[0]));
            Console.WriteLine("Stand-in SQL Server " + server.ServerName + " listening on 127.0.0.1," + server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
