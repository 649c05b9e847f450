/*
 * HTTP handler that writes a MobiNavigator's rendered HTML straight to the response output.
 */
using System.Web;
using System.Web.UI;

namespace Ixlelin.Framework
{
    //the handler of UPl\XNavigator.ashx
    public class XNavigator : IHttpHandler
    {
        /// <summary>
        /// The handler holds no fields, so one instance can serve every request.
        /// </summary>
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext objContext)
        {
            new MobiNavigator().Render(new HtmlTextWriter(objContext.Response.Output));
        }
    }
}
