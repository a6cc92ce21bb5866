// Stand-in SQL Server: the server's identity and the current session, as the business layer reads them.
namespace StandIn.SqlServer
{
    class ServerInfo : Module
    {
        public override void Register(Server server)
        {
            server.Statement("SELECT @@SERVERNAME, CONVERT(nvarchar(128), SERVERPROPERTY('ProductVersion'))",
                c => c.SelectValues(c.Server.ServerName, Server.ProductVersion));
            server.Statement("SELECT SUSER_SNAME()", c => c.SelectValues(c.Login));
        }
    }
}
