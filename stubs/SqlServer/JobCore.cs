// Stand-in SQL Server: msdb's procedures that create a job, target it at a server and add its steps,
// with the lookups that the other job procedures share.
using System;
using System.Data;
using System.Linq;

namespace StandIn.SqlServer
{
    public class JobCore : Module
    {
        public override void Register(Server server)
        {
            server.Procedure("sp_add_job", AddJob);
            server.Procedure("sp_add_jobserver", AddJobServer);
            server.Procedure("sp_add_jobstep", AddJobStep);
        }

        public static SqlServerError NotFound(string parameter, object value)
        {
            return Call.Error(14262, "The specified " + parameter + " ('" + value + "') does not exist.");
        }

        /// <summary>The job named by @job_id or @job_name.</summary>
        public static DataRow FindJob(Call c)
        {
            DataTable jobs = c.Catalog.Tables["sysjobs"];
            DataRow job = c.Has("job_id")
                ? jobs.Rows.Cast<DataRow>().FirstOrDefault(r => r["job_id"].Equals(c["job_id"]))
                : JobByName(c.Catalog, c.Str("job_name"));
            if (job == null)
                throw c.Has("job_id") ? NotFound("@job_id", c["job_id"]) : NotFound("@job_name", c.Str("job_name"));
            return job;
        }

        public static DataRow JobByName(DataSet catalog, string name)
        {
            return catalog.Tables["sysjobs"].Rows.Cast<DataRow>().FirstOrDefault(r => string.Equals((string)r["name"], name, StringComparison.OrdinalIgnoreCase));
        }

