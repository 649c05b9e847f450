/*
 * Appends timestamped lines to per-name log files under App_Data.
 */
using System;
using System.IO;

namespace Ixlelin.Framework.Util
{
    public class ZZTrace
    {
        //appends to App_Data\<strName>.log in the application's folder
        public static void Write(string strName, string strText)
        {
            // Locking on the type keeps concurrent requests in this process from interleaving
            // their appends.
            lock (typeof(ZZTrace))
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", strName + ".log"), DateTime.Now.ToString("s") + " " + strText + Environment.NewLine);
            }
        }
    }
}
