// Stand-in SQL Server: msdb's alert procedures on sysalerts, the performance counter list, the
// operator list for a new alert and the read of a message's logged flag.
using System;
using System.Data;
using System.Globalization;
using System.Linq;

namespace StandIn.SqlServer
{
    class Alerts : Module
    {
        public override void Register(Server server)
        {
            server.Procedure("sp_help_alert", Help);
            // sp_add_alert, sp_update_alert and sp_delete_alert check no permissions in this stub,
            // while SQL Server lets only members of the sysadmin role run them by default.
            server.Procedure("sp_add_alert", Add);
            server.Procedure("sp_update_alert", Update);
            server.Procedure("sp_delete_alert", Delete);
            server.Statement("SELECT DISTINCT RTRIM(object_name) AS object_name, RTRIM(counter_name) AS counter_name, " +
                "ISNULL(RTRIM(instance_name), N'') AS instance_name FROM master.dbo.sysperfinfo " +
                "ORDER BY object_name, counter_name, instance_name", Counters);
            server.Statement("SELECT name FROM msdb.dbo.sysoperators ORDER BY name",
                c => c.Select(c.Catalog.Tables["sysoperators"], c.Catalog.Tables["sysoperators"].Select("", "name"), "name"));
            server.Statement("SELECT is_event_logged FROM sys.messages WHERE message_id = @message_id AND language_id = 1033", Logged);
        }

        static void Counters(Call c)
        {
            ResultSet rs = new ResultSet().Column("object_name", typeof(string)).Column("counter_name", typeof(string))
                .Column("instance_name", typeof(string));
            var rows = c.Catalog.Tables["sysperfinfo"].Rows.Cast<DataRow>()
                .Select(r => new[] { ((string)r["object_name"]).TrimEnd(), ((string)r["counter_name"]).TrimEnd(), ((r["instance_name"] as string) ?? "").TrimEnd() })
                .GroupBy(r => string.Join("|", r)).Select(g => g.First())
                .OrderBy(r => r[0], StringComparer.OrdinalIgnoreCase).ThenBy(r => r[1], StringComparer.OrdinalIgnoreCase)
                .ThenBy(r => r[2], StringComparer.OrdinalIgnoreCase);
            foreach (string[] r in rows) rs.Row(r[0], r[1], r[2]);
            c.Select(rs);
        }

        static void Logged(Call c)
        {
            ResultSet rs = new ResultSet().Column("is_event_logged", typeof(bool));
            foreach (DataRow m in c.Catalog.Tables["sysmessages"].Rows)
                if (m["message_id"].Equals(c.Int("message_id")) && (int)m["language_id"] == 1033)
                    rs.Row((int)m["is_event_logged"] != 0);
            c.Select(rs);
        }

        static DataRow Find(Call c, string parameter)
        {
            DataRow a = JobCore.ByName(c.Catalog, "sysalerts", c.Str(parameter));
            if (a == null) throw JobCore.NotFound("@" + parameter, c.Str(parameter));
            return a;
        }

        /// <summary>The alerts named by @alert_name, @alert_id and @category_name, by name.</summary>
        static void Help(Call c)
        {
            DataTable alerts = c.Catalog.Tables["sysalerts"];
            if (c.Has("alert_name")) Find(c, "alert_name");
            if (c.Has("alert_id") && !alerts.Rows.Cast<DataRow>().Any(r => r["id"].Equals(c.Int("alert_id"))))
                throw JobCore.NotFound("@alert_id", c.Int("alert_id"));
            ResultSet rs = new ResultSet();
            foreach (string col in new[] { "id:int", "name", "event_source", "event_category_id:int", "event_id:int",
                "message_id:int", "severity:int", "enabled:int", "delay_between_responses:int", "last_occurrence_date:int",
                "last_occurrence_time:int", "last_response_date:int", "last_response_time:int", "notification_message",
                "include_event_description:int", "database_name", "event_description_keyword", "occurrence_count:int",
                "count_reset_date:int", "count_reset_time:int", "job_id:guid", "job_name", "has_notification:int", "flags:int",
                "performance_condition", "category_name", "wmi_namespace", "wmi_query", "type:int" })
            {
                string[] p = col.Split(':');
                rs.Column(p[0], p.Length == 1 ? typeof(string) : p[1] == "int" ? typeof(int) : typeof(Guid));
            }
            // @order_by is not read here, so rows always come sorted by name, while SQL Server's
            // sp_help_alert sorts by the column that @order_by names.
            foreach (DataRow a in alerts.Select("", "name"))
            {
                string category = Category(c, (int)a["category_id"]);
                if ((c.Has("alert_name") && !string.Equals((string)a["name"], c.Str("alert_name"), StringComparison.OrdinalIgnoreCase))
                    || (c.Has("alert_id") && !a["id"].Equals(c.Int("alert_id")))
                    || (c.Has("category_name") && !string.Equals(category, c.Str("category_name"), StringComparison.OrdinalIgnoreCase)))
                    continue;
                DataRow job = c.Catalog.Tables["sysjobs"].Rows.Cast<DataRow>().FirstOrDefault(j => j["job_id"].Equals(a["job_id"]));
                object[] v = rs.Names.Select(n => alerts.Columns.Contains(n) ? a[n] : null).ToArray();
                v[rs.Names.IndexOf("job_name")] = job == null ? null : job["name"];
                v[rs.Names.IndexOf("category_name")] = category;
                // type is only 1 or 2 here because no WMI alert can be made, while SQL Server
                // reports 3 for a WMI event alert.
                v[rs.Names.IndexOf("type")] = a["performance_condition"] is string ? 2 : 1;
                rs.Rows.Add(v);
            }
            c.Select(rs);
        }

