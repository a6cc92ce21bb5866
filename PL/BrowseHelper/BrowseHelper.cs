using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.BrowseHelper
{
	/// <summary>
	/// The file system of the server a connection points at: its drives, folders and files. Folders
	/// are renamed and deleted by master's sqlnsjm_rename_folder and sqlnsjm_delete_folder.
	/// </summary>
	public class BrowseHelper
	{
		private SqlConnection m_con;

		public BrowseHelper(SqlConnection connection)
		{
			m_con = connection;
		}

		/// <summary>
		/// The server's fixed drives as roots, e.g. "C:\".
		/// </summary>
		public string[] MediaList
		{
			get
			{
				ArrayList drives = new ArrayList();
				foreach (object[] row in Read(new SqlCommand("master.dbo.xp_fixeddrives", m_con)))
				{
					drives.Add(row[0] + @":\");
				}
				return (string[])drives.ToArray(typeof(string));
			}
		}

		/// <summary>
		/// The names of the folders in a folder (a drive may be given as "C:").
		/// </summary>
		public string[] BrowseFolderForDirs(string path)
		{
			return Names(path, false);
		}

		/// <summary>
		/// The names of the files in a folder.
		/// </summary>
		public string[] BrowseFolderForFiles(string path)
		{
			return Names(path, true);
		}

		/// <summary>
		/// Creates a folder, with the missing folders above it.
		/// </summary>
		public void CreateDir(string fullPath)
		{
			new ProcedureCall("master.dbo.xp_create_subdir").Add("@path", fullPath).Run(m_con);
		}

		/// <summary>
		/// Gives a folder a new name in the same parent folder.
		/// </summary>
		public void RenameDir(string fullPath, string newName)
		{
			new ProcedureCall("master.dbo.sqlnsjm_rename_folder").Add("@path", fullPath).Add("@new_name", newName).Run(m_con);
		}

		/// <summary>
		/// Deletes an empty folder.
		/// </summary>
		public void DeleteDir(string fullPath)
		{
			new ProcedureCall("master.dbo.sqlnsjm_delete_folder").Add("@path", fullPath).Run(m_con);
		}

		private string[] Names(string path, bool files)
		{
			SqlCommand cmd = new SqlCommand("master.dbo.xp_dirtree", m_con);
			cmd.Parameters.AddWithValue("@path", path.EndsWith(":") ? path + @"\" : path);
			cmd.Parameters.AddWithValue("@depth", 1);
			cmd.Parameters.AddWithValue("@file", 1);
			ArrayList names = new ArrayList();
			foreach (object[] row in Read(cmd))
			{
				if (Convert.ToInt32(row[2]) == (files ? 1 : 0))
				{
					names.Add(row[0]);
				}
			}
			return (string[])names.ToArray(typeof(string));
		}

		/// <summary>
		/// The rows of a procedure's result.
		/// </summary>
		private ArrayList Read(SqlCommand cmd)
		{
			cmd.CommandType = CommandType.StoredProcedure;
			ArrayList rows = new ArrayList();
			bool opened = ADOHelper.Open(m_con);
			try
			{
				using (SqlDataReader r = cmd.ExecuteReader())
				{
					while (r.Read())
					{
						object[] row = new object[r.FieldCount];
						r.GetValues(row);
						rows.Add(row);
					}
				}
			}
			finally
			{
				if (opened)
				{
					m_con.Close();
				}
			}
			return rows;
		}
	}
}
