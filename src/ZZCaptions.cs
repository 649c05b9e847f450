using Dot.StreamObject;

namespace Ixlelin.Framework.Business
{
    public class ZZCaptions
    {
        public string ZZLiveBlock { get; set; }
        public string DbName { get; set; }
        public string LOGON_LANG { get; set; }
        public StreamContext Trans { get; set; }

        //the caption of strLabelId in LOGON_LANG, else the label id itself
        public string Caption(string strLabelId)
        {
            return ZZSetting.FirstValue(Trans, "CAPTION", "SELECT CAPTION FROM ZULBTBLM WHERE LABEL_ID=@p0 AND LANG_NAME=@p1", strLabelId, strLabelId, LOGON_LANG);
        }
    }
}
