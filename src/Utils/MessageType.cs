/*
 * Three message kinds, numbered implicitly, so Warning (0) is the default.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils
{
    public enum MessageType { Warning, Error, Ok }
}
