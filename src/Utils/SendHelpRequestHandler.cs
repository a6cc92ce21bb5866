/*
 * Signature for handlers that receive a sender and a HelpTopics value.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils
{
    public delegate void SendHelpRequestHandler(object sender, HelpTopics Topic);
}
