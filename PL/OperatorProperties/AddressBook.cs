using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.OperatorProperties
{
	/// <summary>
	/// Simple MAPI return codes.
	/// </summary>
	public enum ErrorMessageCode
	{
		NoError = 0,
		UserAbort = 1,
		Failure = 2,
		LoginFailure = 3,
		InsufficientMemory = 5,
		AccessDenied = 6,
		TooManyRecipients = 10,
		UnknownRecipient = 14,
		AmbiguousRecipient = 21,
		InvalidEditFields = 24,
		InvalidRecips = 25,
		NotSupported = 26
	}

	/// <summary>
	/// The Windows address book through Simple MAPI (MAPI32.DLL).
	/// </summary>
	public static class AddressBook
	{
		private const int MAPI_LOGON_UI = 0x1;

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private struct MapiRecipDesc
		{
			public int Reserved;
			public int RecipClass;
			public string Name;
			public string Address;
			public int EIDSize;
			public IntPtr EntryID;
		}

		[DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
		private static extern int MAPIAddress(IntPtr session, IntPtr uiParam, string caption, int editFields, string labels,
			int recips, IntPtr recipList, int flags, int reserved, out int newRecips, out IntPtr newRecipList);

		[DllImport("MAPI32.DLL")]
		private static extern int MAPIFreeBuffer(IntPtr buffer);

		/// <summary>
		/// Shows the address book with one "To" field; on success the chosen addresses, separated by
		/// "; ", are in recipients. A failure's code is in errors.
		/// </summary>
		public static ErrorMessageCode AddressBookDialog(string caption, out StringBuilder recipients, out StringBuilder errors, out int numErrors, int parentHwnd)
		{
			recipients = new StringBuilder();
			errors = new StringBuilder();
			numErrors = 0;
			int count;
			IntPtr list;
			ErrorMessageCode code = (ErrorMessageCode)MAPIAddress(IntPtr.Zero, new IntPtr(parentHwnd), caption, 1, null, 0, IntPtr.Zero, MAPI_LOGON_UI, 0, out count, out list);
			if (code != ErrorMessageCode.NoError)
			{
				if (code != ErrorMessageCode.UserAbort)
				{
					errors.Append(code);
					numErrors = 1;
				}
				return code;
			}
			int size = Marshal.SizeOf(typeof(MapiRecipDesc));
			for (int i = 0; i < count; i++)
			{
				MapiRecipDesc r = (MapiRecipDesc)Marshal.PtrToStructure(new IntPtr(list.ToInt64() + i * size), typeof(MapiRecipDesc));
				// An address comes as TYPE:address, e.g. SMTP:name@host; a recipient without one by its name.
				string address = string.IsNullOrEmpty(r.Address) ? r.Name : r.Address.Substring(r.Address.IndexOf(':') + 1);
				recipients.Append(i > 0 ? "; " : "").Append(address);
			}
			if (list != IntPtr.Zero)
			{
				MAPIFreeBuffer(list);
			}
			return code;
		}
	}
}
