namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.JobStep.Resources
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ProjectStringsLog
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ProjectStringsLog()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Quest.DBAdmin.MsSql.SqlNsJM.UI.JobStep.Resources.ProjectStringsLog", typeof(ProjectStringsLog).Assembly);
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

        internal static string ApplyChanges
        {
            get
            {
                return ResourceManager.GetString("ApplyChanges", resourceCulture);
            }
        }

        internal static string ButtonOKclick
        {
            get
            {
                return ResourceManager.GetString("ButtonOKclick", resourceCulture);
            }
        }

        internal static string FirstDataLoad
        {
            get
            {
                return ResourceManager.GetString("FirstDataLoad", resourceCulture);
            }
        }

        internal static string GeneratingScript
        {
            get
            {
                return ResourceManager.GetString("GeneratingScript", resourceCulture);
            }
        }

        internal static string LoadingStep
        {
            get
            {
                return ResourceManager.GetString("LoadingStep", resourceCulture);
            }
        }

        internal static string NoChangesMade
        {
            get
            {
                return ResourceManager.GetString("NoChangesMade", resourceCulture);
            }
        }

        internal static string ParsingActiveX
        {
            get
            {
                return ResourceManager.GetString("ParsingActiveX", resourceCulture);
            }
        }

        internal static string ParsingSQL
        {
            get
            {
                return ResourceManager.GetString("ParsingSQL", resourceCulture);
            }
        }

        internal static string RefreshingStep
        {
            get
            {
                return ResourceManager.GetString("RefreshingStep", resourceCulture);
            }
        }

        internal static string ThreadOperationSuccessful
        {
            get
            {
                return ResourceManager.GetString("ThreadOperationSuccessful", resourceCulture);
            }
        }

        internal static string ThreadStopped
        {
            get
            {
                return ResourceManager.GetString("ThreadStopped", resourceCulture);
            }
        }

        internal static string UpdatingProperties
        {
            get
            {
                return ResourceManager.GetString("UpdatingProperties", resourceCulture);
            }
        }
    }
}
