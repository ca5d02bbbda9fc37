/*
 * Closes the generic Range over Int64, UInt64, Single and Double. Each parameterless constructor
 * spans its type's whole MinValue-to-MaxValue range, and Contains(object) serves IRange by
 * unboxing and calling the typed Contains.
 */
using System;

namespace ElteLix.Administrator.ContextViews.Helpers
{
  public class Int64Range : Range<Int64>, IRange
  {
    public Int64Range(Int64 lower, Int64 upper) : base(lower, upper) { }

    public Int64Range() : base(Int64.MinValue, Int64.MaxValue) { }
    
    public bool Contains(object value)
    {
      // Unboxing needs the exact type: a boxed int 5 passed here throws InvalidCastException
      // rather than widening to 5L.
      return Contains((Int64)value);
    }
  }
  
  public class UInt64Range : Range<UInt64>, IRange
  {
    public UInt64Range(UInt64 lower, UInt64 upper) : base(lower, upper) { }

    public UInt64Range() : base(UInt64.MinValue, UInt64.MaxValue) { }
    
    public bool Contains(object value)
    {
      return Contains((UInt64)value);
    }
  }
  
  public class SingleRange : Range<Single>, IRange
  {
    public SingleRange(Single lower, Single upper) : base(lower, upper) { }

    /// <summary>
    /// Single.MinValue is the most negative finite float, not zero.
    /// </summary>
    public SingleRange() : base(Single.MinValue, Single.MaxValue) { }
    
    public bool Contains(object value)
    {
      return Contains((Single)value);
    }
  }
  
  public class DoubleRange : Range<Double>, IRange
  {
    public DoubleRange(Double lower, Double upper) : base(lower, upper) { }

    public DoubleRange() : base(Double.MinValue, Double.MaxValue) { }
    
    public bool Contains(object value)
    {
      return Contains((Double)value);
    }
  }
}
