/*
 * Checks the syntax of a script without running it. The language is resolved as a COM ProgID and
 * the engine is created from it. A Site object is attached so the engine can report errors, then
 * the text is parsed on an engine that is only initialized. The Site's first recorded error takes
 * precedence over the failure code that the parse call returns. The engine is closed and released
 * whatever the outcome. The interface declarations list their methods in slot order, so calls
 * reach the right entries.
 */
using System;
using System.Runtime.InteropServices;
using EXCEPINFO = System.Runtime.InteropServices.ComTypes.EXCEPINFO;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep
{
	/// <summary>
	/// Checks the syntax of an ActiveX script with the Windows Script engine of its language,
	/// without running it: the code is parsed while the engine is only initialized.
	/// </summary>
	internal static class ActiveScriptParser
	{
		/// <summary>
		/// Returns cannotLoadEngine with error set when the language is null or blank, the ProgID
		/// is unknown, creation throws, or the object lacks IActiveScript or both parse interfaces;
		/// otherwise scriptOK when error ends up "", else scriptSyntaxError.
		/// </summary>
		public static ActiveXParseResult Check(string language, string script, out string error)
		{
			object engine = null;
			string reason = "";
			try
			{
				// Trimming lets padded language names resolve; a blank name gives a null type, so
				// engine stays null and the check below fails.
				Type type = language == null || language.Trim() == String.Empty ? null : Type.GetTypeFromProgID(language.Trim());
				if (type != null)
				{
					engine = Activator.CreateInstance(type);
				}
			}
			catch (Exception e)
			{
				reason = " " + e.Message;
			}
			IActiveScript active = engine as IActiveScript;
			if (active == null || !(engine is IActiveScriptParse32 || engine is IActiveScriptParse64))
			{
				error = "The script engine for the language '" + language + "' cannot be loaded." + reason;
				return ActiveXParseResult.cannotLoadEngine;
			}
			Site site = new Site();
			try
			{
				// The site is attached before InitNew so that parse errors are delivered to
				// OnScriptError.
				active.SetScriptSite(site);
				int hr;
				// A 64-bit process uses the 64-bit parse interface, which has its own GUID; a
				// 32-bit process uses the 32-bit one.
				if (IntPtr.Size == 8)
				{
					IActiveScriptParse64 parse = (IActiveScriptParse64)engine;
					parse.InitNew();
					// No item, context, delimiter, result or exception pointers are passed, and no
					// state change is requested, so the text is only parsed.
					hr = parse.ParseScriptText(script, null, IntPtr.Zero, null, IntPtr.Zero, 0, 0, IntPtr.Zero, IntPtr.Zero);
				}
				else
				{
					IActiveScriptParse32 parse = (IActiveScriptParse32)engine;
					parse.InitNew();
					hr = parse.ParseScriptText(script, null, IntPtr.Zero, null, IntPtr.Zero, 0, 0, IntPtr.Zero, IntPtr.Zero);
				}
				error = site.Error ?? (hr < 0 ? Marshal.GetExceptionForHR(hr).Message : "");
				return error == "" ? ActiveXParseResult.scriptOK : ActiveXParseResult.scriptSyntaxError;
			}
			finally
			{
				// This runs after error and the result are set, and also when a call above throws.
				active.Close();
				Marshal.ReleaseComObject(engine);
			}
		}

		/// <summary>The host side of the engine: it only records the first error.</summary>
		[ComVisible(true)]
		private class Site : IActiveScriptSite
		{
			/// <summary>
			/// Stays null until the first reported error; later errors are dropped.
			/// </summary>
			public string Error;

			public int GetLCID(out uint lcid)
			{
				lcid = 0;
				// A negative result is passed back unchanged to the engine, because the interface
				// uses PreserveSig.
				return unchecked((int)0x80004001);
			}

			public int GetItemInfo(string name, uint mask, IntPtr item, IntPtr typeInfo)
			{
				// No named items exist, because the script is parsed without an item name, so
				// every lookup fails.
				return unchecked((int)0x8002802B);
			}

			public int GetDocVersionString(out IntPtr version)
			{
				version = IntPtr.Zero;
				return unchecked((int)0x80004001);
			}

			public void OnScriptTerminate(IntPtr result, IntPtr excepInfo)
			{
			}

			public void OnStateChange(uint state)
			{
			}

			public void OnScriptError(IActiveScriptError error)
			{
				if (Error != null)
				{
					return;
				}
				EXCEPINFO info;
				uint context, line;
				int position;
				error.GetExceptionInfo(out info);
				error.GetSourcePosition(out context, out line, out position);
				Error = "Line " + (line + 1) + ": " + info.bstrDescription;
			}

			public void OnEnterScript()
			{
			}

			public void OnLeaveScript()
			{
			}
		}
	}

	// The Windows Script interfaces, as far as they are called; a slot-only method is never called.
	[ComImport, Guid("BB1A2AE1-A4F9-11cf-8F20-00805F2CD064"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IActiveScript
	{
		void SetScriptSite(IActiveScriptSite site);
		void GetScriptSite();
		void SetScriptState(uint state);
		void GetScriptState();
		void Close();
	}

	[ComImport, Guid("BB1A2AE2-A4F9-11cf-8F20-00805F2CD064"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IActiveScriptParse32
	{
		void InitNew();
		void AddScriptlet();
		[PreserveSig]
		int ParseScriptText([MarshalAs(UnmanagedType.LPWStr)] string code, [MarshalAs(UnmanagedType.LPWStr)] string itemName,
			IntPtr context, [MarshalAs(UnmanagedType.LPWStr)] string delimiter, IntPtr sourceContext, uint startLine,
			uint flags, IntPtr result, IntPtr excepInfo);
	}

	[ComImport, Guid("C7EF7658-E1EE-480E-97EA-D52CB4D76D17"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IActiveScriptParse64
	{
		void InitNew();
		void AddScriptlet();
		[PreserveSig]
		int ParseScriptText([MarshalAs(UnmanagedType.LPWStr)] string code, [MarshalAs(UnmanagedType.LPWStr)] string itemName,
			IntPtr context, [MarshalAs(UnmanagedType.LPWStr)] string delimiter, IntPtr sourceContext, uint startLine,
			uint flags, IntPtr result, IntPtr excepInfo);
	}

	[ComImport, Guid("DB01A1E3-A42B-11cf-8F20-00805F2CD064"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IActiveScriptSite
	{
		[PreserveSig]
		int GetLCID(out uint lcid);
		[PreserveSig]
		int GetItemInfo([MarshalAs(UnmanagedType.LPWStr)] string name, uint mask, IntPtr item, IntPtr typeInfo);
		[PreserveSig]
		int GetDocVersionString(out IntPtr version);
		void OnScriptTerminate(IntPtr result, IntPtr excepInfo);
		void OnStateChange(uint state);
		void OnScriptError(IActiveScriptError error);
		void OnEnterScript();
		void OnLeaveScript();
	}

	[ComImport, Guid("EAE1BA61-A4ED-11cf-8F20-00805F2CD064"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IActiveScriptError
	{
		void GetExceptionInfo(out EXCEPINFO info);
		void GetSourcePosition(out uint context, out uint line, out int position);
		void GetSourceLineText([MarshalAs(UnmanagedType.BStr)] out string text);
	}
}
