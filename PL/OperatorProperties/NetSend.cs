using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.OperatorProperties
{
	/// <summary>
	/// Sends a test "net send" message through the Windows Messenger service (netapi32).
	/// </summary>
	public class NetSend
	{
		public delegate void NetSendEventHandler(EventArgs arg);

		private const int NERR_NameNotFound = 2273;

		private string m_address = "";

		public event ApplyHandler OnApplyError;
		public event NetSendEventHandler OnApplySuccessful;

		public string NetSendAddressToTest
		{
			set { m_address = value ?? ""; }
		}

		/// <summary>
		/// Sends the test message; runs on a worker thread and reports through the events.
		/// </summary>
		public void SendTestNetSend()
		{
			ApplyResult result = null;
			try
			{
				byte[] text = Encoding.Unicode.GetBytes("This is a test message for the SQL Server Agent operator net send address " + m_address + ".");
				int status = NetMessageBufferSend(null, m_address, null, text, text.Length);
				if (status != 0)
				{
					// The network's texts (NERR_*) are not in the system's message table.
					throw status == NERR_NameNotFound ? new Win32Exception(status, "The message alias could not be found on the network.") : new Win32Exception(status);
				}
			}
			catch (ThreadAbortException e)
			{
				result = Failed(e);
				Thread.ResetAbort();
			}
			catch (Exception e)
			{
				result = Failed(e);
			}
			if (result == null)
			{
				if (OnApplySuccessful != null)
				{
					OnApplySuccessful(EventArgs.Empty);
				}
			}
			else if (OnApplyError != null)
			{
				OnApplyError(result);
			}
		}

		private static ApplyResult Failed(Exception e)
		{
			ApplyResult result = new ApplyResult(CurrentThreadOperation.Nothing);
			result.Message = e.Message;
			result.InnerException = e;
			result.Aborted = e is ThreadAbortException;
			return result;
		}

		[DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
		private static extern int NetMessageBufferSend(string servername, string msgname, string fromname, byte[] buf, int buflen);
	}
}
