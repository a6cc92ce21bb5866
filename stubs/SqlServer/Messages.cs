// Stand-in SQL Server: master's error messages (sys.messages) and languages (sys.syslanguages), their
// search, and sp_addmessage, sp_altermessage and sp_dropmessage with SQL Server's rules.
using System;
using System.Data;
using System.Linq;

namespace StandIn.SqlServer
{
    class Messages : Module
    {
        const int English = 1033;

        public override void Register(Server server)
        {
            DataSet c = server.Catalog;
            // Only six languages are seeded, while SQL Server's syslanguages lists more than
            // thirty, so any other @lang name fails in Language with error 15033.
            Msdb.Rows(c, "syslanguages",
                new object[] { 0, 1033, "us_english", "English" }, new object[] { 1, 1031, "Deutsch", "German" },
                new object[] { 2, 1036, "Français", "French" }, new object[] { 3, 1041, "日本語", "Japanese" },
                new object[] { 5, 3082, "Español", "Spanish" }, new object[] { 6, 1040, "Italiano", "Italian" });
            Msdb.Rows(c, "sysmessages",
                new object[] { 208, English, 16, 0, "Invalid object name '%.*ls'." },
                new object[] { 547, English, 16, 0, "The %ls statement conflicted with the %ls constraint \"%.*ls\". The conflict occurred in database \"%.*ls\", table \"%.*ls\"%ls%.*ls%ls." },
                new object[] { 823, English, 24, 1, "The operating system returned error %ls to SQL Server during a %S_MSG at offset %#016I64x in file '%ls'." },
                new object[] { 1105, English, 17, 1, "Could not allocate space for object '%.*ls'%.*ls in database '%.*ls' because the '%.*ls' filegroup is full." },
                new object[] { 1205, English, 13, 0, "Transaction (Process ID %d) was deadlocked on %.*ls resources with another process and has been chosen as the deadlock victim. Rerun the transaction." },
                new object[] { 2627, English, 14, 0, "Violation of %ls constraint '%.*ls'. Cannot insert duplicate key in object '%.*ls'." },
                new object[] { 2812, English, 16, 0, "Could not find stored procedure '%.*ls'." },
                new object[] { 8134, English, 16, 0, "Divide by zero error encountered." },
                new object[] { 8134, 1031, 16, 0, "Fehler aufgrund einer Division durch Null." },
                new object[] { 8134, 1036, 16, 0, "Erreur de division par zéro." },
                new object[] { 9002, English, 17, 1, "The transaction log for database '%.*ls' is full." },
                new object[] { 14262, English, 16, 0, "The specified %s ('%s') does not exist." },
                new object[] { 18456, English, 14, 1, "Login failed for user '%.*ls'.%.*ls" },
                new object[] { 50000, English, 16, 0, "%.*ls" });
            server.Statement(SearchText, Search);
            server.Statement("SELECT name FROM sys.syslanguages ORDER BY langid",
                x => x.Select(x.Catalog.Tables["syslanguages"], x.Catalog.Tables["syslanguages"].Select("", "langid"), "name"));
            server.Procedure("sp_addmessage", Add);
            server.Procedure("sp_altermessage", Alter);
            server.Procedure("sp_dropmessage", Drop);
        }

        public const string SearchText =
            "SELECT m.message_id, m.severity, l.name, m.is_event_logged, m.text " +
            "FROM sys.messages AS m JOIN sys.syslanguages AS l ON l.lcid = m.language_id " +
            "WHERE (@number IS NULL OR m.message_id = @number) " +
            "AND (@severities IS NULL OR POWER(2, m.severity) & @severities <> 0) " +
            "AND (@text = N'' OR CHARINDEX(@text, m.text) > 0) " +
            "AND (@logged = 0 OR m.is_event_logged = 1 OR m.severity > 18) " +
            "AND (@user = 0 OR m.message_id > 50000) " +
            "ORDER BY m.message_id, l.name";

