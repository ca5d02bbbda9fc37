namespace ElteLix.Administrator.ContextViews.Helpers
{
    using ElteLix.Administrator.Library;
    using System;

    public class UInt16Range : Range<ushort>, IRange
    {
        public UInt16Range() : base(0, 0)
        {
        }

        public UInt16Range(ushort lower, ushort upper) : base(lower, upper)
        {
        }

        public bool Contains(object value)
        {
            if (value is ushort)
            {
                return base.Contains((ushort) value);
            }
            return false;
        }
    }
}
