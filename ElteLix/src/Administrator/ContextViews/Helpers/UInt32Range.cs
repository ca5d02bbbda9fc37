namespace ElteLix.Administrator.ContextViews.Helpers
{
    using ElteLix.Administrator.Library;
    using System;

    public class UInt32Range : Range<uint>, IRange
    {
        public UInt32Range() : base(0, 0)
        {
        }

        public UInt32Range(uint lower, uint upper) : base(lower, upper)
        {
        }

        public bool Contains(object value)
        {
            if (value is uint)
            {
                return base.Contains((uint) value);
            }
            return false;
        }
    }
}
