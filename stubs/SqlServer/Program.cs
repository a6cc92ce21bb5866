// Stand-in SQL Server: the console program. Usage: SqlServerStandIn <port> [data-file] [--files <dir>]
// --files names the folder of this machine whose one-letter sub-folders are the server's drives.
using System;
using System.Collections.Generic;
using System.Threading;

namespace StandIn.SqlServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            List<string> rest = new List<string>(args);
            int files = rest.IndexOf("--files");
            if (rest.Count < 1 || files == 0 || files == rest.Count - 1)
            {
                Console.Error.WriteLine("usage: SqlServerStandIn <port> [data-file] [--files <dir>]");
                return 2;
            }
            Server server = new Server();
            if (files > 0)
            {
                server.FilesRoot = rest[files + 1];
                rest.RemoveRange(files, 2);
            }
            if (rest.Count > 1) server.LoadData(rest[1]);
            server.Start(int.Parse(rest[0]));
            Console.WriteLine("Stand-in SQL Server " + server.ServerName + " listening on 127.0.0.1," + server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