        static string Category(Call c, int id)
        {
            DataRow r = c.Catalog.Tables["syscategories"].Rows.Cast<DataRow>().FirstOrDefault(x => (int)x["category_id"] == id);
            return r == null ? null : (string)r["name"];
        }

        static void Add(Call c)
        {
            DataTable alerts = c.Catalog.Tables["sysalerts"];
            string name = c.Str("name");
            if (JobCore.ByName(c.Catalog, "sysalerts", name) != null)
                throw Call.Error(14261, "The specified @name ('" + name + "') already exists.");
            DataRow a = alerts.NewRow();
            a["id"] = Msdb.NextId(alerts, "id");
            a["name"] = name;
            a["event_source"] = "MSSQLServer";
            a["message_id"] = c.Int("message_id") ?? 0;
            a["severity"] = c.Int("severity") ?? 0;
            a["enabled"] = c.Int("enabled") ?? 1;
            a["delay_between_responses"] = c.Int("delay_between_responses") ?? 0;
            a["include_event_description"] = c.Int("include_event_description_in") ?? 5;
            foreach (string col in new[] { "last_occurrence_date", "last_occurrence_time", "last_response_date", "last_response_time",
                "occurrence_count", "count_reset_date", "count_reset_time", "has_notification", "flags" })
                a[col] = 0;
            a["job_id"] = Guid.Empty;
            a["category_id"] = 98;
            Set(c, a);
            alerts.Rows.Add(a);
        }

        static void Update(Call c)
        {
            DataRow row = Find(c, "name"), a = row.Table.NewRow();
            a.ItemArray = row.ItemArray;
            string newName = c.Str("new_name");
            if (!string.IsNullOrEmpty(newName))
            {
                DataRow other = JobCore.ByName(c.Catalog, "sysalerts", newName);
                if (other != null && other != row)
                    throw Call.Error(14261, "The specified @new_name ('" + newName + "') already exists.");
                a["name"] = newName;
            }
            // A new definition by number or severity drops the other one, as SQL Server does.
            if ((c.Int("message_id") ?? 0) != 0 && !c.Has("severity")) a["severity"] = 0;
            if ((c.Int("severity") ?? 0) != 0 && !c.Has("message_id")) a["message_id"] = 0;
            foreach (string col in new[] { "enabled", "message_id", "severity", "delay_between_responses" })
                if (c.Has(col)) a[col] = c.Int(col);
            if (c.Has("include_event_description_in")) a["include_event_description"] = c.Int("include_event_description_in");
            if (c.Has("job_id") && ToGuid(c["job_id"]) == Guid.Empty) a["job_id"] = Guid.Empty;
            foreach (string col in new[] { "last_occurrence_date", "last_occurrence_time", "last_response_date", "last_response_time" })
                if (c.Has(col)) a[col] = c.Int(col);
            if (c.Has("occurrence_count"))
            {
                if (c.Int("occurrence_count") != 0)
                    throw Call.Error(14266, "The specified '@occurrence_count' is invalid (valid values are: 0).");
                DateTime now = DateTime.Now;
                a["occurrence_count"] = 0;
                a["count_reset_date"] = c.Int("count_reset_date") ?? Msdb.Date(now);
                a["count_reset_time"] = c.Int("count_reset_time") ?? Msdb.Time(now);
            }
            Set(c, a);
            row.ItemArray = a.ItemArray;
        }

        static void Delete(Call c)
        {
            DataRow a = Find(c, "name");
            DataTable n = c.Catalog.Tables["sysnotifications"];
            foreach (DataRow r in n.Rows.Cast<DataRow>().Where(r => r["alert_id"].Equals(a["id"])).ToArray())
                n.Rows.Remove(r);
            a.Table.Rows.Remove(a);
        }

        static Guid ToGuid(object v)
        {
            return v is Guid ? (Guid)v : new Guid(Convert.ToString(v));
        }

