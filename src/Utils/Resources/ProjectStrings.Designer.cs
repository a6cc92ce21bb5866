namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.Resources {
    using System.Reflection;
    
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class ProjectStrings {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ProjectStrings() {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.Resources.ProjectStrings", typeof(ProjectStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AuthorizationForm {
            get {
                return ResourceManager.GetString("AuthorizationForm", resourceCulture);
            }
        }
        
        internal static string btnCancel {
            get {
                return ResourceManager.GetString("btnCancel", resourceCulture);
            }
        }
        
        internal static string btnClose {
            get {
                return ResourceManager.GetString("btnClose", resourceCulture);
            }
        }
        
        internal static string btnDetails {
            get {
                return ResourceManager.GetString("btnDetails", resourceCulture);
            }
        }
        
        internal static string btnFinish {
            get {
                return ResourceManager.GetString("btnFinish", resourceCulture);
            }
        }
        
        internal static string btnOK {
            get {
                return ResourceManager.GetString("btnOK", resourceCulture);
            }
        }
        
        internal static string btnReport {
            get {
                return ResourceManager.GetString("btnReport", resourceCulture);
            }
        }
        
        internal static string btnStop {
            get {
                return ResourceManager.GetString("btnStop", resourceCulture);
            }
        }
        
        internal static string colAction {
            get {
                return ResourceManager.GetString("colAction", resourceCulture);
            }
        }
        
        internal static string colMessage {
            get {
                return ResourceManager.GetString("colMessage", resourceCulture);
            }
        }
        
        internal static string colStatus {
            get {
                return ResourceManager.GetString("colStatus", resourceCulture);
            }
        }
        
        internal static string EnumSqlServerDialog {
            get {
                return ResourceManager.GetString("EnumSqlServerDialog", resourceCulture);
            }
        }
        
        internal static string ForeignKey {
            get {
                return ResourceManager.GetString("ForeignKey", resourceCulture);
            }
        }
        
        internal static string frmReportView {
            get {
                return ResourceManager.GetString("frmReportView", resourceCulture);
            }
        }
        
        internal static string HeaderForExistObject {
            get {
                return ResourceManager.GetString("HeaderForExistObject", resourceCulture);
            }
        }
        
        internal static string HeaderForNewObject {
            get {
                return ResourceManager.GetString("HeaderForNewObject", resourceCulture);
            }
        }
        
        internal static string infAddConstraintForm {
            get {
                return ResourceManager.GetString("infAddConstraintForm", resourceCulture);
            }
        }
        
        internal static string infAlterFilegroup {
            get {
                return ResourceManager.GetString("infAlterFilegroup", resourceCulture);
            }
        }
        
        internal static string infDialogAlterRule {
            get {
                return ResourceManager.GetString("infDialogAlterRule", resourceCulture);
            }
        }
        
        internal static string infDialogBindColumnDer {
            get {
                return ResourceManager.GetString("infDialogBindColumnDer", resourceCulture);
            }
        }
        
        internal static string infDialogBindColumnRule {
            get {
                return ResourceManager.GetString("infDialogBindColumnRule", resourceCulture);
            }
        }
        
        internal static string infDialogBindDatatype {
            get {
                return ResourceManager.GetString("infDialogBindDatatype", resourceCulture);
            }
        }
        
        internal static string infDialogBindRuleToDatatype {
            get {
                return ResourceManager.GetString("infDialogBindRuleToDatatype", resourceCulture);
            }
        }
        
        internal static string infDialogBindtoDefault {
            get {
                return ResourceManager.GetString("infDialogBindtoDefault", resourceCulture);
            }
        }
        
        internal static string infDialogBindToRule {
            get {
                return ResourceManager.GetString("infDialogBindToRule", resourceCulture);
            }
        }
        
        internal static string infDialogCreateLogFile {
            get {
                return ResourceManager.GetString("infDialogCreateLogFile", resourceCulture);
            }
        }
        
        internal static string infDialogCreateRule {
            get {
                return ResourceManager.GetString("infDialogCreateRule", resourceCulture);
            }
        }
        
        internal static string infDialogFilegroup {
            get {
                return ResourceManager.GetString("infDialogFilegroup", resourceCulture);
            }
        }
        
        internal static string infDialogShrinkLogFile {
            get {
                return ResourceManager.GetString("infDialogShrinkLogFile", resourceCulture);
            }
        }
        
        internal static string infNULL {
            get {
                return ResourceManager.GetString("infNULL", resourceCulture);
            }
        }
        
        internal static string infOK {
            get {
                return ResourceManager.GetString("infOK", resourceCulture);
            }
        }
        
        internal static string infServer {
            get {
                return ResourceManager.GetString("infServer", resourceCulture);
            }
        }
        
        internal static string infTriggerEditor {
            get {
                return ResourceManager.GetString("infTriggerEditor", resourceCulture);
            }
        }
        
        internal static string lblActiveServer {
            get {
                return ResourceManager.GetString("lblActiveServer", resourceCulture);
            }
        }
        
        internal static string lblAuthorizeAccount {
            get {
                return ResourceManager.GetString("lblAuthorizeAccount", resourceCulture);
            }
        }
        
        internal static string lblAuthorizeCaption {
            get {
                return ResourceManager.GetString("lblAuthorizeCaption", resourceCulture);
            }
        }
        
        internal static string lblAuthorizePassword {
            get {
                return ResourceManager.GetString("lblAuthorizePassword", resourceCulture);
            }
        }
        
        internal static string lblDetails {
            get {
                return ResourceManager.GetString("lblDetails", resourceCulture);
            }
        }
        
        internal static string lblError {
            get {
                return ResourceManager.GetString("lblError", resourceCulture);
            }
        }
        
        internal static string lblRemainingCount {
            get {
                return ResourceManager.GetString("lblRemainingCount", resourceCulture);
            }
        }
        
        internal static string lblServers {
            get {
                return ResourceManager.GetString("lblServers", resourceCulture);
            }
        }
        
        internal static string lblStop {
            get {
                return ResourceManager.GetString("lblStop", resourceCulture);
            }
        }
        
        internal static string lblSuccess {
            get {
                return ResourceManager.GetString("lblSuccess", resourceCulture);
            }
        }
        
        internal static string lblTotal {
            get {
                return ResourceManager.GetString("lblTotal", resourceCulture);
            }
        }
        
        internal static string lblWarning {
            get {
                return ResourceManager.GetString("lblWarning", resourceCulture);
            }
        }
        
        internal static string logHelpError {
            get {
                return ResourceManager.GetString("logHelpError", resourceCulture);
            }
        }
        
        internal static string LSNotInstalled {
            get {
                return ResourceManager.GetString("LSNotInstalled", resourceCulture);
            }
        }
        
        internal static string m_columnDesc {
            get {
                return ResourceManager.GetString("m_columnDesc", resourceCulture);
            }
        }
        
        internal static string m_columnName {
            get {
                return ResourceManager.GetString("m_columnName", resourceCulture);
            }
        }
        
        internal static string miExit {
            get {
                return ResourceManager.GetString("miExit", resourceCulture);
            }
        }
        
        internal static string miFile {
            get {
                return ResourceManager.GetString("miFile", resourceCulture);
            }
        }
        
        internal static string miSave {
            get {
                return ResourceManager.GetString("miSave", resourceCulture);
            }
        }
        
        internal static string miToClipboard {
            get {
                return ResourceManager.GetString("miToClipboard", resourceCulture);
            }
        }
        
        internal static string miToFile {
            get {
                return ResourceManager.GetString("miToFile", resourceCulture);
            }
        }
        
        internal static string miView {
            get {
                return ResourceManager.GetString("miView", resourceCulture);
            }
        }
        
        internal static string msgAborted {
            get {
                return ResourceManager.GetString("msgAborted", resourceCulture);
            }
        }
        
        internal static string msgApply {
            get {
                return ResourceManager.GetString("msgApply", resourceCulture);
            }
        }
        
        internal static string msgCheckingSyntax {
            get {
                return ResourceManager.GetString("msgCheckingSyntax", resourceCulture);
            }
        }
        
        internal static string msgClipboard {
            get {
                return ResourceManager.GetString("msgClipboard", resourceCulture);
            }
        }
        
        internal static string msgConnectBroken {
            get {
                return ResourceManager.GetString("msgConnectBroken", resourceCulture);
            }
        }
        
        internal static string msgDoStop {
            get {
                return ResourceManager.GetString("msgDoStop", resourceCulture);
            }
        }
        
        internal static string msgException {
            get {
                return ResourceManager.GetString("msgException", resourceCulture);
            }
        }
        
        internal static string msgFinishSuccessfully {
            get {
                return ResourceManager.GetString("msgFinishSuccessfully", resourceCulture);
            }
        }
        
        internal static string msgFinishWithErrors {
            get {
                return ResourceManager.GetString("msgFinishWithErrors", resourceCulture);
            }
        }
        
        internal static string msgFinishWithWarnings {
            get {
                return ResourceManager.GetString("msgFinishWithWarnings", resourceCulture);
            }
        }
        
        internal static string MsgForExistObject {
            get {
                return ResourceManager.GetString("MsgForExistObject", resourceCulture);
            }
        }
        
        internal static string MsgForNewObject {
            get {
                return ResourceManager.GetString("MsgForNewObject", resourceCulture);
            }
        }
        
        internal static string msgInvalidType {
            get {
                return ResourceManager.GetString("msgInvalidType", resourceCulture);
            }
        }
        
        internal static string msgLoadingData {
            get {
                return ResourceManager.GetString("msgLoadingData", resourceCulture);
            }
        }
        
        internal static string msgMessageTypeError {
            get {
                return ResourceManager.GetString("msgMessageTypeError", resourceCulture);
            }
        }
        
        internal static string msgMessageTypeWarning {
            get {
                return ResourceManager.GetString("msgMessageTypeWarning", resourceCulture);
            }
        }
        
        internal static string msgMigrate {
            get {
                return ResourceManager.GetString("msgMigrate", resourceCulture);
            }
        }
        
        internal static string msgNoChanges {
            get {
                return ResourceManager.GetString("msgNoChanges", resourceCulture);
            }
        }
        
        internal static string msgNoPermissions {
            get {
                return ResourceManager.GetString("msgNoPermissions", resourceCulture);
            }
        }
        
        internal static string msgNotBetween {
            get {
                return ResourceManager.GetString("msgNotBetween", resourceCulture);
            }
        }
        
        internal static string msgNotEnoughPermissions {
            get {
                return ResourceManager.GetString("msgNotEnoughPermissions", resourceCulture);
            }
        }
        
        internal static string msgPleaseWait {
            get {
                return ResourceManager.GetString("msgPleaseWait", resourceCulture);
            }
        }
        
        internal static string msgRead {
            get {
                return ResourceManager.GetString("msgRead", resourceCulture);
            }
        }
        
        internal static string msgRefresh {
            get {
                return ResourceManager.GetString("msgRefresh", resourceCulture);
            }
        }
        
        internal static string msgRestore {
            get {
                return ResourceManager.GetString("msgRestore", resourceCulture);
            }
        }
        
        internal static string msgSave {
            get {
                return ResourceManager.GetString("msgSave", resourceCulture);
            }
        }
        
        internal static string msgSaveExceptionString {
            get {
                return ResourceManager.GetString("msgSaveExceptionString", resourceCulture);
            }
        }
        
        internal static string msgScript {
            get {
                return ResourceManager.GetString("msgScript", resourceCulture);
            }
        }
        
        internal static string msgScriptError {
            get {
                return ResourceManager.GetString("msgScriptError", resourceCulture);
            }
        }
        
        internal static string msgScriptGenerated {
            get {
                return ResourceManager.GetString("msgScriptGenerated", resourceCulture);
            }
        }
        
        internal static string msgSearch {
            get {
                return ResourceManager.GetString("msgSearch", resourceCulture);
            }
        }
        
        internal static string msgTest {
            get {
                return ResourceManager.GetString("msgTest", resourceCulture);
            }
        }
        
        internal static string msgUserCancel {
            get {
                return ResourceManager.GetString("msgUserCancel", resourceCulture);
            }
        }
        
        internal static string msgViewDetails {
            get {
                return ResourceManager.GetString("msgViewDetails", resourceCulture);
            }
        }
        
        internal static string pggAlphabetical {
            get {
                return ResourceManager.GetString("pggAlphabetical", resourceCulture);
            }
        }
        
        internal static string ReadExceptionString {
            get {
                return ResourceManager.GetString("ReadExceptionString", resourceCulture);
            }
        }
        
        internal static string UserDatatype {
            get {
                return ResourceManager.GetString("UserDatatype", resourceCulture);
            }
        }
    }
}
