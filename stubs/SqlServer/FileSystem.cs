// Stand-in SQL Server: the server's file system, mapped onto Server.FilesRoot of this machine: each
// one-letter sub-folder of it is a drive (FilesRoot/C is C:\). Folders are really created, renamed
// and deleted there. SQL Server has no procedure to rename or delete a folder, so the two that do it
// here are the ones the business layer would have installed in master: sqlnsjm_rename_folder and
// sqlnsjm_delete_folder.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace StandIn.SqlServer
{
    class FileSystem : Module
    {
        public override void Register(Server server)
        {
            server.Procedure("xp_fixeddrives", FixedDrives);
            server.Procedure("xp_dirtree", DirTree);
            server.Procedure("xp_create_subdir", c => CreateSubdir(c, Map(c, c.Str("path"))));
            server.Procedure("sqlnsjm_rename_folder", Rename);
            server.Procedure("sqlnsjm_delete_folder", Delete);
        }

        /// <summary>The drive letters; a missing root is created with drive C.</summary>
        static string[] Drives(Call c)
        {
            if (!Directory.Exists(c.Server.FilesRoot)) Directory.CreateDirectory(Path.Combine(c.Server.FilesRoot, "C"));
            return Directory.GetDirectories(c.Server.FilesRoot).Select(Path.GetFileName)
                .Where(n => n.Length == 1 && char.IsLetter(n[0])).OrderBy(n => n).ToArray();
        }

        /// <summary>An operating-system error as an extended procedure reports it.</summary>
        static SqlServerError Failed(Call c, int code, string text)
        {
            return Call.Error(22048, c.Procedure.Substring(c.Procedure.LastIndexOf('.') + 1) + "() returned error " + code + ", '" + text + "'");
        }

        /// <summary>The folder of this machine that a server path (C:\dir\sub) names.</summary>
        static string Map(Call c, string path)
        {
            Match m = Regex.Match(path ?? "", @"^([A-Za-z]):(\\.*)?$");
            if (!m.Success) throw Failed(c, 123, "The filename, directory name, or volume label syntax is incorrect.");
            string drive = Drives(c).FirstOrDefault(d => d.Equals(m.Groups[1].Value, StringComparison.OrdinalIgnoreCase));
            if (drive == null) throw Failed(c, 15, "The system cannot find the drive specified.");
            string top = Path.GetFullPath(Path.Combine(c.Server.FilesRoot, drive));
            string[] parts = m.Groups[2].Value.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            string full = Path.GetFullPath(Path.Combine(new[] { top }.Concat(parts).ToArray()));
            if (full != top && !full.StartsWith(top + Path.DirectorySeparatorChar)) throw Failed(c, 5, "Access is denied.");
            return full;
        }

        static void FixedDrives(Call c)
        {
            ResultSet rs = new ResultSet().Column("drive", typeof(string)).Column("MB free", typeof(int));
            long free = 0;
            try { free = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(c.Server.FilesRoot))).AvailableFreeSpace / 1048576; }
            catch (Exception) { }
            foreach (string d in Drives(c)) rs.Row(d.ToUpperInvariant(), (int)Math.Min(free, int.MaxValue));
            c.Select(rs);
        }

        /// <summary>xp_dirtree @path, @depth (0 = all levels), @file: the folders (and files) under a path.</summary>
        static void DirTree(Call c)
        {
            string dir = Map(c, c.Str("path"));
            bool files = (c.Int("file") ?? 0) != 0;
            ResultSet rs = new ResultSet().Column("subdirectory", typeof(string)).Column("depth", typeof(int));
            if (files) rs.Column("file", typeof(int));
            List(rs, dir, 1, c.Int("depth") ?? 0, files);
            c.Select(rs);
        }

        static void List(ResultSet rs, string dir, int depth, int max, bool files)
        {
            if (!Directory.Exists(dir)) return;
            foreach (string d in Directory.GetDirectories(dir).OrderBy(n => n, StringComparer.OrdinalIgnoreCase))
            {
                rs.Rows.Add(files ? new object[] { Path.GetFileName(d), depth, 0 } : new object[] { Path.GetFileName(d), depth });
                if (max == 0 || depth < max) List(rs, d, depth + 1, max, files);
            }
            if (files)
                foreach (string f in Directory.GetFiles(dir).OrderBy(n => n, StringComparer.OrdinalIgnoreCase))
                    rs.Rows.Add(new object[] { Path.GetFileName(f), depth, 1 });
        }

        static void CreateSubdir(Call c, string dir)
        {
            if (File.Exists(dir)) throw Failed(c, 183, "Cannot create a file when that file already exists.");
            Directory.CreateDirectory(dir);
        }

        /// <summary>A folder that exists and is not a drive's root.</summary>
        static string Folder(Call c)
        {
            string dir = Map(c, c.Str("path"));
            if (!Directory.Exists(dir)) throw Failed(c, 3, "The system cannot find the path specified.");
            if (Path.GetDirectoryName(dir) == Path.GetFullPath(c.Server.FilesRoot).TrimEnd(Path.DirectorySeparatorChar)) throw Failed(c, 5, "Access is denied.");
            return dir;
        }

        /// <summary>sqlnsjm_rename_folder @path, @new_name: gives a folder a new name in the same parent.</summary>
        static void Rename(Call c)
        {
            string dir = Folder(c), name = c.Str("new_name") ?? "";
            if (name.Trim('.', ' ') == "" || name.IndexOfAny(@"\/:*?""<>|".ToCharArray()) >= 0)
                throw Failed(c, 123, "The filename, directory name, or volume label syntax is incorrect.");
            string target = Path.Combine(Path.GetDirectoryName(dir), name);
            if (Directory.Exists(target) || File.Exists(target)) throw Failed(c, 183, "Cannot create a file when that file already exists.");
            Directory.Move(dir, target);
        }

        /// <summary>sqlnsjm_delete_folder @path: deletes an empty folder, as RD does.</summary>
        static void Delete(Call c)
        {
            string dir = Folder(c);
            if (Directory.EnumerateFileSystemEntries(dir).Any()) throw Failed(c, 145, "The directory is not empty.");
            Directory.Delete(dir);
        }
    }
}
