/*
 * Holds a date and time as eight 16-bit fields, laid out in declaration order for unmanaged calls.
 */
namespace ElteLix.Communications.Extensions
{
    internal struct SystemTime
    {
        internal short Year;
        internal short Month;
        internal short DayOfWeek;
        internal short Day;
        internal short Hour;
        internal short Minute;
        internal short Second;
        internal short Milliseconds;
    }
}
