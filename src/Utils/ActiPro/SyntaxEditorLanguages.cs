/*
 * Provides SyntaxEditor highlighting languages for SQL, VBScript and JScript. Each public property
 * loads its language from an XML definition embedded in the assembly on first read, then keeps it
 * in a static field so later reads reuse the same object.
 */
using System;
using System.IO;
using System.Reflection;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.ActiPro
{
	/// <summary>
	/// Summary description for SyntaxEditorLanguages.
	/// </summary>
	internal class SyntaxEditorLanguages
	{
		[Flags()]
		private enum Language
		{
			SQL = 1,
			VBScript = 2,
			JScript = 4,
		}

		private static SyntaxLanguage m_sql;
		private static SyntaxLanguage m_jscript;
		private static SyntaxLanguage m_vbscript;

		public static SyntaxLanguage SQLLanguage
		{
			get
			{
				// The first read loads the definition; each later read returns the cached
				// instance.
				if (m_sql == null)
				{
					m_sql = GetLanguage(Language.SQL);
				}
				return m_sql;
			}
		}

		public static SyntaxLanguage VBScriptLanguage
		{
			get
			{
				if (m_vbscript == null)
				{
					m_vbscript = GetLanguage(Language.VBScript);
				}
				return m_vbscript;
			}
		}

		public static SyntaxLanguage JScriptLanguage
		{
			get
			{
				if (m_jscript == null)
				{
					m_jscript = GetLanguage(Language.JScript);
				}
				return m_jscript;
			}
		}

		private static SyntaxLanguage GetLanguage(Language Lang)
		{
			
			// The manifest resource name is this namespace prefix plus the definition file name
			// chosen by the requested language.
			string filePath = "Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.ActiPro.Languages." ;
			if (Lang == Language.SQL)
			{
				filePath += "ActiproSoftware.SQL.xml";
			}
			else if (Lang == Language.VBScript)
			{
				filePath += "ActiproSoftware.VBScript.xml";
			}
			else if (Lang == Language.JScript)
			{
				filePath += "ActiproSoftware.JScript.xml";
			}
			// The stream is disposed as soon as LoadFromXml returns, so the language is fully read
			// before then.
			using (Stream myFileStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(filePath))
			{
				return DynamicSyntaxLanguage.LoadFromXml(myFileStream,0);
			}
		}
	}
}
