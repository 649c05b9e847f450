/*
 * xUnit tests that build a small SQLite database of menu rows, labels and rights. They run the
 * navigator handler through a hosted request and check its HTML with regular expressions. The
 * constructor recreates navtest.db before each test, so no test sees another's data.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using Mono.Data.Sqlite;
using Xunit;

namespace Ixlelin.Framework.Tests
{
    public class NavigatorTests
    {
        private static readonly string AppPath = AppDomain.CurrentDomain.BaseDirectory;

        public NavigatorTests()
        {
            string strDb = Path.Combine(AppPath, "App_Data", "navtest.db");
            // Deleting the file first keeps earlier runs from leaving duplicate rows behind.
            File.Delete(strDb);
            using (SqliteConnection objConnection = new SqliteConnection("Data Source=" + strDb))
            {
                objConnection.Open();
                // The rows include inactive entries (c3, a3), a label with no caption (lbl_Sub),
                // two languages for lbl_Tools, and a right held only by block B2.
                new SqliteCommand(File.ReadAllText(Path.Combine(AppPath, "App_Data", "schema.sql")) +
                    "INSERT INTO ZUMUTBLM (UID_CODE,RELY_CODE,ORDINAL,LABEL_ID,VURL_CODE,ICON_NAME,ACTIVE_BIT) VALUES" +
                    " ('c1','root',2,'lbl_Office','','',1), ('s1','c1',1,'lbl_Sub','','',1), ('a1','s1',1,'lbl_Mail','','',1)," +
                    " ('c2','root',1,'lbl_Tools','','',1), ('a2','c2',1,'lbl_Calc','UPl/Calc.ashx','calc.gif',1), ('a3','c2',2,'lbl_Off','','',0), ('a4','c2',3,'lbl_Calc','','',1)," +
                    " ('c3','root',3,'lbl_Old','','',0);" +
                    "INSERT INTO ZULBTBLM VALUES ('lbl_All','en','All'), ('lbl_Office','en','Office'), ('lbl_Tools','de','Werkzeuge'), ('lbl_Tools','en','Tools')," +
                    " ('lbl_Mail','en','Mail'), ('lbl_Calc','en','Calc');" +
                    "INSERT INTO ZURTTBLM VALUES ('B1','a1','ACCESS'), ('B1','a2','ACCESS'), ('B2','a4','ACCESS');", objConnection).ExecuteNonQuery();
            }
        }

        //runs UPl/XNavigator.ashx as the host does
        private static string Get(string strQuery, string strAppVirtualDir = "/")
        {
            StringWriter objOutput = new StringWriter();
            // ApplicationPath follows strAppVirtualDir, and Current must be set because ZZGeneral
            // reads the request through it.
            HttpContext objContext = new HttpContext(new SimpleWorkerRequest(strAppVirtualDir, AppPath, "UPl/XNavigator.ashx", strQuery, objOutput));
            HttpContext.Current = objContext;
            new XNavigator().ProcessRequest(objContext);
            // Flushing moves buffered output into objOutput before it is read.
            objContext.Response.Flush();
            return objOutput.ToString();
        }

        private static string[] Matches(string strPage, string strPattern)
        {
            // Returns the first capture group of each match, in page order.
            return Regex.Matches(strPage, strPattern).Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void RootListsCategoriesAndAppsOfBothBranches()
        {
            string strPage = Get("t=B1&l=en&d=navtest");
            // The expected order follows ORDINAL, with c2 at 1 and c1 at 2, and the inactive c3 is
            // absent.
            Assert.Equal(new[] { "All", "Tools", "Office" }, Matches(strPage, "class=nav_td><a href=[^>]*>([^<]*)<"));
            // Only a2 and a1 are expected. a1 sits under c1 through s1, a3 is inactive, and a4 is
            // granted only to B2. The empty URL and icon of a1 appear as Launch.ashx and
            // master.gif.
            Assert.Equal(new[] {
                "Fun:\"/UPl/Calc.ashx?UID_CODE=a2&&l=en&t=B1&d=navtest\",Icon:\"/system/desks/calc.gif\",Description:\"Calc\"",
                "Fun:\"/UPl/Launch.ashx?UID_CODE=a1&&l=en&t=B1&d=navtest\",Icon:\"/system/desks/master.gif\",Description:\"Mail\"" },
                Matches(strPage, @"oApps.push\(\{(.*)\}\);"));
            // Every link must pass the short-named query values on.
            Assert.All(Matches(strPage, "href=([^>' ]+)>"), strLink => Assert.Contains("?t=B1&l=en&d=navtest", strLink));
        }

        [Fact]
        public void CategoryLinkListsThatCategorysAppsUnderAVirtualFolder()
        {
            string strLink = Matches(Get("t=B1&l=en&d=navtest", "/nav"), "href=([^>]*)>Office<").Single();
            // The virtual folder prefixes the link, and lnk_MU names the category.
            Assert.Equal("/nav/UPl/XNavigator.ashx?t=B1&l=en&d=navtest&lnk_MU=c1", strLink);
            // Following only the query part lists just a1, the one app under c1.
            Assert.Equal(new[] { "/nav/UPl/Launch.ashx?UID_CODE=a1" }, Matches(Get(strLink.Split('?')[1], "/nav"), @"oApps.push\(\{Fun:""([^&]*)"));
        }

        [Fact]
        public void MissingDatabaseGivesEmptyBodyAndTracesTheError()
        {
            string strTrace = Path.Combine(AppPath, "App_Data", "MobiNavigator.log");
            File.Delete(strTrace);
            // No file exists for nosuchdb, so the body must be empty and the error must go to
            // MobiNavigator.log.
            Assert.Equal("", Get("t=B1&l=en&d=nosuchdb"));
            Assert.Contains("Message=[", File.ReadAllText(strTrace));
        }
    }
}
