/*
 * Loads each localized resource set the UI uses and exposes it through a read-only property of the
 * same purpose. The constructor builds one ResourceHelperMUI per set, each bound to the executing
 * assembly and to a resource name read from Settings. All sets are therefore created together, at
 * construction, rather than on first use. No field is reassigned after the constructor, so each
 * property returns the same instance for the lifetime of the helper.
 */
using System.Resources;
using System.Reflection;
using Quest.DBAdmin.Common.Sys;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils
{
    public class ResourceHelper
    {
        #region Variables

        /// <summary>
        /// Each field pairs with one property below and with one Settings name in the constructor;
        /// each Log field holds a set separate from its counterpart without Log.
        /// </summary>
        private ResourceHelperMUI m_resHelperPropertiesControl;
        private ResourceHelperMUI m_resHelperOperatorProperties;
        private ResourceHelperMUI m_resHelperOperatorPropertiesLog;
        private ResourceHelperMUI m_resHelperAlertProperties;
        private ResourceHelperMUI m_resHelperAlertPropertiesLog;
        private ResourceHelperMUI m_resHelperComponents;
        private ResourceHelperMUI m_resHelperJobStep;
        private ResourceHelperMUI m_resHelperJobStepLog;
        private ResourceHelperMUI m_resHelperErrorMessagesSearch;
        private ResourceHelperMUI m_resHelperErrorMessagesSearchLog;
        private ResourceHelperMUI m_resHelperConnectionProperties;
        private ResourceHelperMUI m_resHelperLogConnectionProperties;
        private ResourceHelperMUI m_resHelperDialogs;
        /// <summary>
        /// Backs the Utils property and is built from Settings.NameOfUtils, a name that lacks the
        /// "Resource" part most of the other names carry.
        /// </summary>
        private ResourceHelperMUI m_resHelperUtils;
        private ResourceHelperMUI m_resHelperJobProperties;
        private ResourceHelperMUI m_resHelperJobPropertiesLog;
        /// <summary>
        /// Backs ScheduleProperties and is built from Settings.NameOfResourceSchedule.
        /// </summary>
        private ResourceHelperMUI m_resHelperScheduleProperties;

        #endregion

        #region Properties

        /// <summary>
        /// Get job properties resource.
        /// </summary>
        public ResourceHelperMUI JobProperties
        {
            // Returns the set built from Settings.NameOfResourceJob; the property name and the
            // Settings name differ, so search by the field when tracing a string.
            get
            {
                return m_resHelperJobProperties;
            }
        }

        /// <summary>
        /// Get job properties log resource.
        /// </summary>
        public ResourceHelperMUI JobPropertiesLog
        {
            // Returns the set built from Settings.NameOfResourceJobLog, which is separate from the
            // JobProperties set.
            get
            {
                return m_resHelperJobPropertiesLog;
            }
        }

        public ResourceHelperMUI Utils
        {
            // Returns the set built from Settings.NameOfUtils.
            get
            {
                return m_resHelperUtils;
            }
        }

        /// <summary>
        /// Get properties control resource.
        /// </summary>
        public ResourceHelperMUI PropertiesControl
        {
            // Returns the set built from Settings.NameOfResourcePropertiesControl.
            get
            {
                return m_resHelperPropertiesControl;
            }
        }

        /// <summary>
        /// Get operator properties resource.
        /// </summary>
        public ResourceHelperMUI OperatorProperties
        {
            // Returns the set built from Settings.NameOfResourceOperatorProperties;
            // OperatorPropertiesLog is a separate set.
            get
            {
                return m_resHelperOperatorProperties;
            }
        }

        /// <summary>
        /// Get operator properties log.
        /// </summary>
        public ResourceHelperMUI OperatorPropertiesLog
        {
            get
            {
                return m_resHelperOperatorPropertiesLog;
            }
        }

        /// <summary>
        /// Get alert properties resource.
        /// </summary>
        public ResourceHelperMUI AlertProperties
        {
            // Returns the set built from Settings.NameOfResourceAlertProperties;
            // AlertPropertiesLog is a separate set.
            get
            {
                return m_resHelperAlertProperties;
            }
        }

        /// <summary>
        /// Get alert properties log.
        /// </summary>
        public ResourceHelperMUI AlertPropertiesLog
        {
            get
            {
                return m_resHelperAlertPropertiesLog;
            }
        }

        /// <summary>
        /// Get components resource.
        /// </summary>
        public ResourceHelperMUI Components
        {
            // Returns the set built from Settings.NameOfResourceComponentStrings, whose name does
            // not match the property name.
            get
            {
                return m_resHelperComponents;
            }
        }

        /// <summary>
        /// Get job step resource.
        /// </summary>
        public ResourceHelperMUI JobStep
        {
            // Returns the set built from Settings.NameOfResourceJobStep; JobStepLog is a separate
            // set.
            get
            {
                return m_resHelperJobStep;
            }
        }

        /// <summary>
        /// Get job step resource.
        /// </summary>
        public ResourceHelperMUI JobStepLog
        {
            get
            {
                return m_resHelperJobStepLog;
            }
        }

        /// <summary>
        /// Get error messages search resource.
        /// </summary>
        public ResourceHelperMUI ErrorMessagesSearch
        {
            // Returns the set built from Settings.NameOfResourceErrorMessageSearch, where
            // "Message" is singular, unlike the property name.
            get
            {
                return m_resHelperErrorMessagesSearch;
            }
        }

        /// <summary>
        /// Get error messages search resource.
        /// </summary>
        public ResourceHelperMUI ErrorMessagesSearchLog
        {
            get
            {
                return m_resHelperErrorMessagesSearchLog;
            }
        }

        /// <summary>
        /// Get connection properties resource.
        /// </summary>
        public ResourceHelperMUI ConnectionProperties
        {
            // Returns the set built from Settings.NameOfResourceConnectionProperties.
            get
            {
                return m_resHelperConnectionProperties;
            }
        }

        /// <summary>
        /// Получение ресурсов для лога соединения
        /// </summary>
        public ResourceHelperMUI LogConnectionProperties
        {
            // Returns the set built from Settings.NameOfLogResourceConnectionProperties, where
            // "Log" comes before "Resource", unlike the other log names.
            get
            {
                return m_resHelperLogConnectionProperties;
            }
        }

        public ResourceHelperMUI Dialogs
        {
            // Returns the set built from Settings.NameOfResourceDialogs.
            get
            {
                return m_resHelperDialogs;
            }
        }

        /// <summary>
        /// Get schedule properties resource.
        /// </summary>
        public ResourceHelperMUI ScheduleProperties
        {
            // Returns the set built from Settings.NameOfResourceSchedule.
            get
            {
                return m_resHelperScheduleProperties;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor initing internal variables.
        /// </summary>
        public ResourceHelper()
        {
            // The assignment order differs from the declaration order, but all seventeen fields
            // are assigned here. Assembly.GetExecutingAssembly returns the assembly that holds
            // this class, so each named resource must be embedded in that assembly. If any
            // ResourceHelperMUI constructor throws, no ResourceHelper is created.
            m_resHelperPropertiesControl = new ResourceHelperMUI(Assembly.GetExecutingAssembly(), Settings.NameOfResourcePropertiesControl);
            m_resHelperOperatorProperties = new ResourceHelperMUI(Assembly.GetExecutingAssembly(), Settings.NameOfResourceOperatorProperties);
            m_resHelperOperatorPropertiesLog = new ResourceHelperMUI(Assembly.GetExecutingAssembly(), Settings.NameOfResourceOperatorPropertiesLog);
            m_resHelperAlertProperties = new ResourceHelperMUI(Assembly.GetExecutingAssembly(), Settings.NameOfResourceAlertProperties);
            m_resHelperAlertPropertiesLog = new ResourceHelperMUI(Assembly.GetExecutingAssembly(), Settings.NameOfResourceAlertPropertiesLog);
            m_resHelperJobStep = new ResourceHelperMUI(Assembly.GetExecutingAssembly(), Settings.NameOfResourceJobStep);
            m_resHelperJobStepLog = new ResourceHelperMUI(Assembly.GetExecutingAssembly(), Settings.NameOfResourceJobStepLog);
            m_resHelperErrorMessagesSearch = new ResourceHelperMUI(Assembly.GetExecutingAssembly(), Settings.NameOfResourceErrorMessageSearch);
            m_resHelperErrorMessagesSearchLog = new ResourceHelperMUI(Assembly.GetExecutingAssembly(), Settings.NameOfResourceErrorMessageSearchLog);
            m_resHelperComponents = new ResourceHelperMUI(Assembly.GetExecutingAssembly(), Settings.NameOfResourceComponentStrings);
            m_resHelperConnectionProperties = new ResourceHelperMUI(Assembly.GetExecutingAssembly(), Settings.NameOfResourceConnectionProperties);
            m_resHelperDialogs = new ResourceHelperMUI(Assembly.GetExecutingAssembly(), Settings.NameOfResourceDialogs);
            m_resHelperUtils = new ResourceHelperMUI(Assembly.GetExecutingAssembly(), Settings.NameOfUtils);
            m_resHelperJobProperties = new ResourceHelperMUI(Assembly.GetExecutingAssembly(), Settings.NameOfResourceJob);
            m_resHelperJobPropertiesLog = new ResourceHelperMUI(Assembly.GetExecutingAssembly(), Settings.NameOfResourceJobLog);
            m_resHelperScheduleProperties = new ResourceHelperMUI(Assembly.GetExecutingAssembly(), Settings.NameOfResourceSchedule);
            m_resHelperLogConnectionProperties = new ResourceHelperMUI(Assembly.GetExecutingAssembly(), Settings.NameOfLogResourceConnectionProperties);
        }

        #endregion
    }
}
