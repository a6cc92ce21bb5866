// Stand-in SQL Server: msdb's operators (sysoperators), the jobs that notify one, the state of the
// SQL Server Agent service, and mail to an operator, which is recorded in sysmail_mailitems instead
// of being sent. A fresh stand-in reports the Agent as running; a test may set the "services" row
// of SQLServerAgent to "Stopped.".
using System;
using System.Data;
using System.Linq;

namespace StandIn.SqlServer
{
    class Operators : Module
    {
        static readonly string[] Times = { "weekday_pager_start_time", "weekday_pager_end_time", "saturday_pager_start_time",
            "saturday_pager_end_time", "sunday_pager_start_time", "sunday_pager_end_time" };

        public override void Register(Server server)
        {
            Msdb.Table(server.Catalog, "services", "service_name", "current_state");
            Msdb.Rows(server.Catalog, "services", new object[] { "SQLServerAgent", "Running." });
            Msdb.Table(server.Catalog, "sysmail_mailitems", "mailitem_id:int", "recipients", "subject", "body",
                "send_request_date:datetime", "send_request_user");
            server.Procedure("sp_help_operator", Help);
            server.Procedure("sp_add_operator", Add);
            server.Procedure("sp_update_operator", Update);
            server.Procedure("sp_delete_operator", Delete);
            server.Procedure("sp_notify_operator", Notify);
            server.Statement("EXEC master.dbo.xp_servicecontrol N'QUERYSTATE', N'SQLServerAGENT'", c =>
            {
                ResultSet rs = new ResultSet().Column("Current Service State", typeof(string));
                c.Select(rs.Row(JobCore.ByName(c.Catalog, "services", "SQLServerAgent", "service_name")["current_state"]));
            });
            server.Statement("SELECT name FROM msdb.dbo.sysalerts ORDER BY name",
                c => c.Select(c.Catalog.Tables["sysalerts"], c.Catalog.Tables["sysalerts"].Select("", "name"), "name"));
            server.Statement("SELECT name, CASE WHEN notify_email_operator_id = @id THEN notify_level_email ELSE 0 END, "
                + "CASE WHEN notify_netsend_operator_id = @id THEN notify_level_netsend ELSE 0 END, "
                + "CASE WHEN notify_page_operator_id = @id THEN notify_level_page ELSE 0 END FROM msdb.dbo.sysjobs "
                + "WHERE (notify_email_operator_id = @id AND notify_level_email > 0) OR (notify_netsend_operator_id = @id "
                + "AND notify_level_netsend > 0) OR (notify_page_operator_id = @id AND notify_level_page > 0) ORDER BY name", Jobs);
        }

        static DataRow Find(Call c, string parameter)
        {
            DataRow op = JobCore.ByName(c.Catalog, "sysoperators", c.Str(parameter));
            if (op == null) throw JobCore.NotFound("@" + parameter, c.Str(parameter));
            return op;
        }

        /// <summary>A string argument trimmed, null when not passed.</summary>
        static string Text(Call c, string name)
        {
            return c.Has(name) ? c.Str(name).Trim() : null;
        }

        static int Check(string name, int value, int max)
        {
            if (value < 0 || value > max || (max == 235959 && (value / 100 % 100 > 59 || value % 100 > 59)))
                throw Call.Error(14266, "The specified '@" + name + "' is invalid (valid values are: 0.." + max + ").");
            return value;
        }

        static int Category(Call c, string name)
        {
            DataRow cat = c.Catalog.Tables["syscategories"].Rows.Cast<DataRow>().FirstOrDefault(r => (int)r["category_class"] == 3
                && string.Equals((string)r["name"], name, StringComparison.OrdinalIgnoreCase));
            if (cat == null) throw JobCore.NotFound("@category_name", name);
            return (int)cat["category_id"];
        }

        static void Help(Call c)
        {
            DataTable ops = c.Catalog.Tables["sysoperators"];
            DataRow[] rows = ops.Select("", "name");
            if (c.Has("operator_name")) rows = new[] { Find(c, "operator_name") };
            else if (c.Has("operator_id"))
            {
                rows = rows.Where(r => r["id"].Equals(c.Int("operator_id"))).ToArray();
                if (rows.Length == 0) throw JobCore.NotFound("@operator_id", c["operator_id"]);
            }
            string[] columns = { "id", "name", "enabled", "email_address", "last_email_date", "last_email_time", "pager_address",
                "last_pager_date", "last_pager_time" };
            columns = columns.Concat(Times).Concat(new[] { "pager_days", "netsend_address", "last_netsend_date", "last_netsend_time" }).ToArray();
            ResultSet rs = new ResultSet();
            foreach (string col in columns) rs.Column(col, ops.Columns[col].DataType);
            rs.Column("category_name", typeof(string));
            DataTable cats = c.Catalog.Tables["syscategories"];
            foreach (DataRow r in rows)
                rs.Rows.Add(columns.Select(col => r[col]).Concat(new[] { cats.Rows.Cast<DataRow>()
                    .Where(k => (int)k["category_class"] == 3 && k["category_id"].Equals(r["category_id"])).Select(k => k["name"]).FirstOrDefault() }).ToArray());
            c.Select(rs);
        }

