// Stand-in SQL Server: msdb's job step procedures besides sp_add_jobstep, the lists the job step
// dialog reads (subsystems, remote servers, the users of the session's database), USE, and the
// syntax check of a batch under SET PARSEONLY, parsed with ScriptDom.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace StandIn.SqlServer
{
    class JobSteps : Module
    {
        static readonly string[] StepColumns = { "step_id", "step_name", "subsystem", "command", "flags",
            "cmdexec_success_code", "on_success_action", "on_success_step_id", "on_fail_action", "on_fail_step_id",
            "server", "database_name", "database_user_name", "retry_attempts", "retry_interval", "os_run_priority",
            "output_file_name", "last_run_outcome", "last_run_duration", "last_run_retries", "last_run_date",
            "last_run_time", "proxy_id" };

        // The parameters of sp_update_jobstep that set a column of the same name; "" clears a text one.
        static readonly string[] Texts = { "command", "additional_parameters", "server", "database_name",
            "database_user_name", "output_file_name" };
        static readonly string[] Numbers = { "cmdexec_success_code", "on_success_action", "on_success_step_id",
            "on_fail_action", "on_fail_step_id", "retry_attempts", "retry_interval", "os_run_priority", "flags", "proxy_id" };

        public override void Register(Server server)
        {
            server.Catalog.Tables["sysjobsteps"].Columns.Add("proxy_id", typeof(int));
            Msdb.Rows(server.Catalog, "sysservers", new object[] { 0, server.ServerName, 1 });
            server.Procedure("sp_help_jobstep", Help);
            server.Procedure("sp_update_jobstep", Update);
            server.Procedure("sp_delete_jobstep", Delete);
            server.Statement("SELECT subsystem FROM msdb.dbo.syssubsystems ORDER BY subsystem_id",
                c => c.Select(c.Catalog.Tables["syssubsystems"], c.Catalog.Tables["syssubsystems"].Select("", "subsystem_id"), "subsystem"));
            server.Statement("SELECT srvname FROM master.dbo.sysservers WHERE srvid <> 0 ORDER BY srvname",
                c => c.Select(c.Catalog.Tables["sysservers"], c.Catalog.Tables["sysservers"].Select("srvid <> 0", "srvname"), "srvname"));
            // The statement's WHERE on issqluser and isntuser is not applied. Users returns every
            // database_users row whose database_name matches the session's database (compared
            // case-insensitively), whereas SQL Server filters sysusers by those two flags.
            server.Statement("SELECT name FROM dbo.sysusers WHERE issqluser = 1 OR isntuser = 1 ORDER BY name", Users);
            server.Pattern(@"^use\s+\[((?:[^\]]|\]\])+)\]$", Use);
            server.Pattern(@"^SET\s+PARSEONLY\s+ON\s*;.*\nSET\s+PARSEONLY\s+OFF$", Parse);
        }

        static void Users(Call c)
        {
            DataTable users = c.Catalog.Tables["database_users"];
            c.Select(users, users.Rows.Cast<DataRow>()
                .Where(r => string.Equals((string)r["database_name"], c.Database, StringComparison.OrdinalIgnoreCase))
                .OrderBy(r => (string)r["name"], StringComparer.OrdinalIgnoreCase), "name");
        }

        static void Use(Call c)
        {
            string name = c.Match.Groups[1].Value.Replace("]]", "]");
            DataRow db = JobCore.ByName(c.Catalog, "sysdatabases", name);
            if (db == null)
                throw Call.Error(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
            c.Database = (string)db["name"];
        }

        /// <summary>
        /// Parses the whole batch as SQL Server 2005 would; its first error is the reply, naming a
        /// delimited identifier without its brackets as SQL Server does.
        /// </summary>
        static void Parse(Call c)
        {
            IList<ParseError> errors;
            new TSql90Parser(true).Parse(new StringReader(c.Text), out errors);
            // Only ScriptDom's first error is reported, and always as number 102 with severity 15.
            // SQL Server gives some syntax errors other numbers, such as 156 for an error near a
            // keyword.
            if (errors.Count > 0)
                throw new SqlServerError(102, 15, Regex.Replace(errors[0].Message, @"'\[((?:[^\]]|\]\])*)\]'",
                    m => "'" + m.Groups[1].Value.Replace("]]", "]") + "'")) { Line = errors[0].Line };
        }

        static DataRow Step(Call c, DataRow[] steps)
        {
            int id = c.Int("step_id") ?? 0;
            DataRow step = steps.FirstOrDefault(r => (int)r["step_id"] == id);
            if (step == null) throw JobCore.NotFound("@step_id", id);
            return step;
        }

        static void Help(Call c)
        {
            IEnumerable<DataRow> steps = JobCore.Steps(c.Catalog, JobCore.FindJob(c));
            if (c.Has("step_id"))
                steps = new[] { Step(c, steps.ToArray()) };
            if (c.Has("step_name"))
            {
                steps = steps.Where(r => string.Equals((string)r["step_name"], c.Str("step_name"), StringComparison.OrdinalIgnoreCase)).ToArray();
                if (!steps.Any()) throw JobCore.NotFound("@step_name", c.Str("step_name"));
            }
            c.Select(c.Catalog.Tables["sysjobsteps"], steps, StepColumns);
        }

        /// <summary>Changes only the parameters passed; the step id stays.</summary>
        static void Update(Call c)
        {
            DataRow job = JobCore.FindJob(c);
            DataRow[] steps = JobCore.Steps(c.Catalog, job);
            DataRow step = Step(c, steps);
            string name = c.Str("step_name");
            if (name != null && steps.Any(r => r != step && string.Equals((string)r["step_name"], name, StringComparison.OrdinalIgnoreCase)))
                throw Call.Error(14261, "The specified @step_name ('" + name + "') already exists.");
            Func<string, object> value = col => c.Has(col) ? (Texts.Contains(col) && c.Str(col) == "" ? DBNull.Value : c[col]) : step[col];
            Func<string, int> number = col => Convert.ToInt32(value(col));
            JobCore.VerifyStep(c, (string)value("subsystem"), value("database_name") as string, (int)step["step_id"],
                number("on_success_action"), number("on_success_step_id"), number("on_fail_action"), number("on_fail_step_id"));
            foreach (string col in Texts.Concat(Numbers).Concat(new[] { "step_name", "subsystem" }))
                step[col] = value(col);
            JobCore.Touch(job);
        }

        /// <summary>
        /// Removes a step (all of them for step 0); later steps move down one and the go-to
        /// references follow them, those to the removed step become quit actions.
        /// </summary>
        static void Delete(Call c)
        {
            DataRow job = JobCore.FindJob(c);
            DataRow[] steps = JobCore.Steps(c.Catalog, job);
            int id = c.Int("step_id") ?? -1;
            DataTable table = c.Catalog.Tables["sysjobsteps"];
            if (id == 0)
            {
                foreach (DataRow s in steps) table.Rows.Remove(s);
                job["start_step_id"] = 1;
                JobCore.Touch(job);
                return;
            }
            DataRow step = Step(c, steps);
            table.Rows.Remove(step);
            foreach (DataRow s in steps.Where(r => r != step))
            {
                if ((int)s["step_id"] > id) s["step_id"] = (int)s["step_id"] - 1;
                Unlink(s, "on_success", id, 1);
                Unlink(s, "on_fail", id, 2);
            }
            int start = (int)job["start_step_id"];
            job["start_step_id"] = start > id ? start - 1 : start > steps.Length - 1 ? 1 : start;
            JobCore.Touch(job);
        }

        static void Unlink(DataRow s, string action, int id, int quit)
        {
            int target = (int)s[action + "_step_id"];
            if (target > id) s[action + "_step_id"] = target - 1;
            else if (target == id)
            {
                s[action + "_step_id"] = 0;
                if ((int)s[action + "_action"] == 4) s[action + "_action"] = quit;
            }
        }
    }
}
