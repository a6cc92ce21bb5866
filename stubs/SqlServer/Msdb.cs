// Stand-in SQL Server: the tables of msdb and master that several parts share, as a fresh server
// has them. Numbers are int, flags and tinyints included.
using System;
using System.Data;
using System.Linq;

namespace StandIn.SqlServer
{
    public static class Msdb
    {
        public static void Create(DataSet c)
        {
            // master
            Table(c, "sysdatabases", "dbid:int", "name");
            Table(c, "database_users", "database_name", "name");
            Table(c, "syslogins", "name", "sysadmin:int", "dbname");
            // sysservers starts with no rows here, while a SQL Server instance lists its own local
            // server with srvid 0.
            Table(c, "sysservers", "srvid:int", "srvname", "isremote:int");
            Table(c, "sysmessages", "message_id:int", "language_id:int", "severity:int", "is_event_logged:int", "text");
            Table(c, "syslanguages", "langid:int", "lcid:int", "name", "alias");
            Table(c, "sysperfinfo", "object_name", "counter_name", "instance_name", "cntr_value:int");
            // msdb
            Table(c, "sysjobs", "job_id:guid", "originating_server", "name", "enabled:int", "description",
                "start_step_id:int", "category_id:int", "owner", "notify_level_eventlog:int", "notify_level_email:int",
                "notify_level_netsend:int", "notify_level_page:int", "notify_email_operator_id:int",
                "notify_netsend_operator_id:int", "notify_page_operator_id:int", "delete_level:int",
                "date_created:datetime", "date_modified:datetime", "version_number:int");
            Table(c, "sysjobservers", "job_id:guid", "server_id:int", "last_run_outcome:int", "last_outcome_message",
                "last_run_date:int", "last_run_time:int", "last_run_duration:int");
            Table(c, "sysjobsteps", "job_id:guid", "step_id:int", "step_name", "subsystem", "command", "flags:int",
                "additional_parameters", "cmdexec_success_code:int", "on_success_action:int", "on_success_step_id:int",
                "on_fail_action:int", "on_fail_step_id:int", "server", "database_name", "database_user_name",
                "retry_attempts:int", "retry_interval:int", "os_run_priority:int", "output_file_name",
                "last_run_outcome:int", "last_run_duration:int", "last_run_retries:int", "last_run_date:int", "last_run_time:int");
            Table(c, "sysschedules", "schedule_id:int", "schedule_uid:guid", "name", "owner", "enabled:int",
                "freq_type:int", "freq_interval:int", "freq_subday_type:int", "freq_subday_interval:int",
                "freq_relative_interval:int", "freq_recurrence_factor:int", "active_start_date:int", "active_end_date:int",
                "active_start_time:int", "active_end_time:int", "date_created:datetime", "date_modified:datetime", "version_number:int");
            Table(c, "sysjobschedules", "schedule_id:int", "job_id:guid", "next_run_date:int", "next_run_time:int");
            Table(c, "syscategories", "category_id:int", "category_class:int", "category_type:int", "name");
            Table(c, "sysjobhistory", "instance_id:int", "job_id:guid", "step_id:int", "step_name", "sql_message_id:int",
                "sql_severity:int", "message", "run_status:int", "run_date:int", "run_time:int", "run_duration:int",
                "operator_id_emailed:int", "operator_id_netsent:int", "operator_id_paged:int", "retries_attempted:int", "server");
            Table(c, "sysoperators", "id:int", "name", "enabled:int", "email_address", "last_email_date:int",
                "last_email_time:int", "pager_address", "last_pager_date:int", "last_pager_time:int",
                "weekday_pager_start_time:int", "weekday_pager_end_time:int", "saturday_pager_start_time:int",
                "saturday_pager_end_time:int", "sunday_pager_start_time:int", "sunday_pager_end_time:int",
                "pager_days:int", "netsend_address", "last_netsend_date:int", "last_netsend_time:int", "category_id:int");
            Table(c, "sysalerts", "id:int", "name", "event_source", "event_category_id:int", "event_id:int",
                "message_id:int", "severity:int", "enabled:int", "delay_between_responses:int", "last_occurrence_date:int",
                "last_occurrence_time:int", "last_response_date:int", "last_response_time:int", "notification_message",
                "include_event_description:int", "database_name", "event_description_keyword", "occurrence_count:int",
                "count_reset_date:int", "count_reset_time:int", "job_id:guid", "has_notification:int", "flags:int",
                "performance_condition", "category_id:int");
            Table(c, "sysnotifications", "alert_id:int", "operator_id:int", "notification_method:int");
            Table(c, "syssubsystems", "subsystem_id:int", "subsystem", "description");

            Rows(c, "sysdatabases", new object[] { 1, "master" }, new object[] { 2, "tempdb" }, new object[] { 3, "model" }, new object[] { 4, "msdb" });
            foreach (string db in new[] { "master", "tempdb", "model", "msdb" })
                Rows(c, "database_users", new object[] { db, "dbo" }, new object[] { db, "guest" });
            Rows(c, "syslogins", new object[] { "sa", 1, "master" });
            Rows(c, "syscategories",
                new object[] { 0, 1, 1, "[Uncategorized (Local)]" }, new object[] { 1, 1, 2, "Jobs from MSX" },
                new object[] { 2, 1, 2, "[Uncategorized (Multi-Server)]" }, new object[] { 3, 1, 1, "Database Maintenance" },
                new object[] { 4, 1, 1, "Web Assistant" }, new object[] { 5, 1, 1, "Full-Text" },
                new object[] { 6, 1, 1, "Log Shipping" }, new object[] { 7, 1, 1, "Database Engine Tuning Advisor" },
                new object[] { 98, 2, 3, "[Uncategorized]" }, new object[] { 99, 3, 3, "[Uncategorized]" });
            string[] subsystems = { "ActiveScripting", "CmdExec", "Snapshot", "LogReader", "Distribution", "Merge",
                "QueueReader", "ANALYSISQUERY", "ANALYSISCOMMAND", "SSIS" };
            for (int i = 0; i < subsystems.Length; i++)
                Rows(c, "syssubsystems", new object[] { i + 1, subsystems[i], subsystems[i] + " subsystem" });
            Rows(c, "sysperfinfo",
                new object[] { "SQLServer:Buffer Manager", "Buffer cache hit ratio", "", 98 },
                new object[] { "SQLServer:Buffer Manager", "Page life expectancy", "", 300 },
                new object[] { "SQLServer:General Statistics", "User Connections", "", 1 },
                new object[] { "SQLServer:Locks", "Lock Waits/sec", "_Total", 0 },
                new object[] { "SQLServer:Locks", "Number of Deadlocks/sec", "_Total", 0 });
            foreach (string db in new[] { "_Total", "master", "tempdb", "model", "msdb" })
                Rows(c, "sysperfinfo", new object[] { "SQLServer:Databases", "Log File(s) Used Size (KB)", db, 512 },
                    new object[] { "SQLServer:Databases", "Percent Log Used", db, 40 });
        }

