/*
 * Abstract base for page parts that render themselves as HTML, giving each part the application
 * folder and the logon language read from the request.
 */
using System;
using System.IO;
using System.Web.UI;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework
{
    public abstract class AComponent
    {
        public string APP_PATH
        {
            // The trim and append give exactly one trailing separator, so "C:\app" and "C:\app\"
            // both yield "C:\app\".
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar; }
        }
        public string LOGON_LANG
        {
            get { return ZZGeneral.XRequest("lnk_LOGON_LANG"); }
        }
        public abstract void Render(HtmlTextWriter objTextWriter);
    }
}
