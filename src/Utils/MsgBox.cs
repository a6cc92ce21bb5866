/*
 * Wraps the WinForms MessageBox and an ExceptionDialog in static methods so that each caller gets
 * a fixed button set and icon for each purpose. Overloads without a caption use
 * Settings.ProgramName, and overloads with an IWin32Window parent the box to that window. Error
 * variants can first strip bracketed groups such as "[A][B]" from the message text. The
 * ShowException family tries a styled ExceptionDialog first and falls back to a plain error box if
 * building or showing it throws.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Quest.DBAdmin.MsSql.SqlNsJM.UI.Components;
using System.Text.RegularExpressions;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils
{
    /// <summary>
    /// Content messagebox
    /// </summary>
    public class MsgBox
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public MsgBox()
        {
        }


        #region Custom

        /// <summary>
        /// You need to ensure whether the user?
        /// </summary>
        /// <param name="Msg">test massdzha</param>
        /// <returns>Yes/No</returns>
        public static DialogResult ShowQuestionYesNo(string Msg)
        {
            // The caption comes from Settings.ProgramName, so the caption-less overloads title the
            // box with the program name.
            return MessageBox.Show(Msg, Settings.ProgramName , MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// You must convince the user?
        /// </summary>
        /// <param name="Msg">test massdzha</param>
        /// <returns>Yes/No/Cancel</returns>
        public static DialogResult ShowQuestionYesNoCancel(string Msg)
        {
            return MessageBox.Show(Msg, Settings.ProgramName , MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Warning messagebox
        /// </summary>
        /// <param name="Msg">test massaga</param>
        /// <returns></returns>
        public static DialogResult ShowStopOk(string Msg)
        {
            // Hand is the icon the error methods use, so this box looks like an error box.
            return System.Windows.Forms.MessageBox.Show(Msg, Settings.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// Uses the Exclamation icon with a caption the caller supplies; with only an OK button,
        /// closing the box yields DialogResult.OK.
        /// </summary>
        public static DialogResult WarningOk(string Msg, string Caption)
        {
            return System.Windows.Forms.MessageBox.Show(Msg, Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

        }

        /// <summary>
        /// Passing Owner makes the box modal to that window instead of to the active one.
        /// </summary>
        public static DialogResult WarningOk(IWin32Window Owner, string Msg, string Caption)
        {
            return System.Windows.Forms.MessageBox.Show(Owner, Msg, Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        

        #endregion
        #region Custom with caption

        /// <summary>
        /// needs to convince the user
        /// </summary>
        /// <param name="Msg">yekst</param>
        /// <param name="Caption">tayytl</param>
        /// <returns>Yes/No</returns>
        public static DialogResult ShowQuestionYesNo(string Msg, string Caption)
        {
            return MessageBox.Show(Msg, Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Same buttons and icon as the two-argument overload, but the box is parented to Owner.
        /// </summary>
        public static DialogResult ShowQuestionYesNo(IWin32Window Owner, string Msg, string Caption)
         {
            return MessageBox.Show(Owner, Msg, Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// needs to convince the user
        /// </summary>
        /// <param name="Msg">yekst</param>
        /// <param name="Caption">tayytl</param>
        /// <returns>Yes/No/Cancel</returns>
        public static DialogResult ShowQuestionYesNoCancel(string Msg, string Caption)
        {
            return MessageBox.Show(Msg, Caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        /// <summary>
        /// needs to convince the user
        /// </summary>
        /// <param name="Msg">yekst</param>
        /// <param name="Caption">tayytl</param>
        /// <returns>Yes/No/Cancel</returns>
        public static DialogResult ShowQuestionYesNoCancel(IWin32Window Owner, string Msg, string Caption)
        {
            return MessageBox.Show(Owner, Msg, Caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        

        /// <summary>
        /// Uses the Information icon and the OK button with a caption the caller supplies.
        /// </summary>
        public static DialogResult ShowInformationOk(string Msg, string Caption)
        {
            return System.Windows.Forms.MessageBox.Show(Msg, Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult ShowInformationOk(IWin32Window Owner, string Msg, string Caption)
        {
            return System.Windows.Forms.MessageBox.Show(Owner, Msg, Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Show a warning about the stream interrupt.
        /// </summary>
        /// <param name="Owner">Owner</param>
        /// <param name="Caption">test messagebox</param>
        /// <returns></returns>
        public static DialogResult ShowThreadAbortedWarning(IWin32Window Owner, string Caption)
        {
            // Only the caption comes from the caller; the body is the "msgAborted" string from
            // Settings.Resource.Utils, shown with the Information icon.
            return System.Windows.Forms.MessageBox.Show(Owner, Settings.Resource.Utils.GetResString("msgAborted"), Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
           
        }

        /// <summary>
        /// Show an error message.
        /// </summary>
        /// <param name="Msg">Error message</param>
        /// <param name="Caption">Messagebox caption</param>
        public static void ShowErrorModal(string Msg, string Caption)
        {
            // A plain error box with no owner; every ShowException variant also falls back to this
            // when its dialog fails.
            System.Windows.Forms.MessageBox.Show(Msg, Caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// When the flag is true, the message is cleaned line by line by RemoveExtraSymbols before
        /// display.
        /// </summary>
        public static void ShowErrorModal(string Message, string Caption, bool removeSQLDMOExtraSymbols)
        {
            if (removeSQLDMOExtraSymbols)
            {
                Message = RemoveExtraSymbols(Message);
            }
            MessageBox.Show(Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        //reomove SqlDMO extra [] at the begining and at the end
        private static string RemoveExtraSymbols(string input)
        {
            // The pattern matches a run of zero or more bracketed groups that contain no bracket
            // inside, so only those groups vanish. For example, "[A][B]Login failed" becomes
            // "Login failed", while "[A [B]]" loses only "[B]" and leaves "[A ]".
            Regex remover = new Regex(@"(\[[^\[\]]*\])*");
            string strRes = "";
            // Splits on CRLF or LF so each line is cleaned on its own, then rejoins the lines with
            // Environment.NewLine, which makes mixed line endings uniform.
            foreach (string str in Regex.Split(input, @"(?:\r\n|\n)"))
            {
                strRes += remover.Replace(str, "") + Environment.NewLine;
            }
            // Drops the one NewLine added after the last line; empty input splits into a single
            // empty string, so the result is "".
            return strRes.Remove(strRes.Length - Environment.NewLine.Length, Environment.NewLine.Length);
        }

        /// <summary>
        /// Unlike the three-argument overload, this cleans the whole message at once without
        /// splitting it into lines. It also lets the caller name substrings that must survive even
        /// when they are bracketed, such as "[dbo].[T]".
        /// </summary>
        public static void ShowErrorModal(string Message, string Caption, bool removeSQLDMOExtraSymbols, params string[] ExcludeStrings)
        {
            // When the flag is false, ExcludeStrings is ignored and the message is shown
            // unchanged.
            if (removeSQLDMOExtraSymbols)
            {
                for (int i = 0; i < ExcludeStrings.Length; i++)
                {
                    // Empty entries are skipped because String.Replace throws on an empty search
                    // string.
                    if (ExcludeStrings[i] != "")
                        Message = Message.Replace(ExcludeStrings[i], "%%TMP_STRING(" + i.ToString() + ")%%");
                }

                Regex remover = new Regex(@"(\[[^\[\]]*\])*");
                // Continuing the example, the message becomes " table %%TMP_STRING(0)%%"; the
                // leading space stays because only the bracketed group is removed.
                Message = remover.Replace(Message, "");

                for (int i = 0; i < ExcludeStrings.Length; i++)
                {
                    // Puts each protected string back, giving " table [dbo].[T]"; skipped empty
                    // entries have no placeholder, so replacing them changes nothing.
                    Message = Message.Replace("%%TMP_STRING(" + i.ToString() + ")%%", ExcludeStrings[i]);
                }
            }
            MessageBox.Show(Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// Show an error message.
        /// </summary>
        /// <param name="Msg">Error message</param>
        /// <param name="Caption">Messagebox caption</param>
        public static void ShowError(IWin32Window Owner, string Msg, string Caption)
        {
            System.Windows.Forms.MessageBox.Show(Owner, Msg, Caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// The owner version of the cleaning overload, with the same line-by-line bracket removal.
        /// </summary>
        public static void ShowError(IWin32Window Owner, string Msg, string Caption, bool removeSQLDMOExtraSymbols)
        {
            if (removeSQLDMOExtraSymbols)
            {
                Msg = RemoveExtraSymbols(Msg);
            }
            System.Windows.Forms.MessageBox.Show(Owner, Msg, Caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        #endregion
        #region Exception

        /// <summary>
        /// Show modal dialog with exception text.
        /// </summary>
        /// <param name="exception">Exception</param>
        public static void ShowException(Exception exception, string Caption)
        {
            // Any exception from building, styling or showing the dialog is caught here, and the
            // message goes to a plain error box; the using block disposes the dialog before the
            // catch runs.
            try
            {
                // Only exception.Message reaches the dialog, so the stack trace and any inner
                // exceptions are not shown.
                using (ExceptionDialog ex = new ExceptionDialog(exception.Message, Caption))
                {
                    // Styling is applied before ShowDialog so that the dialog opens already
                    // styled.
                    StyleFormatter.SetStyleControllers(ex);
                    ex.ShowDialog();
                }
            }
            catch
            {
                MsgBox.ShowErrorModal(exception.Message, Caption);
            }
        }

        /// <summary>
        /// Show modal dialog with exception text.
        /// </summary>
        /// <param name="exception">Exception</param>
        public static void ShowException(string ExceptionMessage, string Caption)
        {
            try
            {
                using (ExceptionDialog ex = new ExceptionDialog(ExceptionMessage, Caption))
                {
                    StyleFormatter.SetStyleControllers(ex);
                    ex.ShowDialog();
                }
            }
            catch
            {
                MsgBox.ShowErrorModal(ExceptionMessage, Caption);
            }
        }

        public static void ShowException(string Message, string Caption, string Details)
        {
            try
            {
                using (ExceptionDialog ex = new ExceptionDialog(Message, Caption, Details))
                {
                    StyleFormatter.SetStyleControllers(ex);
                    ex.ShowDialog();
                }
            }
            catch
            {
                // A plain box has no separate details area, so the fallback shows the message and
                // the details joined by "\n".
                MsgBox.ShowErrorModal(Message + "\n" + Details, Caption);
            }
        }

        /// <summary>
        /// Show modal dialog with exception text.
        /// </summary>
        /// <param name="exception">Exception</param>
        public static void ShowException(IWin32Window Owner, string ExceptionMessage, string Caption)
        {
            try
            {
                using (ExceptionDialog ex = new ExceptionDialog(ExceptionMessage, Caption))
                {
                    StyleFormatter.SetStyleControllers(ex);
                    ex.ShowDialog(Owner);
                }
            }
            catch
            {
                // The fallback box is shown without Owner, even though the dialog would have been
                // parented to it.
                MsgBox.ShowErrorModal(ExceptionMessage, Caption);
            }
        }

        /// <summary>
        /// Show modal dialog with exception text.
        /// </summary>
        /// <param name="exception">Exception</param>
        public static void ShowException(IWin32Window Owner, string ExceptionMessage, string Caption, bool OverwriteWarningMessage, string WarningCaption)
        {
            try
            {
                using (ExceptionDialog ex = new ExceptionDialog(ExceptionMessage, Caption))
                {
                    StyleFormatter.SetStyleControllers(ex);
                    // With OverwriteWarningMessage, WarningCaption replaces the dialog's heading
                    // after construction. The fallback path still uses Caption.
                    if (OverwriteWarningMessage)
                        ex.Caption = WarningCaption;
                    ex.ShowDialog(Owner);
                }
            }
            catch
            {
                MsgBox.ShowErrorModal(ExceptionMessage, Caption);
            }
        }

        /// <summary>
        /// Maps MessageType to a localized heading and forwards it as WarningCaption, so the
        /// fallback works as in the overload it calls. Any value other than Error or Warning
        /// forwards an empty CaptionText, and that becomes the heading when OverwriteWarningMessage
        /// is true.
        /// </summary>
        public static void ShowException(IWin32Window Owner, string ExceptionMessage, string Caption, bool OverwriteWarningMessage, MessageType MessageType)
        {
            string CaptionText = "";
            switch (MessageType)
            {
                case MessageType.Error:
                    CaptionText = Settings.Resource.Utils.GetResString("msgMessageTypeError");
                    break;
                case MessageType.Warning:
                    CaptionText = Settings.Resource.Utils.GetResString("msgMessageTypeWarning");
                    break;
            }
            ShowException(Owner, ExceptionMessage, Caption, OverwriteWarningMessage, CaptionText);
        }

        public static void ShowException(IWin32Window Owner, string Message, string Caption, string Details)
        {
            try
            {
                using (ExceptionDialog ex = new ExceptionDialog(Message, Caption, Details))
                {
                    StyleFormatter.SetStyleControllers(ex);
                    ex.ShowDialog(Owner);
                }
            }
            catch
            {
                // As in the owner-less details overload, the fallback joins the message and the
                // details because MessageBox has no details area.
                MsgBox.ShowErrorModal(Message + "\n" + Details, Caption);
            }
        }

        public static DialogResult ReconnectMessage(string Caption, string ServerName)
        {
            // "<NAME>" is replaced before "<BR>". For server SRV1, the text "Lost
            // <NAME>.<BR>Reconnect?" becomes "Lost SRV1." followed by a line break and then
            // "Reconnect?". A server name that itself contains "<BR>" would also become a line
            // break.
            return MessageBox.Show(Settings.Resource.Utils.GetResString("msgConnectBroken").Replace("<NAME>", ServerName).Replace("<BR>", "\n"), Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
#endregion
    }
}
