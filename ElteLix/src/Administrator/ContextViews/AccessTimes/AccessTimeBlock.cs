using System;

namespace ElteLix.Administrator.ContextViews.AccessTimes
{
    public class AccessTimeBlock : IComparable<AccessTimeBlock>
    {
        public AccessTimeBlock(int day, int startMinute, int endMinute)
        {
            this.Day = day;
            this.StartMinute = startMinute;
            this.EndMinute = endMinute;
        }

        public int Day { get; private set; }
        public int StartMinute { get; private set; }
        public int EndMinute { get; private set; }

        public override string ToString()
        {
            return string.Join(",", this.Day, this.StartMinute, this.EndMinute);
        }

        public int CompareTo(AccessTimeBlock other)
        {
            if (this.Day != other.Day)
                return this.Day.CompareTo(other.Day);
            return this.StartMinute != other.StartMinute ? this.StartMinute.CompareTo(other.StartMinute) : this.EndMinute.CompareTo(other.EndMinute);
        }
    }
}