        /// <summary>Adds a table; a column is "name" (nvarchar) or "name:int|guid|datetime".</summary>
        public static DataTable Table(DataSet c, string name, params string[] columns)
        {
            DataTable t = c.Tables.Add(name);
            foreach (string col in columns)
            {
                string[] p = col.Split(':');
                Type type = p.Length == 1 ? typeof(string) : p[1] == "int" ? typeof(int) : p[1] == "guid" ? typeof(Guid) : typeof(DateTime);
                t.Columns.Add(p[0], type);
            }
            return t;
        }

        public static void Rows(DataSet c, string table, params object[][] rows)
        {
            foreach (object[] r in rows) c.Tables[table].Rows.Add(r);
        }

        /// <summary>The next value of an int id column: one more than the largest.</summary>
        public static int NextId(DataTable t, string column)
        {
            // Deleting the row that holds the largest id lets the next call hand out that id
            // again, which an IDENTITY column in SQL Server does not do.
            return t.Rows.Count == 0 ? 1 : t.Rows.Cast<DataRow>().Max(r => (int)r[column]) + 1;
        }

        /// <summary>msdb's int date (yyyymmdd) and time (hhmmss) of a moment.</summary>
        public static int Date(DateTime d) { return d.Year * 10000 + d.Month * 100 + d.Day; }
        public static int Time(DateTime d) { return d.Hour * 10000 + d.Minute * 100 + d.Second; }
    }
}
