/*
 * Returns icons by name from one embedded icon resource set, read through a single static
 * ResourceHelperMUI that every caller shares.
 */
using System.Reflection;
using System.Windows.Forms;
using Quest.DBAdmin.Common.Sys;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils
{
    public class IconHelper
    {
        static ResourceHelperMUI m_res = null;

        public IconHelper()
        {
        }
        /// <summary>
        /// Получить иконку объекту с указанным именем
        /// </summary>
        /// <param name="controlName">Имя объекта</param>
        /// <returns>иконка</returns>
        public static System.Drawing.Icon GetIcon(string controlName)
        {
            // Built on the first GetIcon call and reused afterwards, with a fixed resource name
            // bound to the executing assembly.
            if (m_res == null) m_res = new ResourceHelperMUI(System.Reflection.Assembly.GetExecutingAssembly(), "Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.Resources.Icons.resources");
            return m_res.GetResIcon(controlName);
        }
    }
}
