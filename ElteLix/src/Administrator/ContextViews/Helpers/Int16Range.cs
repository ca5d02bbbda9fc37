namespace ElteLix.Administrator.ContextViews.Helpers
{
    using ElteLix.Administrator.Library;
    using System;

    public class Int16Range : Range<short>, IRange
    {
        public Int16Range() : base(0, 0)
        {
        }

        public Int16Range(short lower, short upper) : base(lower, upper)
        {
        }

        public bool Contains(object value)
        {
            if (value is short)
            {
                return base.Contains((short) value);
            }
            return false;
        }
    }
}