        public static DataRow ByName(DataSet catalog, string table, string name, string column = "name")
        {
            return catalog.Tables[table].Rows.Cast<DataRow>().FirstOrDefault(r => string.Equals(r[column] as string, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The id of the operator named by a parameter, 0 when it is not passed.</summary>
        public static int OperatorId(Call c, string parameter)
        {
            string name = c.Str(parameter);
            if (string.IsNullOrEmpty(name)) return 0;
            DataRow op = ByName(c.Catalog, "sysoperators", name);
            if (op == null) throw NotFound("@" + parameter, name);
            return (int)op["id"];
        }

        public static void Touch(DataRow job)
        {
            job["date_modified"] = DateTime.Now;
            job["version_number"] = (int)job["version_number"] + 1;
        }

        /// <summary>
        /// No role is checked in this stub, while SQL Server lets only sysadmin members and holders
        /// of the SQL Server Agent roles in msdb add jobs.
        /// </summary>
        static void AddJob(Call c)
        {
            string name = c.Str("job_name");
            if (JobByName(c.Catalog, name) != null)
                throw Call.Error(14261, "The specified @job_name ('" + name + "') already exists.");
            DataRow category = c.Has("category_name")
                ? c.Catalog.Tables["syscategories"].Rows.Cast<DataRow>().FirstOrDefault(r => (int)r["category_class"] == 1 && string.Equals((string)r["name"], c.Str("category_name"), StringComparison.OrdinalIgnoreCase))
                : c.Catalog.Tables["syscategories"].Rows.Cast<DataRow>().First(r => (int)r["category_id"] == (c.Int("category_id") ?? 0));
            if (category == null) throw NotFound("@category_name", c.Str("category_name"));
            string owner = c.Str("owner_login_name") ?? c.Login;
            if (ByName(c.Catalog, "syslogins", owner) == null) throw NotFound("@owner_login_name", owner);
            Guid id = Guid.NewGuid();
            c.Catalog.Tables["sysjobs"].Rows.Add(id, c.Str("originating_server") ?? c.Server.ServerName, name,
                c.Int("enabled") ?? 1, c.Str("description") ?? "No description available.", c.Int("start_step_id") ?? 1,
                category["category_id"], owner, c.Int("notify_level_eventlog") ?? 2, c.Int("notify_level_email") ?? 0,
                c.Int("notify_level_netsend") ?? 0, c.Int("notify_level_page") ?? 0,
                OperatorId(c, "notify_email_operator_name"), OperatorId(c, "notify_netsend_operator_name"),
                OperatorId(c, "notify_page_operator_name"), c.Int("delete_level") ?? 0, DateTime.Now, DateTime.Now, 1);
            c.Output("job_id", id);
        }

        static void AddJobServer(Call c)
        {
            DataRow job = FindJob(c);
            // This stub accepts only the local server, while SQL Server can also target a job at a
            // target server in a multiserver setup.
            string target = c.Str("server_name") ?? "(local)";
            if (target != "(local)" && !string.Equals(target, c.Server.ServerName, StringComparison.OrdinalIgnoreCase))
                throw NotFound("@server_name", target);
            DataTable servers = c.Catalog.Tables["sysjobservers"];
            if (servers.Rows.Cast<DataRow>().Any(r => r["job_id"].Equals(job["job_id"])))
                throw Call.Error(14269, "Job '" + job["name"] + "' is already targeted at server '" + c.Server.ServerName + "'.");
            servers.Rows.Add(job["job_id"], 0, 5, null, 0, 0, 0);
        }

        public static DataRow[] Steps(DataSet catalog, DataRow job)
        {
            return catalog.Tables["sysjobsteps"].Rows.Cast<DataRow>().Where(r => r["job_id"].Equals(job["job_id"])).OrderBy(r => (int)r["step_id"]).ToArray();
        }

        /// <summary>Checks a step's subsystem, database and actions as sp_add_jobstep and sp_update_jobstep do.</summary>
        public static void VerifyStep(Call c, string subsystem, string database, int stepId, int successAction, int successStep, int failAction, int failStep)
        {
            if (!subsystem.Equals("TSQL", StringComparison.OrdinalIgnoreCase) && ByName(c.Catalog, "syssubsystems", subsystem, "subsystem") == null)
                throw Call.Error(14234, "The specified '@subsystem' is invalid (valid values are returned by sp_enum_sqlagent_subsystems).");
            // Only a T-SQL step names a database here; ActiveScripting keeps its language in database_name.
            if (subsystem.Equals("TSQL", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(database) && ByName(c.Catalog, "sysdatabases", database) == null)
                throw NotFound("@database_name", database);
            if (successAction < 1 || successAction > 4)
                throw Call.Error(14266, "The specified '@on_success_action' is invalid (valid values are: 1, 2, 3, 4).");
            if (failAction < 1 || failAction > 4)
                throw Call.Error(14266, "The specified '@on_fail_action' is invalid (valid values are: 1, 2, 3, 4).");
            if ((successAction == 4 && successStep == stepId) || (failAction == 4 && failStep == stepId))
                throw Call.Error(14235, "The specified '@on_success_step_id' or '@on_fail_step_id' is the step itself.");
        }

        static void AddJobStep(Call c)
        {
            DataRow job = FindJob(c);
            DataRow[] steps = Steps(c.Catalog, job);
            int stepId = c.Int("step_id") ?? steps.Length + 1;
            if (stepId < 1 || stepId > steps.Length + 1)
                throw Call.Error(14266, "The specified '@step_id' is invalid (valid values are: 1.." + (steps.Length + 1) + ").");
            string name = c.Str("step_name");
            if (steps.Any(r => string.Equals((string)r["step_name"], name, StringComparison.OrdinalIgnoreCase)))
                throw Call.Error(14261, "The specified @step_name ('" + name + "') already exists.");
            string subsystem = c.Str("subsystem") ?? "TSQL";
            int successAction = c.Int("on_success_action") ?? 1, failAction = c.Int("on_fail_action") ?? 2;
            int successStep = c.Int("on_success_step_id") ?? 0, failStep = c.Int("on_fail_step_id") ?? 0;
            VerifyStep(c, subsystem, c.Str("database_name"), stepId, successAction, successStep, failAction, failStep);
            // Steps from the new id on move up one, and so do the go-to references to them; a step
            // added at the end moves nothing (a reference to its id already meant it).
            foreach (DataRow s in stepId > steps.Length ? new DataRow[0] : steps)
            {
                if ((int)s["step_id"] >= stepId) s["step_id"] = (int)s["step_id"] + 1;
                if ((int)s["on_success_step_id"] >= stepId) s["on_success_step_id"] = (int)s["on_success_step_id"] + 1;
                if ((int)s["on_fail_step_id"] >= stepId) s["on_fail_step_id"] = (int)s["on_fail_step_id"] + 1;
            }
            // @proxy_id and @proxy_name are not read in this stub, while SQL Server runs a step
            // under the proxy they name.
            c.Catalog.Tables["sysjobsteps"].Rows.Add(job["job_id"], stepId, name, subsystem, c.Str("command"),
                c.Int("flags") ?? 0, c.Str("additional_parameters"), c.Int("cmdexec_success_code") ?? 0,
                successAction, successStep, failAction, failStep, c.Str("server"),
                c.Str("database_name") ?? (subsystem.Equals("TSQL", StringComparison.OrdinalIgnoreCase) ? "master" : null),
                c.Str("database_user_name"), c.Int("retry_attempts") ?? 0, c.Int("retry_interval") ?? 0,
                c.Int("os_run_priority") ?? 0, c.Str("output_file_name"), 0, 0, 0, 0, 0);
            Touch(job);
        }
    }
}
