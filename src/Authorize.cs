/*
 * Checks one right for a block and unit code by looking up a matching ZURTTBLM row through the
 * shared StreamContext.
 */
using Dot.StreamObject;

namespace Ixlelin.Framework.Business
{
    public class Authorize
    {
        public string ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }
        public string UID_CODE { get; set; }

        //whether ZURTTBLM grants strRight on UID_CODE to ZZLiveBlock
        public bool AccessRight(string strRight)
        {
            // A found row gives a non-null RIGHT_CODE, so only a missing row returns the null
            // default.
            return ZZSetting.FirstValue(Trans, "RIGHT_CODE", "SELECT RIGHT_CODE FROM ZURTTBLM WHERE LIVE_BLOCK=@p0 AND UID_CODE=@p1 AND RIGHT_CODE=@p2", null, ZZLiveBlock, UID_CODE, strRight) != null;
        }
    }
}
