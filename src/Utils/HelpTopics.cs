/*
 * Enumerates nineteen help topics, one for each dialog or property tab, numbered from 1 to 19. No
 * member has the value zero, so default(HelpTopics) matches no named topic.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils
{
    /// <summary>
    /// Explicit values keep each topic's number fixed even if members are reordered.
    /// </summary>
    public enum HelpTopics { ConnectionProperties = 1,
        OperatorProperties_General = 2, 
        OperatorProperties_Notifications = 3, 
        OperatorProperties_History = 4, 
        AlertProperties_General = 5,
        AlertProperties_Response = 6,
        AlertProperties_Options = 7,
        AlertProperties_History = 8,
        ErrorMessage_Search = 9, 
        ErrorMessage_Edit = 10,
        JobStepProperties_General = 11,
        JobStepProperties_Additional = 12,
        JobProperties_General = 13,
        JobProperties_Steps = 14,
        JobProperties_Schedules = 15,
        JobProperties_Alerts = 16,
        JobProperties_Notification = 17, 
        JobProperties_History = 18,
        ScheduleProperties = 19
    }
}
