/*
 * Plain struct of four strings and one integer, copied on assignment.
 */
namespace Ixlelin.Framework
{
    public struct StackBlock
    {
        public string ZUID_CODE;
        public string ZPID_CODE;
        public string ZON_CLICK;
        public string LANG_NAME;
        public int ZUID_LVL;
    }
}
