namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils
{
	using DevExpress.Utils;

	/// <summary>
	/// Holds one shared form. Each ShowWaitDialog call closes the previous form before replacing
	/// the reference.
	/// </summary>
	public class WaitDialog	{

		private static WaitDialogForm wdf;
		
		public WaitDialog()
		{
		}

		public static void ShowWaitDialog()
		{
			HideWaitDialog();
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
				wdf.Close();
		}
	}
}
