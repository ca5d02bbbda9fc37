/*
 * Holds integer codes for none, all and some set, plus a mask value.
 */
namespace ElteLix.Administrator.Security.UI
{
    internal class Constants
    {
        public const int STATE_NONE_SET = 0;
        public const int STATE_ALL_SET = 1;
        public const int STATE_SOME_SET = 2;
        public const int STATE_MASK = 3;
    }
}
