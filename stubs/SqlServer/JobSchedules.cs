// Stand-in SQL Server: msdb's job schedule procedures (the SQL Server 2000 family, still in 2005):
// a schedule is a sysschedules row linked to its job by sysjobschedules, named uniquely per job.
using System;
using System.Data;
using System.Linq;

namespace StandIn.SqlServer
{
    public class JobSchedules : Module
    {
        static readonly string[] Columns = { "enabled", "freq_type", "freq_interval", "freq_subday_type", "freq_subday_interval",
            "freq_relative_interval", "freq_recurrence_factor", "active_start_date", "active_end_date", "active_start_time", "active_end_time" };

        public override void Register(Server server)
        {
            server.Procedure("sp_help_jobschedule", Help);
            server.Procedure("sp_add_jobschedule", Add);
            server.Procedure("sp_update_jobschedule", Update);
            server.Procedure("sp_delete_jobschedule", Delete);
        }

        static DataRow Job(Call c)
        {
            if (c.Has("job_id") && c.Has("job_name"))
                throw Call.Error(14294, "Supply either @job_id or @job_name to identify the job.");
            return JobCore.FindJob(c);
        }

        /// <summary>The job's schedules, by schedule_id.</summary>
        static DataRow[] Schedules(Call c, DataRow job)
        {
            DataTable links = c.Catalog.Tables["sysjobschedules"];
            return c.Catalog.Tables["sysschedules"].Rows.Cast<DataRow>()
                .Where(s => links.Rows.Cast<DataRow>().Any(l => l["job_id"].Equals(job["job_id"]) && l["schedule_id"].Equals(s["schedule_id"])))
                .OrderBy(s => (int)s["schedule_id"]).ToArray();
        }

        static DataRow Named(Call c, DataRow job, string parameter, string name)
        {
            DataRow s = Schedules(c, job).FirstOrDefault(r => string.Equals((string)r["name"], name, StringComparison.OrdinalIgnoreCase));
            if (s == null) throw JobCore.NotFound(parameter, name);
            return s;
        }

        static void Help(Call c)
        {
            // SQL Server, given @include_description = 1, describes each schedule in words in
            // schedule_description. This stub refuses that with error 40000 and otherwise always
            // sends the fixed text that SQL Server also sends when no description is asked for.
            if (c.Int("include_description") == 1)
                throw Call.Error(40000, "The stand-in SQL Server does not support sp_help_jobschedule @include_description = 1.");
            DataRow job = Job(c);
            DataRow[] rows = Schedules(c, job);
            if (c.Has("schedule_name")) rows = new[] { Named(c, job, "@schedule_name", c.Str("schedule_name")) };
            if (c.Has("schedule_id"))
            {
                rows = rows.Where(r => (int)r["schedule_id"] == c.Int("schedule_id")).ToArray();
                if (rows.Length == 0) throw JobCore.NotFound("@schedule_id", c["schedule_id"]);
            }
            DataTable links = c.Catalog.Tables["sysjobschedules"];
            ResultSet rs = new ResultSet().Column("schedule_id", typeof(int)).Column("schedule_name", typeof(string));
            foreach (string col in Columns) rs.Column(col, typeof(int));
            rs.Column("date_created", typeof(DateTime)).Column("schedule_description", typeof(string))
                .Column("next_run_date", typeof(int)).Column("next_run_time", typeof(int))
                .Column("schedule_uid", typeof(Guid)).Column("job_count", typeof(int));
            foreach (DataRow s in rows)
            {
                DataRow link = links.Rows.Cast<DataRow>().First(l => l["job_id"].Equals(job["job_id"]) && l["schedule_id"].Equals(s["schedule_id"]));
                rs.Rows.Add(new object[] { s["schedule_id"], s["name"] }.Concat(Columns.Select(col => s[col]))
                    .Concat(new object[] { s["date_created"], "(Description not requested.)", link["next_run_date"], link["next_run_time"],
                        s["schedule_uid"], links.Rows.Cast<DataRow>().Count(l => l["schedule_id"].Equals(s["schedule_id"])) }).ToArray());
            }
            c.Select(rs);
        }

        static void Add(Call c)
        {
            DataRow job = Job(c);
            string name = c.Str("name");
            if (name == null)
                throw Call.Error(201, "Procedure or function 'sp_add_jobschedule' expects parameter '@name', which was not supplied.");
            if (Schedules(c, job).Any(r => string.Equals((string)r["name"], name, StringComparison.OrdinalIgnoreCase)))
                throw Call.Error(14261, "The specified @name ('" + name + "') already exists.");
            int[] defaults = { 1, 1, 0, 0, 0, 0, 0, Msdb.Date(DateTime.Today), 99991231, 0, 235959 };
            int[] v = Columns.Select((col, i) => c.Int(col) ?? defaults[i]).ToArray();
            Verify(v);
            DataTable schedules = c.Catalog.Tables["sysschedules"];
            int id = Msdb.NextId(schedules, "schedule_id");
            DataRow s = schedules.NewRow();
            s["schedule_id"] = id;
            s["schedule_uid"] = Guid.NewGuid();
            s["name"] = name;
            s["owner"] = c.Login;
            for (int i = 0; i < Columns.Length; i++) s[Columns[i]] = v[i];
            s["date_created"] = s["date_modified"] = DateTime.Now;
            s["version_number"] = 1;
            schedules.Rows.Add(s);
            // The new link's next_run_date and next_run_time start at 0, and nothing in this stub
            // ever changes them. SQL Server Agent, by contrast, writes the schedule's next run
            // there, so sp_help_jobschedule here reports 0 for both unless the catalog was loaded
            // with other values.
            c.Catalog.Tables["sysjobschedules"].Rows.Add(id, job["job_id"], 0, 0);
            JobCore.Touch(job);
            c.Output("schedule_id", id);
        }