        /// <summary>
        /// Sets the text columns and the job passed (an empty string clears a text), then checks the
        /// alert as sp_add_alert and sp_update_alert do.
        /// </summary>
        static void Set(Call c, DataRow a)
        {
            foreach (string col in new[] { "notification_message", "database_name", "event_description_keyword", "performance_condition" })
                if (c.Has(col)) a[col] = c.Str(col) == "" ? (object)DBNull.Value : c.Str(col);
            if ((c.Has("job_id") && ToGuid(c["job_id"]) != Guid.Empty) || !string.IsNullOrEmpty(c.Str("job_name")))
            {
                if (c.Has("job_id")) c.Args["job_id"] = ToGuid(c["job_id"]);
                a["job_id"] = JobCore.FindJob(c)["job_id"];
            }
            if (c.Has("category_name"))
            {
                DataRow cat = c.Catalog.Tables["syscategories"].Rows.Cast<DataRow>().FirstOrDefault(r => (int)r["category_class"] == 2
                    && string.Equals((string)r["name"], c.Str("category_name"), StringComparison.OrdinalIgnoreCase));
                if (cat == null) throw JobCore.NotFound("@category_name", c.Str("category_name"));
                a["category_id"] = cat["category_id"];
            }
            int message = (int)a["message_id"], severity = (int)a["severity"];
            string perf = a["performance_condition"] as string, database = a["database_name"] as string;
            // @wmi_namespace and @wmi_query are never read here, so only a message, a severity or
            // a performance condition can define an alert, while SQL Server's sp_add_alert and
            // sp_update_alert also accept a WMI namespace and query.
            if ((perf != null ? 1 : 0) + (message != 0 ? 1 : 0) + (severity != 0 ? 1 : 0) != 1)
                throw Call.Error(14500, "Supply either a non-zero message ID, non-zero severity, non-null performance condition, or non-null WMI namespace and query.");
            if (severity < 0 || severity > 25)
                throw Call.Error(14266, "The specified '@severity' is invalid (valid values are: 0..25).");
            if (message != 0 && !c.Catalog.Tables["sysmessages"].Rows.Cast<DataRow>().Any(r => (int)r["message_id"] == message))
                throw JobCore.NotFound("@message_id", message);
            if ((int)a["enabled"] < 0 || (int)a["enabled"] > 1)
                throw Call.Error(14266, "The specified '@enabled' is invalid (valid values are: 0, 1).");
            if ((int)a["delay_between_responses"] < 0 || (int)a["delay_between_responses"] > 86400)
                throw Call.Error(14266, "The specified '@delay_between_responses' is invalid (valid values are: 0..86400).");
            if ((int)a["include_event_description"] < 0 || (int)a["include_event_description"] > 7)
                throw Call.Error(14266, "The specified '@include_event_description_in' is invalid (valid values are: 0..7).");
            if (database != null && JobCore.ByName(c.Catalog, "sysdatabases", database) == null)
                throw Call.Error(15010, "The database '" + database + "' does not exist. Supply a valid database name.");
            if (perf != null) Verify(c, perf);
            DataRow same = a.Table.Rows.Cast<DataRow>().FirstOrDefault(r => !r["id"].Equals(a["id"]) && perf == null
                && (int)r["message_id"] == message && (int)r["severity"] == severity
                && string.Equals(r["database_name"] as string ?? "", database ?? "", StringComparison.OrdinalIgnoreCase)
                && string.Equals(r["event_description_keyword"] as string ?? "", a["event_description_keyword"] as string ?? "", StringComparison.OrdinalIgnoreCase));
            if (same != null)
                throw Call.Error(14501, "An alert ('" + same["name"] + "') has already been defined on this condition.");
        }

        /// <summary>object|counter|instance|comparator|value, with a counter the server has.</summary>
        static void Verify(Call c, string perf)
        {
            string[] p = perf.Split('|');
            double value;
            bool ok = p.Length == 5 && (p[3] == "<" || p[3] == "=" || p[3] == ">")
                && double.TryParse(p[4], NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                && c.Catalog.Tables["sysperfinfo"].Rows.Cast<DataRow>().Any(r =>
                    string.Equals(((string)r["object_name"]).TrimEnd(), p[0], StringComparison.OrdinalIgnoreCase)
                    && string.Equals(((string)r["counter_name"]).TrimEnd(), p[1], StringComparison.OrdinalIgnoreCase)
                    && (p[2] == "" || string.Equals(((r["instance_name"] as string) ?? "").TrimEnd(), p[2], StringComparison.OrdinalIgnoreCase)));
            if (!ok) throw Call.Error(14266, "The specified '@performance_condition' is invalid (valid values are: object|counter|instance|comparator|value).");
        }
    }
}
