/*
 * An attribute that carries one text string, set by its constructor and read back through Text.
 */
using System;
using System.Resources;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils
{
    internal class TextInfoAttribute : Attribute {
        string txt;
        public string Text { get { return txt; } }
        public TextInfoAttribute(string text) {
            txt = text;
        }
    }
}
