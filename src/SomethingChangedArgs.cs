/*
 * Event data carrying one flag, set by the constructor and read-only afterwards, telling handlers
 * whether a job step was created.
 */
using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    public class SomethingChangedArgs : EventArgs
    {
        private bool m_JobStepCreated;
        public SomethingChangedArgs(bool JobStepCreated)
        {
            m_JobStepCreated = JobStepCreated;
        }

        public bool JobStepCreated
        {
            get
            {
                return m_JobStepCreated;
            }
        }
    }
}
