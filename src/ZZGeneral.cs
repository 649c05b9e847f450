/*
 * Static helpers over the current HTTP request and the disk: request values by long or short name,
 * whole files, and the virtual root.
 */
using System.Collections;
using System.IO;
using System.Text;
using System.Web;

namespace Ixlelin.Framework.Util
{
    public class ZZGeneral
    {
        //the short names that the page's links carry
        private static Hashtable objShortNames = new Hashtable() { { "ZZLiveBlock", "t" }, { "lnk_LOGON_LANG", "l" }, { "lnk_DbName", "d" } };

        public static string XRequest(string strName)
        {
            HttpRequest objRequest = HttpContext.Current.Request;
            // The lookup tries the long name, then its alias, then the name again. For example,
            // "lnk_LOGON_LANG" with only l=en gives "en", and no match gives "".
            return objRequest[strName] ?? objRequest[(string)objShortNames[strName] ?? strName] ?? "";
        }

        public static StringBuilder ReadStream(string strPath)
        {
            return new StringBuilder(File.ReadAllText(strPath));
        }

        public static string VirtualPath()
        {
            // A root application "/" gives "", while "/nav" stays "/nav".
            return HttpContext.Current.Request.ApplicationPath.TrimEnd('/');
        }
    }
}
