// Stand-in SQL Server: alert notifications of operators (msdb's sysnotifications), and the plain
// lists that several dialogs read.
using System;
using System.Data;
using System.Linq;

namespace StandIn.SqlServer
{
    class Notifications : Module
    {
        public override void Register(Server server)
        {
            server.Procedure("sp_add_notification", Add);
            server.Procedure("sp_update_notification", Update);
            server.Procedure("sp_delete_notification", Delete);
            server.Procedure("sp_help_notification", Help);
            server.Statement("SELECT name FROM master.dbo.sysdatabases ORDER BY name",
                c => c.Select(c.Catalog.Tables["sysdatabases"], c.Catalog.Tables["sysdatabases"].Select("", "name"), "name"));
            server.Statement("SELECT name FROM msdb.dbo.sysjobs ORDER BY name",
                c => c.Select(c.Catalog.Tables["sysjobs"], c.Catalog.Tables["sysjobs"].Select("", "name"), "name"));
        }

        static DataRow Alert(Call c)
        {
            DataRow a = JobCore.ByName(c.Catalog, "sysalerts", c.Str("alert_name"));
            if (a == null) throw JobCore.NotFound("@alert_name", c.Str("alert_name"));
            return a;
        }

        static DataRow Operator(Call c)
        {
            DataRow o = JobCore.ByName(c.Catalog, "sysoperators", c.Str("operator_name"));
            if (o == null) throw JobCore.NotFound("@operator_name", c.Str("operator_name"));
            return o;
        }

        static DataRow Find(Call c, DataRow alert, DataRow op)
        {
            return c.Catalog.Tables["sysnotifications"].Rows.Cast<DataRow>()
                .FirstOrDefault(r => r["alert_id"].Equals(alert["id"]) && r["operator_id"].Equals(op["id"]));
        }

        static int Method(Call c)
        {
            int m = c.Int("notification_method") ?? 0;
            if (m < 1 || m > 7)
                throw Call.Error(14266, "The specified '@notification_method' is invalid (valid values are: 1, 2, 4, 7).");
            return m;
        }

        static void Count(Call c, DataRow alert)
        {
            alert["has_notification"] = c.Catalog.Tables["sysnotifications"].Rows.Cast<DataRow>().Count(r => r["alert_id"].Equals(alert["id"]));
        }

        static void Add(Call c)
        {
            DataRow alert = Alert(c), op = Operator(c);
            int method = Method(c);
            if (Find(c, alert, op) != null)
                throw Call.Error(14264, "Notification of operator '" + op["name"] + "' by alert '" + alert["name"] + "' already exists.");
            c.Catalog.Tables["sysnotifications"].Rows.Add(alert["id"], op["id"], method);
            Count(c, alert);
        }

        static void Update(Call c)
        {
            DataRow alert = Alert(c), op = Operator(c), n = Find(c, alert, op);
            int method = Method(c);
            if (n == null) throw JobCore.NotFound("notification", op["name"] + "/" + alert["name"]);
            n["notification_method"] = method;
        }

        static void Delete(Call c)
        {
            DataRow alert = Alert(c), op = Operator(c), n = Find(c, alert, op);
            if (n == null) throw JobCore.NotFound("notification", op["name"] + "/" + alert["name"]);
            c.Catalog.Tables["sysnotifications"].Rows.Remove(n);
            Count(c, alert);
        }

        /// <summary>
        /// With @object_type OPERATORS, the operators of alert @name; with ALERTS, the alerts of
        /// operator @name. @enum_type ACTUAL lists notified ones only (by @notification_method),
        /// ALL lists every one.
        /// </summary>
        static void Help(Call c)
        {
            bool operators = string.Equals(c.Str("object_type"), "OPERATORS", StringComparison.OrdinalIgnoreCase);
            string table = operators ? "sysalerts" : "sysoperators";
            DataRow obj = JobCore.ByName(c.Catalog, table, c.Str("name"));
            if (obj == null) throw JobCore.NotFound("@name", c.Str("name"));
            // Any @enum_type other than ALL, TARGET included, is handled as ACTUAL, and
            // @target_name is never read, whereas SQL Server gives TARGET its own meaning.
            bool all = string.Equals(c.Str("enum_type") ?? "ACTUAL", "ALL", StringComparison.OrdinalIgnoreCase);
            int method = c.Int("notification_method") ?? 7;
            string prefix = operators ? "operator" : "alert";
            ResultSet rs = new ResultSet().Column(prefix + "_id", typeof(int)).Column(prefix + "_name", typeof(string))
                .Column("use_email", typeof(int)).Column("use_pager", typeof(int)).Column("use_netsend", typeof(int))
                .Column("has_email", typeof(int)).Column("has_pager", typeof(int)).Column("has_netsend", typeof(int));
            foreach (DataRow other in c.Catalog.Tables[operators ? "sysoperators" : "sysalerts"].Select("", "name"))
            {
                DataRow op = operators ? other : obj, alert = operators ? obj : other;
                DataRow n = c.Catalog.Tables["sysnotifications"].Rows.Cast<DataRow>()
                    .FirstOrDefault(r => r["alert_id"].Equals(alert["id"]) && r["operator_id"].Equals(op["id"]));
                int used = n == null ? 0 : (int)n["notification_method"];
                if (!all && (used & method) == 0) continue;
                rs.Row(other["id"], other["name"], used & 1, (used & 2) >> 1, (used & 4) >> 2,
                    Has(op, "email_address"), Has(op, "pager_address"), Has(op, "netsend_address"));
            }
            c.Select(rs);
        }

        static int Has(DataRow op, string column)
        {
            return string.IsNullOrEmpty(op[column] as string) ? 0 : 1;
        }
    }
}
