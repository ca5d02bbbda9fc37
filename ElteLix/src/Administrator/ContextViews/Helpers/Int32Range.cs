namespace ElteLix.Administrator.ContextViews.Helpers
{
    using ElteLix.Administrator.Library;
    using System;

    public class Int32Range : Range<int>, IRange
    {
        public Int32Range() : base(0, 0)
        {
        }

        public Int32Range(int lower, int upper) : base(lower, upper)
        {
        }

        public bool Contains(object value)
        {
            if (value is int)
            {
                return base.Contains((int) value);
            }
            return false;
        }
    }
}
