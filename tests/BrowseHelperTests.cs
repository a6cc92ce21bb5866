using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.BrowseHelper;
using Xunit;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Tests
{
	public class BrowseHelperTests : IDisposable
	{
		private readonly StandIn m_s = new StandIn();
		private readonly string m_root = Path.Combine(Path.GetTempPath(), "browse-" + Guid.NewGuid().ToString("N"));

		public BrowseHelperTests()
		{
			m_s.Server.FilesRoot = Path.Combine(m_root, "server");
			Directory.CreateDirectory(Path.Combine(m_root, "server", "D"));
			Directory.CreateDirectory(Path.Combine(m_root, "server", "C", "Backup"));
			File.WriteAllText(Path.Combine(m_root, "server", "C", "Backup", "full.bak"), "x");
		}

		public void Dispose()
		{
			m_s.Dispose();
			Directory.Delete(m_root, true);
		}

		private string Local(string path)
		{
			return Path.Combine(m_root, "server", "C", path);
		}

		[Fact]
		public void DrivesFoldersAndFilesAreListedAndFoldersReallyCreatedRenamedAndDeleted()
		{
			using (SqlConnection con = m_s.Connection())
			{
				BrowseHelper b = new BrowseHelper(con);
				Assert.Equal(new[] { @"C:\", @"D:\" }, b.MediaList);
				Assert.Equal(new[] { "Backup" }, b.BrowseFolderForDirs("C:"));
				Assert.Equal(new[] { "full.bak" }, b.BrowseFolderForFiles(@"C:\Backup"));
				Assert.Empty(b.BrowseFolderForDirs(@"C:\Backup"));

				b.CreateDir(@"C:\Backup\New Folder");
				Assert.True(Directory.Exists(Local("Backup/New Folder")));
				b.RenameDir(@"C:\Backup\New Folder", "Daily");
				Assert.Equal(new[] { "Daily" }, b.BrowseFolderForDirs(@"C:\Backup"));
				Assert.False(Directory.Exists(Local("Backup/New Folder")));
				b.DeleteDir(@"C:\Backup\Daily");
				Assert.False(Directory.Exists(Local("Backup/Daily")));
				Assert.Equal(ConnectionState.Closed, con.State);
			}
		}

		private static void Refused(Action a, int osError)
		{
			Assert.Contains("returned error " + osError + ",", Assert.Throws<SqlException>(a).Message);
		}

		[Fact]
		public void PathsOutsideTheDrivesDriveRootsAndUnsafeChangesAreRefused()
		{
			using (SqlConnection con = m_s.Connection())
			{
				BrowseHelper b = new BrowseHelper(con);
				Refused(() => b.CreateDir(@"C:\..\..\outside"), 5);
				Assert.False(Directory.Exists(Path.Combine(m_root, "outside")));
				Refused(() => b.BrowseFolderForDirs("E:"), 15);
				Refused(() => b.BrowseFolderForDirs(@"\\server\share"), 123);
				Refused(() => b.RenameDir("C:", "X"), 5);
				Refused(() => b.DeleteDir(@"D:\"), 5);
				Refused(() => b.RenameDir(@"C:\Backup", @"..\Moved"), 123);
				Refused(() => b.RenameDir(@"C:\Missing", "Other"), 3);
				b.CreateDir(@"C:\Other");
				Refused(() => b.RenameDir(@"C:\Backup", "Other"), 183);
				Refused(() => b.DeleteDir(@"C:\Backup"), 145);
				Assert.True(File.Exists(Local("Backup/full.bak")));
				Assert.True(Directory.Exists(Path.Combine(m_root, "server", "D")));
			}
		}
	}
}