        static void Search(Call c)
        {
            int? number = c.Int("number"), severities = c.Int("severities");
            string text = c.Str("text") ?? "";
            bool logged = Convert.ToBoolean(c["logged"]), user = Convert.ToBoolean(c["user"]);
            DataTable langs = c.Catalog.Tables["syslanguages"];
            ResultSet rs = new ResultSet().Column("message_id", typeof(int)).Column("severity", typeof(byte))
                .Column("name", typeof(string)).Column("is_event_logged", typeof(bool)).Column("text", typeof(string));
            var rows = from DataRow m in c.Catalog.Tables["sysmessages"].Rows
                       join DataRow l in langs.Rows on m["language_id"] equals l["lcid"]
                       let id = (int)m["message_id"]
                       let sev = (int)m["severity"]
                       where (number == null || id == number)
                           && (severities == null || ((1 << sev) & severities) != 0)
                           && (text == "" || ((string)m["text"]).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                           && (!logged || (int)m["is_event_logged"] == 1 || sev > 18)
                           && (!user || id > 50000)
                       orderby id, (string)l["name"]
                       select new object[] { id, (byte)sev, l["name"], (int)m["is_event_logged"] == 1, m["text"] };
            rs.Rows.AddRange(rows);
            c.Select(rs);
        }

        /// <summary>The language named by @lang (name or alias), the session's when it is NULL.</summary>
        static int Language(Call c)
        {
            string name = c.Str("lang") ?? c.Language;
            DataRow l = JobCore.ByName(c.Catalog, "syslanguages", name) ?? JobCore.ByName(c.Catalog, "syslanguages", name, "alias");
            if (l == null) throw Call.Error(15033, "'" + name + "' is not a valid official language name.");
            return (int)l["lcid"];
        }

        static DataRow[] Versions(Call c, int number)
        {
            return c.Catalog.Tables["sysmessages"].Rows.Cast<DataRow>().Where(r => (int)r["message_id"] == number).ToArray();
        }

        static string LanguageName(Call c, int lcid)
        {
            return (string)c.Catalog.Tables["syslanguages"].Rows.Cast<DataRow>().First(r => (int)r["lcid"] == lcid)["name"];
        }

        /// <summary>A 'true'/'false' argument as 1/0, null when it is not passed.</summary>
        static int? Flag(Call c, string name, int error, string message)
        {
            string v = c.Str(name);
            if (v == null) return null;
            if (v.Equals("true", StringComparison.OrdinalIgnoreCase)) return 1;
            if (v.Equals("false", StringComparison.OrdinalIgnoreCase)) return 0;
            throw Call.Error(error, message);
        }

        static void Add(Call c)
        {
            int number = c.Int("msgnum") ?? 0, severity = c.Int("severity") ?? 0;
            if (number <= 50000) throw Call.Error(15040, "User-defined error messages must have an ID greater than 50000.");
            // No role check is made, so any caller may add severities 19 to 25, which SQL Server
            // allows only to members of the sysadmin role.
            if (severity < 1 || severity > 25) throw Call.Error(15041, "User-defined error messages must have a severity level between 1 and 25.");
            int lang = Language(c);
            int? log = Flag(c, "with_log", 15271, "Invalid @with_log parameter value. Valid values are 'true' or 'false'.");
            DataRow[] versions = Versions(c, number);
            DataRow row = versions.FirstOrDefault(r => (int)r["language_id"] == lang);
            DataRow english = versions.FirstOrDefault(r => (int)r["language_id"] == English);
            if (row != null && !"replace".Equals(c.Str("replace"), StringComparison.OrdinalIgnoreCase))
                throw Call.Error(15043, "You must specify 'REPLACE' to overwrite an existing message.");
            if (lang != English && english == null)
                throw Call.Error(15279, "You must add the us_english version of this message before you can add the '" + LanguageName(c, lang) + "' version.");
            if (lang != English && (int)english["severity"] != severity)
                throw Call.Error(15304, "The severity level of the '" + LanguageName(c, lang) + "' version of this message must be the same as the severity level (" + english["severity"] + ") of the us_english version.");
            if (row == null)
                row = c.Catalog.Tables["sysmessages"].Rows.Add(number, lang, severity, english == null ? 0 : english["is_event_logged"], "");
            // The text is stored at any length, whereas SQL Server's @msgtext is nvarchar(255).
            row["text"] = c.Str("msgtext") ?? "";
            // Replacing the us_english version sets the severity of every language version.
            foreach (DataRow r in lang == English ? Versions(c, number) : new[] { row })
                r["severity"] = severity;
            if (log != null)
                foreach (DataRow r in Versions(c, number)) r["is_event_logged"] = log.Value;
        }

        static void Alter(Call c)
        {
            int number = c.Int("message_id") ?? 0;
            string parameter = c.Str("parameter");
            if (parameter != null && !parameter.Equals("WITH_LOG", StringComparison.OrdinalIgnoreCase))
                throw Call.Error(15600, "An invalid parameter or option was specified for procedure 'sp_altermessage'.");
            int? log = Flag(c, "parameter_value", 15600, "An invalid parameter or option was specified for procedure 'sp_altermessage'.");
            DataRow[] versions = Versions(c, number);
            if (versions.Length == 0) throw Call.Error(15179, "Message number " + number + " does not exist.");
            if (log != null)
                foreach (DataRow r in versions) r["is_event_logged"] = log.Value;
        }

        static void Drop(Call c)
        {
            int number = c.Int("msgnum") ?? 0;
            if (number <= 50000) throw Call.Error(15178, "Cannot drop a message with an ID less than 50,000.");
            DataRow[] versions = Versions(c, number);
            if (!"all".Equals(c.Str("lang"), StringComparison.OrdinalIgnoreCase))
            {
                int lang = Language(c);
                versions = versions.Where(r => (int)r["language_id"] == lang).ToArray();
                if (lang == English && Versions(c, number).Length > 1)
                    throw Call.Error(15280, "All localized versions of this message must be dropped before the us_english version can be dropped.");
            }
            if (versions.Length == 0) throw Call.Error(15179, "Message number " + number + " does not exist.");
            foreach (DataRow r in versions) c.Catalog.Tables["sysmessages"].Rows.Remove(r);
        }
    }
}
