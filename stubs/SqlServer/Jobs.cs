// Stand-in SQL Server: msdb's procedures that read, change and delete jobs, the job categories and
// the job history (only the rows the catalog holds: the stand-in runs no job), and the login list.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace StandIn.SqlServer
{
    class Jobs : Module
    {
        static readonly string[] Levels = { "notify_level_eventlog", "notify_level_email", "notify_level_netsend", "notify_level_page", "delete_level" };
        static readonly string[] Operators = { "email", "netsend", "page" };

        public override void Register(Server server)
        {
            server.Procedure("sp_help_job", Help);
            server.Procedure("sp_update_job", Update);
            server.Procedure("sp_delete_job", Delete);
            server.Procedure("sp_help_category", Categories);
            server.Procedure("sp_help_jobhistory", History);
            server.Statement("SELECT name, sysadmin FROM master.dbo.syslogins ORDER BY name",
                c => c.Select(c.Catalog.Tables["syslogins"], c.Catalog.Tables["syslogins"].Select("", "name"), "name", "sysadmin"));
        }

        /// <summary>Refuses the parameters of a procedure that the stand-in does not implement.</summary>
        static void Only(Call c, params string[] names)
        {
            // SQL Server accepts more documented parameters for these procedures, for example
            // @execution_status of sp_help_job. Here any argument whose name is not in the list
            // fails at once with error 40000, before the job is looked up or anything is changed.
            string other = c.Args.Keys.FirstOrDefault(k => !names.Contains(k, StringComparer.OrdinalIgnoreCase));
            if (other != null)
                throw Call.Error(40000, "The stand-in SQL Server does not support @" + other + " of " + c.Procedure + ".");
        }

        static string Name(DataSet catalog, string table, string idColumn, object id)
        {
            DataRow r = catalog.Tables[table].Rows.Cast<DataRow>().FirstOrDefault(x => x[idColumn].Equals(id));
            return r == null ? null : (string)r["name"];
        }

        /// <summary>
        /// One job (@job_aspect JOB only) or the jobs of a category, with the columns SQL Server
        /// documents for the job result set.
        /// </summary>
        static void Help(Call c)
        {
            Only(c, "job_id", "job_name", "job_aspect", "category_name");
            IEnumerable<DataRow> jobs;
            if (c.Has("job_id") || c.Has("job_name"))
            {
                if (!string.Equals(c.Str("job_aspect") ?? "ALL", "JOB", StringComparison.OrdinalIgnoreCase))
                    throw Call.Error(40000, "The stand-in SQL Server supports sp_help_job for one job only with @job_aspect = N'JOB'.");
                jobs = new[] { JobCore.FindJob(c) };
            }
            else
            {
                jobs = c.Catalog.Tables["sysjobs"].Select("", "name");
                if (c.Has("category_name"))
                {
                    DataRow cat = c.Catalog.Tables["syscategories"].Rows.Cast<DataRow>().FirstOrDefault(r => (int)r["category_class"] == 1
                        && string.Equals((string)r["name"], c.Str("category_name"), StringComparison.OrdinalIgnoreCase));
                    if (cat == null) throw JobCore.NotFound("@category_name", c.Str("category_name"));
                    jobs = jobs.Where(j => j["category_id"].Equals(cat["category_id"]));
                }
            }
            ResultSet rs = new ResultSet().Column("job_id", typeof(Guid));
            foreach (string col in new[] { "originating_server", "name", "enabled:int", "description", "start_step_id:int", "category",
                "owner", "notify_level_eventlog:int", "notify_level_email:int", "notify_level_netsend:int", "notify_level_page:int",
                "notify_email_operator", "notify_netsend_operator", "notify_page_operator", "delete_level:int", "date_created:date",
                "date_modified:date", "version_number:int", "last_run_date:int", "last_run_time:int", "last_run_outcome:int",
                "next_run_date:int", "next_run_time:int", "next_run_schedule_id:int", "current_execution_status:int",
                "current_execution_step", "current_retry_attempt:int", "has_step:int", "has_schedule:int", "has_target:int", "type:int" })
            {
                string[] p = col.Split(':');
                rs.Column(p[0], p.Length == 1 ? typeof(string) : p[1] == "int" ? typeof(int) : typeof(DateTime));
            }
            DataSet catalog = c.Catalog;
            foreach (DataRow j in jobs)
            {
                object id = j["job_id"];
                DataRow server = catalog.Tables["sysjobservers"].Rows.Cast<DataRow>().FirstOrDefault(r => r["job_id"].Equals(id));
                Func<string, int> count = t => catalog.Tables[t].Rows.Cast<DataRow>().Count(r => r["job_id"].Equals(id));
                // With no sysjobservers row, the last run date and time are 0 and the outcome is 5
                // (unknown). With such a row, the stored values are used as they stand.
                Func<string, object> run = col => server == null ? (col == "last_run_outcome" ? 5 : 0) : server[col];
                // The next run date, time and schedule id are always 0, the execution status is
                // always 4 (idle) and the current step is always "0 (unknown)". The type is always
                // 1 (local), and has_target is 1 only when a sysjobservers row exists. SQL Server
                // instead computes the next run from the job's schedules and takes the execution
                // state from SQL Server Agent.
                rs.Row(id, j["originating_server"], j["name"], j["enabled"], j["description"], j["start_step_id"],
                    Name(catalog, "syscategories", "category_id", j["category_id"]), j["owner"], j["notify_level_eventlog"],
                    j["notify_level_email"], j["notify_level_netsend"], j["notify_level_page"],
                    Name(catalog, "sysoperators", "id", j["notify_email_operator_id"]), Name(catalog, "sysoperators", "id", j["notify_netsend_operator_id"]),
                    Name(catalog, "sysoperators", "id", j["notify_page_operator_id"]), j["delete_level"], j["date_created"], j["date_modified"],
                    j["version_number"], run("last_run_date"), run("last_run_time"), run("last_run_outcome"), 0, 0, 0, 4, "0 (unknown)", 0,
                    count("sysjobsteps") > 0 ? 1 : 0, count("sysjobschedules") > 0 ? 1 : 0, server == null ? 0 : 1, 1);
            }
            c.Select(rs);
        }

        /// <summary>Changes the values passed, after checking all of them.</summary>
        static void Update(Call c)
        {
            Only(c, new[] { "job_id", "job_name", "new_name", "enabled", "description", "start_step_id", "category_name",
                "owner_login_name", "notify_email_operator_name", "notify_netsend_operator_name", "notify_page_operator_name" }.Concat(Levels).ToArray());
            DataRow job = JobCore.FindJob(c);
            Dictionary<string, object> set = new Dictionary<string, object>();
            string newName = c.Str("new_name");
            if (!string.IsNullOrEmpty(newName))
            {
                DataRow other = JobCore.JobByName(c.Catalog, newName);
                if (other != null && other != job)
                    throw Call.Error(14261, "The specified @new_name ('" + newName + "') already exists.");
                set["name"] = newName;
            }
            if (c.Has("enabled"))
            {
                if (c.Int("enabled") != 0 && c.Int("enabled") != 1)
                    throw Call.Error(14266, "The specified '@enabled' is invalid (valid values are: 0, 1).");
                set["enabled"] = c.Int("enabled");
            }
            if (c.Has("description")) set["description"] = c.Str("description");
            if (c.Has("start_step_id"))
            {
                int start = c.Int("start_step_id").Value;
                if (start != 1 && !JobCore.Steps(c.Catalog, job).Any(s => (int)s["step_id"] == start))
                    throw JobCore.NotFound("@start_step_id", start);
                set["start_step_id"] = start;
            }
            if (c.Has("category_name"))
            {
                DataRow cat = c.Catalog.Tables["syscategories"].Rows.Cast<DataRow>().FirstOrDefault(r => (int)r["category_class"] == 1
                    && string.Equals((string)r["name"], c.Str("category_name"), StringComparison.OrdinalIgnoreCase));
                if (cat == null) throw JobCore.NotFound("@category_name", c.Str("category_name"));
                set["category_id"] = cat["category_id"];
            }
            if (c.Has("owner_login_name"))
            {
                DataRow login = JobCore.ByName(c.Catalog, "syslogins", c.Str("owner_login_name"));
                if (login == null) throw JobCore.NotFound("@owner_login_name", c.Str("owner_login_name"));
                set["owner"] = login["name"];
            }
            foreach (string level in Levels.Where(c.Has))
            {
                if (c.Int(level) < 0 || c.Int(level) > 3)
                    throw Call.Error(14266, "The specified '@" + level + "' is invalid (valid values are: 0, 1, 2, 3).");
                set[level] = c.Int(level);
            }
            foreach (string op in Operators.Where(o => c.Has("notify_" + o + "_operator_name")))
                set["notify_" + op + "_operator_id"] = JobCore.OperatorId(c, "notify_" + op + "_operator_name");
            foreach (var v in set) job[v.Key] = v.Value;
            JobCore.Touch(job);
        }

        /// <summary>
        /// Deletes a job with its steps, job servers, schedule links (and the schedules no other job
        /// uses), its history unless @delete_history = 0, and the alerts' references to it.
        /// </summary>
        static void Delete(Call c)
        {
            Only(c, "job_id", "job_name", "delete_history", "delete_unused_schedule");
            DataRow job = JobCore.FindJob(c);
            object id = job["job_id"];
            DataSet cat = c.Catalog;
            List<string> tables = new List<string> { "sysjobsteps", "sysjobservers", "sysjobschedules" };
            if ((c.Int("delete_history") ?? 1) != 0) tables.Add("sysjobhistory");
            List<object> schedules = cat.Tables["sysjobschedules"].Rows.Cast<DataRow>().Where(r => r["job_id"].Equals(id)).Select(r => r["schedule_id"]).ToList();
            foreach (string t in tables)
                foreach (DataRow r in cat.Tables[t].Rows.Cast<DataRow>().Where(r => r["job_id"].Equals(id)).ToArray())
                    cat.Tables[t].Rows.Remove(r);
            if ((c.Int("delete_unused_schedule") ?? 1) != 0)
                foreach (DataRow s in cat.Tables["sysschedules"].Rows.Cast<DataRow>().Where(s => schedules.Contains(s["schedule_id"])
                    && !cat.Tables["sysjobschedules"].Rows.Cast<DataRow>().Any(l => l["schedule_id"].Equals(s["schedule_id"]))).ToArray())
                    cat.Tables["sysschedules"].Rows.Remove(s);
            foreach (DataRow a in cat.Tables["sysalerts"].Rows.Cast<DataRow>().Where(a => a["job_id"].Equals(id)))
                a["job_id"] = Guid.Empty;
            cat.Tables["sysjobs"].Rows.Remove(job);
        }

        /// <summary>The categories of a class (JOB by default), of a type and of a name when given.</summary>
        static void Categories(Call c)
        {
            Only(c, "class", "type", "name");
            int cls = Array.IndexOf(new[] { "JOB", "ALERT", "OPERATOR" }, (c.Str("class") ?? "JOB").ToUpperInvariant()) + 1;
            if (cls == 0) throw Call.Error(14266, "The specified '@class' is invalid (valid values are: JOB, ALERT, OPERATOR).");
            int type = c.Has("type") ? Array.IndexOf(new[] { "LOCAL", "MULTI-SERVER", "NONE" }, c.Str("type").ToUpperInvariant()) + 1 : -1;
            if (type == 0) throw Call.Error(14266, "The specified '@type' is invalid (valid values are: LOCAL, MULTI-SERVER, NONE).");
            DataTable t = c.Catalog.Tables["syscategories"];
            c.Select(t, t.Select("", "name").Where(r => (int)r["category_class"] == cls && (type < 0 || (int)r["category_type"] == type)
                && (!c.Has("name") || string.Equals((string)r["name"], c.Str("name"), StringComparison.OrdinalIgnoreCase))),
                "category_id", "category_type", "name");
        }

        /// <summary>
        /// The history of a job (or all jobs), newest first unless @oldest_first = 1: the runs'
        /// outcomes in SUMMARY mode, every row in FULL mode.
        /// </summary>
        static void History(Call c)
        {
            Only(c, "job_id", "job_name", "mode", "oldest_first");
            object id = c.Has("job_id") || c.Has("job_name") ? JobCore.FindJob(c)["job_id"] : null;
            string mode = (c.Str("mode") ?? "SUMMARY").ToUpperInvariant();
            if (mode != "SUMMARY" && mode != "FULL")
                throw Call.Error(40000, "The stand-in SQL Server supports sp_help_jobhistory with @mode SUMMARY or FULL only.");
            DataSet cat = c.Catalog;
            IEnumerable<DataRow> rows = cat.Tables["sysjobhistory"].Rows.Cast<DataRow>()
                .Where(r => (id == null || r["job_id"].Equals(id)) && (mode == "FULL" || (int)r["step_id"] == 0));
            rows = (c.Int("oldest_first") ?? 0) == 1 ? rows.OrderBy(r => (int)r["instance_id"]) : rows.OrderByDescending(r => (int)r["instance_id"]);
            string[] columns = mode == "FULL"
                ? new[] { "instance_id", "job_id", "job_name", "step_id", "step_name", "sql_message_id", "sql_severity", "message",
                    "run_status", "run_date", "run_time", "run_duration", "operator_emailed", "operator_netsent", "operator_paged",
                    "retries_attempted", "server" }
                : new[] { "job_id", "job_name", "run_status", "run_date", "run_time", "run_duration", "operator_emailed",
                    "operator_netsent", "operator_paged", "retries_attempted", "server" };
            DataTable h = cat.Tables["sysjobhistory"];
            ResultSet rs = new ResultSet();
            foreach (string col in columns)
                rs.Column(col, h.Columns.Contains(col) ? h.Columns[col].DataType : typeof(string));
            foreach (DataRow r in rows)
                rs.Rows.Add(columns.Select(col => col == "job_name" ? Name(cat, "sysjobs", "job_id", r["job_id"])
                    : col.StartsWith("operator_") ? Name(cat, "sysoperators", "id", r["operator_id_" + col.Substring(9)])
                    : r[col]).ToArray());
            c.Select(rs);
        }
    }
}
