using System.Drawing;
using System.Reflection;
using System.Resources;

namespace Quest.DBAdmin.Common.Sys
{
	/// <summary>
	/// Reads the strings and icons of one resource set of an assembly, for the current UI culture.
	/// Keys are looked up ignoring case.
	/// </summary>
	public class ResourceHelperMUI
	{
		private ResourceManager m_manager;

		/// <param name="asm">Assembly that holds the set.</param>
		/// <param name="manifestName">Manifest name of the set, ending in ".resources".</param>
		public ResourceHelperMUI(Assembly asm, string manifestName)
		{
			if (manifestName.EndsWith(".resources"))
			{
				manifestName = manifestName.Substring(0, manifestName.Length - ".resources".Length);
			}
			m_manager = new ResourceManager(manifestName, asm);
			m_manager.IgnoreCase = true;
		}

		/// <summary>
		/// The string, or the key itself when the set does not hold it.
		/// </summary>
		public string GetResString(string key)
		{
			string s = null;
			try
			{
				s = m_manager.GetString(key);
			}
			catch (MissingManifestResourceException)
			{
			}
			return s ?? key;
		}

		public Icon GetResIcon(string key)
		{
			return (Icon)m_manager.GetObject(key);
		}
	}
}