        /// <summary>Sets the columns passed; an empty address clears it.</summary>
        static void Set(Call c, DataRow op)
        {
            if (c.Has("enabled")) op["enabled"] = c.Int("enabled");
            foreach (string col in new[] { "email_address", "pager_address", "netsend_address" })
                if (c.Has(col)) op[col] = Text(c, col) == "" ? (object)DBNull.Value : Text(c, col);
            foreach (string col in Times)
                if (c.Has(col)) op[col] = Check(col, c.Int(col).Value, 235959);
            if (c.Has("pager_days")) op["pager_days"] = Check("pager_days", c.Int("pager_days").Value, 127);
            if (c.Has("category_name")) op["category_id"] = Category(c, c.Str("category_name"));
        }

        static void Add(Call c)
        {
            string name = Text(c, "name");
            if (string.IsNullOrEmpty(name)) throw Call.Error(14200, "The specified '@name' is invalid.");
            if (JobCore.ByName(c.Catalog, "sysoperators", name) != null)
                throw Call.Error(14261, "The specified @name ('" + name + "') already exists.");
            DataTable ops = c.Catalog.Tables["sysoperators"];
            DataRow op = ops.NewRow();
            op["id"] = Msdb.NextId(ops, "id");
            op["name"] = name;
            op["enabled"] = 1;
            op["pager_days"] = 0;
            op["category_id"] = 99;
            foreach (string col in Times) op[col] = col.EndsWith("start_time") ? 90000 : 180000;
            foreach (string col in new[] { "email", "pager", "netsend" })
                op["last_" + col + "_date"] = op["last_" + col + "_time"] = 0;
            Set(c, op);
            ops.Rows.Add(op);
        }

        static void Update(Call c)
        {
            DataRow op = Find(c, "name");
            string name = Text(c, "new_name");
            if (!string.IsNullOrEmpty(name))
            {
                DataRow other = JobCore.ByName(c.Catalog, "sysoperators", name);
                if (other != null && other != op)
                    throw Call.Error(14261, "The specified @new_name ('" + name + "') already exists.");
            }
            object[] before = op.ItemArray;
            try { Set(c, op); }
            catch (SqlServerError) { op.ItemArray = before; throw; }
            if (!string.IsNullOrEmpty(name)) op["name"] = name;
        }

        /// <summary>Drops the operator, its alert notifications and its place in the jobs' notifications.</summary>
        static void Delete(Call c)
        {
            DataRow op = Find(c, "name");
            if (c.Has("reassign_to_operator"))
                throw Call.Error(40000, "The stand-in SQL Server does not support @reassign_to_operator.");
            DataTable notifications = c.Catalog.Tables["sysnotifications"];
            foreach (DataRow n in notifications.Rows.Cast<DataRow>().Where(r => r["operator_id"].Equals(op["id"])).ToArray())
            {
                notifications.Rows.Remove(n);
                DataRow alert = c.Catalog.Tables["sysalerts"].Rows.Cast<DataRow>().First(a => a["id"].Equals(n["alert_id"]));
                alert["has_notification"] = notifications.Rows.Cast<DataRow>().Count(r => r["alert_id"].Equals(alert["id"]));
            }
            foreach (DataRow job in c.Catalog.Tables["sysjobs"].Rows)
                foreach (string channel in new[] { "email", "netsend", "page" })
                    if (job["notify_" + channel + "_operator_id"].Equals(op["id"]))
                    {
                        job["notify_" + channel + "_operator_id"] = 0;
                        job["notify_level_" + channel] = 0;
                    }
            c.Catalog.Tables["sysoperators"].Rows.Remove(op);
        }

        /// <summary>Database Mail to the operator's e-mail address: recorded, not sent.</summary>
        static void Notify(Call c)
        {
            // @profile_name and @file_attachments are never read, though SQL Server's
            // sp_notify_operator accepts them.
            DataRow op = c.Has("id")
                ? c.Catalog.Tables["sysoperators"].Rows.Cast<DataRow>().FirstOrDefault(r => r["id"].Equals(c.Int("id")))
                : JobCore.ByName(c.Catalog, "sysoperators", c.Str("name"));
            if (op == null) throw c.Has("id") ? JobCore.NotFound("@id", c["id"]) : JobCore.NotFound("@name", c.Str("name"));
            if (op["email_address"] is DBNull)
                throw Call.Error(50000, "Operator '" + op["name"] + "' has no e-mail address.");
            DataTable mail = c.Catalog.Tables["sysmail_mailitems"];
            mail.Rows.Add(Msdb.NextId(mail, "mailitem_id"), op["email_address"], c.Str("subject"), c.Str("body"), DateTime.Now, c.Login);
        }

        static void Jobs(Call c)
        {
            int id = c.Int("id") ?? 0;
            ResultSet rs = new ResultSet().Column("name", typeof(string)).Column("", typeof(int)).Column("", typeof(int)).Column("", typeof(int));
            foreach (DataRow job in c.Catalog.Tables["sysjobs"].Select("", "name"))
            {
                int[] levels = new[] { "email", "netsend", "page" }
                    .Select(ch => job["notify_" + ch + "_operator_id"].Equals(id) ? (int)job["notify_level_" + ch] : 0).ToArray();
                if (levels.Any(l => l > 0)) rs.Row(job["name"], levels[0], levels[1], levels[2]);
            }
            c.Select(rs);
        }
    }
}
