// Stand-in SQL Server: the server and session properties a connection's property sheet reads
// (SERVERPROPERTY, @@ variables, sys.dm_exec_connections) and xp_msver, with the host facts of
// this machine.
using System;
using System.IO;
using System.Linq;

namespace StandIn.SqlServer
{
    /// <summary>
    /// Registers one canned answer to the connection-properties query and the xp_msver procedure.
    /// Product level, edition, collation and code page are fixed values here, where SQL Server
    /// reports its own. xp_msver gives only seven rows, skipping the indexes between them, and
    /// takes PhysicalMemory from /proc/meminfo, giving 0 where that file is missing.
    /// </summary>
    class ServerProperties : Module
    {
        public const string Collation = "SQL_Latin1_General_CP1_CI_AS";

        public override void Register(Server server)
        {
            server.Statement(
                "SELECT SUSER_SNAME(), DB_NAME(), @@SPID, @@SERVERNAME, @@LANGUAGE, " +
                "CONVERT(nvarchar(128), SERVERPROPERTY('ProductVersion')), CONVERT(nvarchar(128), SERVERPROPERTY('ProductLevel')), " +
                "CONVERT(nvarchar(128), SERVERPROPERTY('Edition')), CONVERT(nvarchar(128), SERVERPROPERTY('InstanceName')), " +
                "CONVERT(nvarchar(128), SERVERPROPERTY('Collation')), " +
                "CONVERT(int, COLLATIONPROPERTY(CONVERT(nvarchar(128), SERVERPROPERTY('Collation')), 'CodePage')), " +
                "CONVERT(nvarchar(128), SERVERPROPERTY('MachineName')), " +
                "(SELECT net_transport FROM sys.dm_exec_connections WHERE session_id = @@SPID)",
                c =>
                {
                    ResultSet rs = new ResultSet();
                    foreach (Type t in new[] { typeof(string), typeof(string), typeof(short), typeof(string), typeof(string), typeof(string),
                        typeof(string), typeof(string), typeof(string), typeof(string), typeof(int), typeof(string), typeof(string) })
                        rs.Column("", t);
                    // A default instance has no instance name.
                    rs.Row(c.Login, c.Database, (short)c.Spid, c.Server.ServerName, c.Language, Server.ProductVersion, "SP4",
                        "Developer Edition", null, Collation, 1252, Environment.MachineName, "TCP");
                    c.Select(rs);
                });
            server.Procedure("xp_msver", MsVer);
        }

        /// <summary>xp_msver: one row per attribute of the server and its host.</summary>
        static void MsVer(Call c)
        {
            Version os = Environment.OSVersion.Version;
            int memory = PhysicalMemoryMB();
            object[][] rows =
            {
                new object[] { 1, "ProductName", null, "Microsoft SQL Server" },
                new object[] { 2, "ProductVersion", 9 << 16, Server.ProductVersion },
                new object[] { 3, "Language", 1033, "English (United States)" },
                new object[] { 4, "Platform", null, Environment.OSVersion.Platform + (Environment.Is64BitOperatingSystem ? " x64" : " x86") },
                new object[] { 15, "WindowsVersion", (Math.Max(os.Build, 0) << 16) | (os.Minor << 8) | os.Major, Environment.OSVersion.VersionString },
                new object[] { 16, "ProcessorCount", Environment.ProcessorCount, Environment.ProcessorCount.ToString() },
                new object[] { 19, "PhysicalMemory", memory, memory + " (" + (long)memory * 1048576 + ")" },
            };
            ResultSet rs = new ResultSet().Column("Index", typeof(short)).Column("Name", typeof(string))
                .Column("Internal_Value", typeof(int)).Column("Character_Value", typeof(string));
            foreach (object[] r in rows) rs.Row((short)(int)r[0], r[1], r[2], r[3]);
            c.Select(rs);
        }

        /// <summary>MemTotal of /proc/meminfo in MB; 0 where the file does not exist.</summary>
        static int PhysicalMemoryMB()
        {
            if (!File.Exists("/proc/meminfo")) return 0;
            string line = File.ReadLines("/proc/meminfo").FirstOrDefault(l => l.StartsWith("MemTotal:"));
            return line == null ? 0 : (int)(long.Parse(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]) / 1024);
        }
    }
}
