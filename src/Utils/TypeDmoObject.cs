/*
 * Eleven object kinds, numbered explicitly from 0 to 10, so Table (0) is the default.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils
{
    public enum TypeDmoObject
{
    Table = 0,
    Column = 1,
    Index = 2,
    Default = 3,
    Constraint = 4,
    ForeignKey = 5,
    Rule = 6,
    UserDatatype = 7,
    Trigger = 8,
    LogFile = 9,
    FileGroup = 10
}
}
