namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils
{
	using DevExpress.Utils;

	/// <summary>
	/// Holds one shared form. Each ShowWaitDialog call replaces the reference without hiding the
	/// previous form.
	/// </summary>
	public class WaitDialog	{

		private static WaitDialogForm wdf;
		
		public WaitDialog()
		{
		}

		public static void ShowWaitDialog()
		{
			wdf = new WaitDialogForm(
				Settings.Resource.Utils.GetResString("msgPleaseWait"), 
				Settings.Resource.Utils.GetResString("msgLoadingData")
				);
		}
		/// <summary>
		/// Safe to call before any Show; it does nothing while no form has been created.
		/// </summary>
		public static void HideWaitDialog()
		{
			if (wdf!=null)
				wdf.Hide();
		}
	}
}