        static void Update(Call c)
        {
            DataRow job = Job(c);
            DataRow s = Named(c, job, "@name", c.Str("name"));
            string newName = c.Str("new_name");
            if (newName != null && Schedules(c, job).Any(r => r != s && string.Equals((string)r["name"], newName, StringComparison.OrdinalIgnoreCase)))
                throw Call.Error(14261, "The specified @new_name ('" + newName + "') already exists.");
            int[] v = Columns.Select(col => c.Int(col) ?? (int)s[col]).ToArray();
            Verify(v);
            if (newName != null) s["name"] = newName;
            for (int i = 0; i < Columns.Length; i++) s[Columns[i]] = v[i];
            s["date_modified"] = DateTime.Now;
            s["version_number"] = (int)s["version_number"] + 1;
            JobCore.Touch(job);
        }

        static void Delete(Call c)
        {
            DataRow job = Job(c);
            DataRow s = Named(c, job, "@name", c.Str("name"));
            DataTable links = c.Catalog.Tables["sysjobschedules"];
            links.Rows.Remove(links.Rows.Cast<DataRow>().First(l => l["job_id"].Equals(job["job_id"]) && l["schedule_id"].Equals(s["schedule_id"])));
            if ((c.Int("keep_schedule") ?? 0) == 0 && !links.Rows.Cast<DataRow>().Any(l => l["schedule_id"].Equals(s["schedule_id"])))
                c.Catalog.Tables["sysschedules"].Rows.Remove(s);
            JobCore.Touch(job);
        }

        /// <summary>The checks of sp_verify_schedule on values in the order of Columns.</summary>
        static void Verify(int[] v)
        {
            int enabled = v[0], type = v[1], interval = v[2], subType = v[3], subInterval = v[4], relative = v[5], factor = v[6];
            if (enabled != 0 && enabled != 1) throw Invalid("@enabled", "0, 1");
            if (!new[] { 1, 4, 8, 16, 32, 64, 128 }.Contains(type)) throw Invalid("@freq_type", "1, 4, 8, 16, 32, 64, 128");
            if (type == 4 && interval < 1) throw Schedule("@freq_interval must be at least 1 for a daily job.");
            if (type == 8 && (interval < 1 || interval > 127))
                throw Schedule("@freq_interval must be a valid day of the week bitmask [Sunday = 1 .. Saturday = 64] for a weekly job.");
            if (type == 16 && (interval < 1 || interval > 31)) throw Schedule("@freq_interval must be between 1 and 31 for a monthly job.");
            if (type == 32 && (interval < 1 || interval > 10))
                throw Schedule("@freq_interval must be between 1 and 10 (1 = Sunday .. 7 = Saturday, 8 = Day, 9 = Weekday, 10 = Weekend-day) for a monthly-relative job.");
            if (type == 32 && !new[] { 1, 2, 4, 8, 16 }.Contains(relative))
                throw Schedule("@freq_relative_interval must be one of 1st (0x1), 2nd (0x2), 3rd [0x4], 4th (0x8) or Last (0x10).");
            if ((type == 8 || type == 16 || type == 32) && factor < 1) throw Schedule("@freq_recurrence_factor must be at least 1.");
            if (type == 4 || type == 8 || type == 16 || type == 32)
            {
                if (!new[] { 1, 2, 4, 8 }.Contains(subType)) throw Invalid("@freq_subday_type", "0x1, 0x2, 0x4, 0x8");
                int max = subType == 8 ? 24 : subType == 4 ? 1440 : 86400;
                if (subType != 1 && (subInterval < 1 || subInterval > max))
                    throw Schedule("@freq_subday_interval must be between 1 and " + max + ".");
            }
            CheckDate("@active_start_date", v[7]);
            CheckDate("@active_end_date", v[8]);
            if (v[8] < v[7]) throw Call.Error(14288, "@active_end_date cannot be before @active_start_date.");
            CheckTime("@active_start_time", v[9]);
            CheckTime("@active_end_time", v[10]);
        }

        static void CheckDate(string parameter, int yyyymmdd)
        {
            int y = yyyymmdd / 10000, m = yyyymmdd / 100 % 100, d = yyyymmdd % 100;
            if (y < 1990 || y > 9999 || m < 1 || m > 12 || d < 1 || d > DateTime.DaysInMonth(y, m))
                throw Call.Error(14266, "The specified '" + parameter + "' is invalid (valid values are: 19900101..99991231).");
        }

        static void CheckTime(string parameter, int hhmmss)
        {
            if (hhmmss < 0 || hhmmss / 10000 > 23 || hhmmss / 100 % 100 > 59 || hhmmss % 100 > 59)
                throw Call.Error(14266, "The specified '" + parameter + "' is invalid (valid values are: 000000..235959).");
        }

        static SqlServerError Invalid(string parameter, string valid)
        {
            return Call.Error(14266, "The specified '" + parameter + "' is invalid (valid values are: " + valid + ").");
        }

        static SqlServerError Schedule(string reason)
        {
            return Call.Error(14278, "The schedule for this job is invalid (reason: " + reason + ").");
        }
    }
}
