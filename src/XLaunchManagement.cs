/*
 * Process-wide singleton holding a database name and the application path. Initialize sets the
 * path, which stays null until it is called.
 */
namespace Ixlelin.Framework.Business
{
    public class XLaunchManagement
    {
        private static XLaunchManagement objInstance = new XLaunchManagement();
        public string DbName { get; set; }
        public string APP_PATH { get; private set; }

        public static XLaunchManagement getInstance()
        {
            return objInstance;
        }

        public void Initialize(string strAppPath)
        {
            APP_PATH = strAppPath;
        }
    }
}
