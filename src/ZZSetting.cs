/*
 * Reads database values through a StreamContext: named settings from ZUSTTBLM, and FirstValue, the
 * single-column lookup that Authorize also uses. Trans must be set before any read.
 */
using Dot.StreamObject;
using Dot.StreamObject.Util;

namespace Ixlelin.Framework.Business
{
    public class ZZSetting
    {
        public StreamContext Trans { get; set; }

        public string getValue(string strName, string strDefault)
        {
            return FirstValue(Trans, "SET_VALUE", "SELECT SET_VALUE FROM ZUSTTBLM WHERE SET_NAME=@p0", strDefault, strName);
        }

        public bool getBoolean(string strName, string strDefault)
        {
            // Only the exact text "Yes" counts as true, so "yes" is false.
            return getValue(strName, strDefault) == "Yes";
        }

        //strColumn of the first row that strSQL finds with arrValues as @p0, @p1..., else strDefault
        internal static string FirstValue(StreamContext objTrans, string strColumn, string strSQL, string strDefault, params string[] arrValues)
        {
            QueryRows objRows = new QueryRows(objTrans);
            objRows.CommandText = strSQL;
            for (int i = 0; i < arrValues.Length; i++)
            {
                // Parameter names follow position: the first value binds to @p0, the second to
                // @p1.
                objRows.addParameter("@p" + i, arrValues[i]);
            }
            objRows.Open();
            // Only the first row is read. With no row the default comes back unchanged, and that
            // default may be null.
            string strValue = objRows.EOF ? strDefault : objRows.getValue(strColumn);
            objRows.Close();
            return strValue;
        }
    }
}
