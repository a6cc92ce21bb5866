namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.JobStep.Resources
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ProjectStrings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ProjectStrings()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Quest.DBAdmin.MsSql.SqlNsJM.UI.JobStep.Resources.ProjectStrings", typeof(ProjectStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string AreYouSure
        {
            get
            {
                return ResourceManager.GetString("AreYouSure", resourceCulture);
            }
        }

        internal static string btnSelectFilename
        {
            get
            {
                return ResourceManager.GetString("btnSelectFilename", resourceCulture);
            }
        }

        internal static string buttonCopy
        {
            get
            {
                return ResourceManager.GetString("buttonCopy", resourceCulture);
            }
        }

        internal static string buttonOpen
        {
            get
            {
                return ResourceManager.GetString("buttonOpen", resourceCulture);
            }
        }

        internal static string buttonParse
        {
            get
            {
                return ResourceManager.GetString("buttonParse", resourceCulture);
            }
        }

        internal static string buttonPaste
        {
            get
            {
                return ResourceManager.GetString("buttonPaste", resourceCulture);
            }
        }

        internal static string buttonSelectAll
        {
            get
            {
                return ResourceManager.GetString("buttonSelectAll", resourceCulture);
            }
        }

        internal static string CannotUpdateDatabases
        {
            get
            {
                return ResourceManager.GetString("CannotUpdateDatabases", resourceCulture);
            }
        }

        internal static string cbValueNewJobStep
        {
            get
            {
                return ResourceManager.GetString("cbValueNewJobStep", resourceCulture);
            }
        }

        internal static string checkAppendOutputToStepHistory
        {
            get
            {
                return ResourceManager.GetString("checkAppendOutputToStepHistory", resourceCulture);
            }
        }

        internal static string checkJScript
        {
            get
            {
                return ResourceManager.GetString("checkJScript", resourceCulture);
            }
        }

        internal static string checkOther
        {
            get
            {
                return ResourceManager.GetString("checkOther", resourceCulture);
            }
        }

        internal static string checkOutputAppend
        {
            get
            {
                return ResourceManager.GetString("checkOutputAppend", resourceCulture);
            }
        }

        internal static string checkOutputOverwrite
        {
            get
            {
                return ResourceManager.GetString("checkOutputOverwrite", resourceCulture);
            }
        }

        internal static string checkVBScript
        {
            get
            {
                return ResourceManager.GetString("checkVBScript", resourceCulture);
            }
        }

        internal static string CommandIsEmpty
        {
            get
            {
                return ResourceManager.GetString("CommandIsEmpty", resourceCulture);
            }
        }

        internal static string errMessageIfDBDeleted
        {
            get
            {
                return ResourceManager.GetString("errMessageIfDBDeleted", resourceCulture);
            }
        }

        internal static string errMessageIfUserDoesNotExists
        {
            get
            {
                return ResourceManager.GetString("errMessageIfUserDoesNotExists", resourceCulture);
            }
        }

        internal static string filterAll
        {
            get
            {
                return ResourceManager.GetString("filterAll", resourceCulture);
            }
        }

        internal static string filterSQL
        {
            get
            {
                return ResourceManager.GetString("filterSQL", resourceCulture);
            }
        }

        internal static string filterVBS
        {
            get
            {
                return ResourceManager.GetString("filterVBS", resourceCulture);
            }
        }

        internal static string frmCaptionExistingStep
        {
            get
            {
                return ResourceManager.GetString("frmCaptionExistingStep", resourceCulture);
            }
        }

        internal static string frmCaptionNewStep
        {
            get
            {
                return ResourceManager.GetString("frmCaptionNewStep", resourceCulture);
            }
        }

        internal static string frmCaptionServer
        {
            get
            {
                return ResourceManager.GetString("frmCaptionServer", resourceCulture);
            }
        }

        internal static string gbSuccessFailureFlow
        {
            get
            {
                return ResourceManager.GetString("gbSuccessFailureFlow", resourceCulture);
            }
        }

        internal static string JobFinishAction1
        {
            get
            {
                return ResourceManager.GetString("JobFinishAction1", resourceCulture);
            }
        }

        internal static string JobFinishAction2
        {
            get
            {
                return ResourceManager.GetString("JobFinishAction2", resourceCulture);
            }
        }

        internal static string JobFinishAction3
        {
            get
            {
                return ResourceManager.GetString("JobFinishAction3", resourceCulture);
            }
        }

        internal static string JobFinishAction4
        {
            get
            {
                return ResourceManager.GetString("JobFinishAction4", resourceCulture);
            }
        }

        internal static string JobStepDatabaseEmpty
        {
            get
            {
                return ResourceManager.GetString("JobStepDatabaseEmpty", resourceCulture);
            }
        }

        internal static string JobStepNameEmpty
        {
            get
            {
                return ResourceManager.GetString("JobStepNameEmpty", resourceCulture);
            }
        }

        internal static string JobStepWithSameNameExists
        {
            get
            {
                return ResourceManager.GetString("JobStepWithSameNameExists", resourceCulture);
            }
        }

        internal static string lblCommand
        {
            get
            {
                return ResourceManager.GetString("lblCommand", resourceCulture);
            }
        }

        internal static string lblDatabaseString
        {
            get
            {
                return ResourceManager.GetString("lblDatabaseString", resourceCulture);
            }
        }

        internal static string lblErrorCode
        {
            get
            {
                return ResourceManager.GetString("lblErrorCode", resourceCulture);
            }
        }

        internal static string lblLanguageString
        {
            get
            {
                return ResourceManager.GetString("lblLanguageString", resourceCulture);
            }
        }

        internal static string lblName
        {
            get
            {
                return ResourceManager.GetString("lblName", resourceCulture);
            }
        }

        internal static string lblNoOptionsAvailable
        {
            get
            {
                return ResourceManager.GetString("lblNoOptionsAvailable", resourceCulture);
            }
        }

        internal static string lblOnFailAction
        {
            get
            {
                return ResourceManager.GetString("lblOnFailAction", resourceCulture);
            }
        }

        internal static string lblOnSuccessAction
        {
            get
            {
                return ResourceManager.GetString("lblOnSuccessAction", resourceCulture);
            }
        }

        internal static string lblOutputFilename
        {
            get
            {
                return ResourceManager.GetString("lblOutputFilename", resourceCulture);
            }
        }

        internal static string lblQueueReaderDatabase
        {
            get
            {
                return ResourceManager.GetString("lblQueueReaderDatabase", resourceCulture);
            }
        }

        internal static string lblQueueReaderServer
        {
            get
            {
                return ResourceManager.GetString("lblQueueReaderServer", resourceCulture);
            }
        }

        internal static string lblRetryAttempts
        {
            get
            {
                return ResourceManager.GetString("lblRetryAttempts", resourceCulture);
            }
        }

        internal static string lblRetryInterval
        {
            get
            {
                return ResourceManager.GetString("lblRetryInterval", resourceCulture);
            }
        }

        internal static string lblRunAsUser
        {
            get
            {
                return ResourceManager.GetString("lblRunAsUser", resourceCulture);
            }
        }

        internal static string lblSelectJobStep
        {
            get
            {
                return ResourceManager.GetString("lblSelectJobStep", resourceCulture);
            }
        }

        internal static string lblType
        {
            get
            {
                return ResourceManager.GetString("lblType", resourceCulture);
            }
        }

        internal static string LoadingUserNames
        {
            get
            {
                return ResourceManager.GetString("LoadingUserNames", resourceCulture);
            }
        }

        internal static string ParseStringEmpty
        {
            get
            {
                return ResourceManager.GetString("ParseStringEmpty", resourceCulture);
            }
        }

        internal static string ParseSucceed
        {
            get
            {
                return ResourceManager.GetString("ParseSucceed", resourceCulture);
            }
        }

        internal static string QuestionSaveJobStep
        {
            get
            {
                return ResourceManager.GetString("QuestionSaveJobStep", resourceCulture);
            }
        }

        internal static string RunAsUserComboValue
        {
            get
            {
                return ResourceManager.GetString("RunAsUserComboValue", resourceCulture);
            }
        }

        internal static string SelectOutputFileName
        {
            get
            {
                return ResourceManager.GetString("SelectOutputFileName", resourceCulture);
            }
        }

        internal static string SQLSyntaxError
        {
            get
            {
                return ResourceManager.GetString("SQLSyntaxError", resourceCulture);
            }
        }

        internal static string TabAdvanced
        {
            get
            {
                return ResourceManager.GetString("TabAdvanced", resourceCulture);
            }
        }

        internal static string TabGeneral
        {
            get
            {
                return ResourceManager.GetString("TabGeneral", resourceCulture);
            }
        }
    }
}
