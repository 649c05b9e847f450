/*
 * Renders a mobile navigation page by filling the MobiNavigator.tpl template with three generated
 * fragments: a table of root-level menu links, a list of JavaScript oApps.push calls, and an HTML
 * table of the same entries. Request values pick the database, the menu node, the language and the
 * live block. Menu rows come from the ZUMUTBLM table, walked up to two levels below the chosen
 * node, and each entry passes the Authorize ACCESS check before it is emitted. When the static
 * Hashtable already holds a builder for the cache key, that builder is written instead of
 * querying. Errors are traced and turned into a 500 status, and the StreamContext is closed in the
 * finally block.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Configuration;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using Dot.StreamObject;
using Dot.StreamObject.Util;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;
using Ixlelin.Framework;


namespace Ixlelin.Framework
{
    public class MobiNavigator : AComponent
    {
        /// <summary>
        /// Replaced with a new context at the start of every render; the setting, caption, query
        /// and authorize objects all receive this same instance.
        /// </summary>
        private StreamContext _Trans = null;
        public  StreamContext Trans
        {
            get { return _Trans; }
            set { _Trans = value; }
        }
        /// <summary>
        /// Caption resolver; _Render sets its live block, database, language and context before any
        /// Caption call, so captions follow the current request.
        /// </summary>
        private ZZCaptions objULabel = new ZZCaptions();
        private const string ZFILE_NAME = "MobiNavigator";
        private string _ZZLiveBlock = "";
        private string lnk_LOGON_LANG = "s";
        /// <summary>
        /// Static, so it is shared by every instance and request; entries are looked up by the key
        /// built from database, live block and node code.
        /// </summary>
        private static System.Collections.Hashtable objCacheData = new System.Collections.Hashtable();
        /// <summary>
        /// Singleton taken once per instance; its DbName is overwritten and Initialize is called
        /// again on every render.
        /// </summary>
        private XLaunchManagement objXLaunchManagement = XLaunchManagement.getInstance();
        public MobiNavigator()
        {
        }

        public override void Render(System.Web.UI.HtmlTextWriter objTextWriter)
        {
            _Render(objTextWriter);
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal, e.g. a'b becomes
        /// a''b; null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        private void _Render(System.Web.UI.HtmlTextWriter objTextWriter)
        {
            try
            {
                // Must be created before the objects below, because each of them is handed this
                // context.
                Trans = new StreamContext();
                string strUID = "";
                string strPID = "";
                string strLink = "";
                string strCaption = "";
                string strOtherParams = "";
                string strMU = "";
                string dbName = ZZGeneral.XRequest("lnk_DbName");
                strMU = ZZGeneral.XRequest("lnk_MU");
                lnk_LOGON_LANG = ZZGeneral.XRequest("lnk_LOGON_LANG");
                objXLaunchManagement.DbName = dbName;
                objXLaunchManagement.Initialize(this.APP_PATH);
                Trans.DbName = dbName;
                this._ZZLiveBlock = ZZGeneral.XRequest("ZZLiveBlock");
                ZZTrace.Write(ZFILE_NAME, "_ZZLiveBlock=" + this._ZZLiveBlock);
                //求类型
                ZZSetting objSetting = new ZZSetting();
                objSetting.Trans = this.Trans;
                // Both values are read with defaults of No and T when the setting is absent.
                bool bolZZSideBarMode = objSetting.getBoolean("ZZSideBarMode", "No");
                string strZZNavigator_Mode = objSetting.getValue("ZZNavigator_Mode", "T");
                
                objULabel.ZZLiveBlock = this._ZZLiveBlock;
                objULabel.DbName = dbName;
                objULabel.LOGON_LANG = this.lnk_LOGON_LANG;
                objULabel.Trans = this.Trans;
                QueryRows objRows = new QueryRows(Trans);
                ZZTrace.Write(ZFILE_NAME, strMU);
                ZZTrace.Write(ZFILE_NAME, lnk_LOGON_LANG);
                // An empty lnk_MU selects the root node; either way the UID and PID codes equal
                // the node code.
                if (strMU != "")
                {
                    strUID = strMU;
                    strPID = strMU;
                }
                else
                {
                    strMU = "root";
                    strUID = "root";
                    strPID = "root";
                }
                StackBlock objStackBlock;
                objStackBlock.ZUID_CODE = strUID;
                objStackBlock.ZPID_CODE = strPID;
                objStackBlock.ZON_CLICK = "";
                objStackBlock.LANG_NAME = "";
                objStackBlock.ZUID_LVL = 0;
                StringBuilder objStreamData = ZZGeneral.ReadStream(this.APP_PATH + @"system\templates\MobiNavigator.tpl");
                Authorize objAuthorize = new Authorize();
                // Built before strUID is reused inside the loops, so it names the requested node,
                // e.g. database D1, block B, node root gives D1_B_XLiveBlock_Navigator_root.
                string strCacheDataKey = dbName + "_" + this._ZZLiveBlock + "_XLiveBlock_Navigator_" + strUID;
                objAuthorize.ZZLiveBlock = this._ZZLiveBlock;
                objAuthorize.Trans = this.Trans;
                // Target used for any menu row whose VURL_CODE is empty.
                string strLaunchIISDir = "UPl/Launch.ashx";
                if (objCacheData.ContainsKey(strCacheDataKey))
                {
                    objStreamData = (StringBuilder)objCacheData[strCacheDataKey];
                }
                else
                {
                    
                    StringBuilder bufNavigator_Sort = new StringBuilder();
                    StringBuilder bufNavigator_List = new StringBuilder();
                    StringBuilder bufNavigator_Data = new StringBuilder();
                    
                    // Top-level entries, those whose parent is root, in ORDINAL order, feed the
                    // sort table.
                    objRows.CommandText = "SELECT * FROM ZUMUTBLM WHERE ACTIVE_BIT<>0 AND RELY_CODE ='root'"
                    + " ORDER BY ORDINAL";
                    objRows.Open();
                        // The first row, the All link, carries no lnk_MU, so following it renders
                        // the root node; each row added in the loop adds lnk_MU with that entry's
                        // code.
                        bufNavigator_Sort.Append(string.Format(@"<tr><td class=nav_td><a href="+ZZGeneral.VirtualPath() + "/UPl/XNavigator.ashx?t=" + HttpUtility.UrlEncode(this._ZZLiveBlock) + "&l="+ HttpUtility.UrlEncode(this.lnk_LOGON_LANG) + "&d=" + HttpUtility.UrlEncode(dbName) + ">" + objULabel.Caption("lbl_All") + @"</a></td></tr>", new object[] { }));
                        while (objRows.EOF == false)
                        {
                            strUID = objRows.getValue("UID_CODE");
                            strCaption = objRows.getValue("LABEL_ID");
                            strCaption = strCaption.Trim();
                            strCaption = objULabel.Caption(strCaption);
                            bufNavigator_Sort.Append(string.Format(@"<tr><td class=nav_td><a href=" + ZZGeneral.VirtualPath() + "/UPl/XNavigator.ashx?t=" + HttpUtility.UrlEncode(this._ZZLiveBlock) + "&l=" + HttpUtility.UrlEncode(this.lnk_LOGON_LANG) + "&d=" + HttpUtility.UrlEncode(dbName) + "&lnk_MU=" + HttpUtility.UrlEncode(strUID) + ">" + strCaption + @"</a></td></tr>", new object[] { }));
                            objRows.MoveNext();
                        }
                        objRows.Close();

                        ZZTrace.Write(ZFILE_NAME, strMU);
                        // Direct children of the selected node, escaped through SqlText because
                        // the code comes from the request.
                        objRows.CommandText = "SELECT * FROM ZUMUTBLM WHERE ACTIVE_BIT<>0 AND RELY_CODE ='" + SqlText(strMU) + "'"
                        + " ORDER BY ORDINAL";
                        objRows.Open();
                        bool bolContinue = true;
                        ZZTrace.Write(ZFILE_NAME, objRows.CommandText);
                        // bolContinue lets the fallback branch below end this loop after one pass.
                        while ((objRows.EOF == false) && bolContinue)
                        {
                            strCaption = objRows.getValue("LABEL_ID");
                            strCaption = strCaption.Trim();
                            strCaption = objULabel.Caption(strCaption);
                            QueryRows objChildrenRows = new QueryRows(Trans);
                            // Looks for grandchildren first: rows whose parent is any active child
                            // of the current row, e.g. row A with child A1 yields A1's children.
                            objChildrenRows.CommandText = "SELECT * FROM ZUMUTBLM WHERE ACTIVE_BIT<>0 AND RELY_CODE IN (SELECT UID_CODE FROM ZUMUTBLM WHERE ACTIVE_BIT<>0 AND RELY_CODE ='" + SqlText(objRows.getValue("UID_CODE")) + "')"
                            + " ORDER BY RELY_CODE,ORDINAL";
                            objChildrenRows.Open();
                            // No grandchildren, so the current row's own children are used
                            // instead.
                            if (objChildrenRows.EOF)
                            {
                                objChildrenRows.Close();
                                objChildrenRows.CommandText = "SELECT * FROM ZUMUTBLM WHERE ACTIVE_BIT<>0 AND RELY_CODE ='" + SqlText(objRows.getValue("UID_CODE")) + "'"
                                + " ORDER BY RELY_CODE,ORDINAL";
                                objChildrenRows.Open();

                            }
                            // The row has no children either; the children of the selected node
                            // are listed once and the outer loop stops, so this same list is not
                            // repeated for each remaining row.
                            if (objChildrenRows.EOF)
                            {
                                bolContinue = false;
                                objChildrenRows.Close();
                                objChildrenRows.CommandText = "SELECT * FROM ZUMUTBLM WHERE ACTIVE_BIT<>0 AND RELY_CODE ='" + SqlText(strMU) + "'"
                                + " ORDER BY RELY_CODE,ORDINAL";
                                objChildrenRows.Open();
                            }
                            ZZTrace.Write(ZFILE_NAME, objChildrenRows.CommandText);
                            string strICON_NAME = "";
                            while (objChildrenRows.EOF == false)
                            {
                                strUID = objChildrenRows.getValue("UID_CODE");
                                strLink = objChildrenRows.getValue("VURL_CODE");
                                strICON_NAME = objChildrenRows.getValue("ICON_NAME");
                                strCaption = objChildrenRows.getValue("LABEL_ID");
                                strCaption = strCaption.Trim();
                                strCaption = objULabel.Caption(strCaption);
                                // Empty link and icon values fall back to Launch.ashx and
                                // master.gif.
                                if (strLink == "")
                                {
                                    strLink = strLaunchIISDir;
                                }
                                if (strICON_NAME == "")
                                {
                                    strICON_NAME = "master.gif";
                                }
                                // strOtherParams stays empty here, so link a.aspx with code U1 and
                                // language s becomes VirtualPath() followed by
                                // /a.aspx?UID_CODE=U1&&l=s.
                                strLink = ZZGeneral.VirtualPath() + "/" + strLink + "?UID_CODE=" + strUID + "&" + strOtherParams + "&l=" + HttpUtility.UrlEncode(this.lnk_LOGON_LANG);
                                // Plain substring checks: t and d are appended only when the built
                                // link does not already contain t= or &d=.
                                if (strLink.IndexOf("t=") == -1)
                                {
                                    strLink = strLink + "&t=" + HttpUtility.UrlEncode(this._ZZLiveBlock);
                                }
                                if (strLink.IndexOf("&d=") == -1)
                                {
                                    strLink = strLink + "&d=" + HttpUtility.UrlEncode(dbName);
                                }
                                // Access is checked per entry; MoveNext must run before continue,
                                // or the loop would read the same row forever.
                                objAuthorize.UID_CODE = strUID;
                                bool bolAccess = objAuthorize.AccessRight("ACCESS");
                                if (!bolAccess)
                                {
                                    objChildrenRows.MoveNext();
                                    continue;
                                }
                                // Doubled braces are literal braces in string.Format; index 1 is
                                // the link, 2 the icon path under system/desks and 0 the caption.
                                bufNavigator_Data.AppendLine(string.Format("oApps.push({{Fun:\"{1}\",Icon:\"{2}\",Description:\"{0}\"}});", strCaption, strLink, ZZGeneral.VirtualPath() + "/system/desks/" + strICON_NAME));
                                // One table row per permitted entry, with the link as its onclick
                                // handler and a fixed default.gif image.
                                bufNavigator_List.Append(string.Format(@"
										<tr>
										<td onclick=""{1}"">
										<a href='javascript:;'>
										<img src='../system/desks/default.gif'>
										</a>
										</td>
										<td width=90%>
										<span>{0}</span>
										</td>
										<td>
										<a href='javascript:;'>添加应用</a>
										</td>
										</tr>", strCaption, strLink));
                                objChildrenRows.MoveNext();
                            }
                            objChildrenRows.Close();
                            
                            objRows.MoveNext();
                        }
                        objRows.Close();
                        //把sort的标头，替换掉
                        objStreamData = objStreamData.Replace("{ZZLiveBlock}", HttpUtility.HtmlEncode(this._ZZLiveBlock));
                        objStreamData = objStreamData.Replace("{lnk_DbName}", HttpUtility.HtmlEncode(dbName));
                        // Uses the LOGON_LANG property lowercased, not the lnk_LOGON_LANG field
                        // read from the request.
                        objStreamData = objStreamData.Replace("{$LOGON_LANG$}", HttpUtility.HtmlEncode(this.LOGON_LANG.ToLower()));
                        objStreamData = objStreamData.Replace("{{Navigator_Sort}}", bufNavigator_Sort.ToString());
                        objStreamData = objStreamData.Replace("{{Navigator_Data}}", bufNavigator_Data.ToString());
                        objStreamData = objStreamData.Replace("{{Navigator_List}}", bufNavigator_List.ToString());
                }
                // Writes either the cached builder or the one just filled.
                objTextWriter.Write(objStreamData);

            }
            catch (Exception ex)
            {
                // Error details go only to the trace; the response gets status 500 and this method
                // writes no body.
                string strErrMsg = "<HR>Message=[" + ex.Message + "]<HR>Source=[" + ex.Source + "]<HR>StackTrace=[" + ex.StackTrace + "]<HR>TargetSite=[" + ex.TargetSite + "]";
                ZZTrace.Write(ZFILE_NAME, strErrMsg);
                HttpContext.Current.Response.StatusCode = 500;
            }
            finally
            {
                // Runs on success and on error, so the context opened for this render is released
                // either way.
                Trans.Close();
            }
        }
    }
}
