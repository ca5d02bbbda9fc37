namespace ElteLix.Administrator.ContextViews.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    public class Range<T> : IComparable<Range<T>>, IComparable<T>, IComparable where T: IComparable<T>
    {
        private readonly T _lowerBound;
        private readonly T _upperBound;

        internal Range(T lowerBound, T upperBound)
        {
            this._lowerBound = lowerBound;
            this._upperBound = upperBound;
        }

        public bool Contains(T value)
        {
            return ((this.LowerBound.CompareTo(value) <= 0) && (this.UpperBound.CompareTo(value) >= 0));
        }

        public bool Contains(Range<T> value)
        {
            return ((this.LowerBound.CompareTo(value.LowerBound) <= 0) && (this.UpperBound.CompareTo(value.UpperBound) >= 0));
        }

        public IEnumerable<T> Iterate(Func<T, T> incrementor)
        {
            for (T i = this.LowerBound; this.UpperBound.CompareTo(i) >= 0; i = incrementor(i))
            {
                yield return i;
            }
        }

        public bool Overlaps(Range<T> value)
        {
            return (((this.Contains(value.LowerBound) || this.Contains(value.UpperBound)) || value.Contains(this.LowerBound)) || value.Contains(this.UpperBound));
        }

        public Range<T> Intersect(Range<T> value)
        {
            T lowerBound;
            if (this.LowerBound.CompareTo(value.LowerBound) > 0)
            {
                lowerBound = this.LowerBound;
            }
            else
            {
                lowerBound = value.LowerBound;
            }
            if (this.UpperBound.CompareTo(value.UpperBound) < 0)
            {
                return new Range<T>(lowerBound, this.UpperBound);
            }
            return new Range<T>(lowerBound, value.UpperBound);
        }

        public bool IsContiguousWith(Range<T> range)
        {
            if (((this.Overlaps(range) || range.Overlaps(this)) || range.Contains(this)) || this.Contains(range))
            {
                return false;
            }
            if (!this.UpperBound.Equals(range.LowerBound))
            {
                return this.LowerBound.Equals(range.UpperBound);
            }
            return true;
        }

        public bool IsContainedBy(Range<T> value)
        {
            return value.Contains(this);
        }

        public Range<T> Union(Range<T> value)
        {
            if (this.Contains(value))
            {
                return this;
            }
            if (value.Contains(this))
            {
                return value;
            }
            T lowerBound = (this.LowerBound.CompareTo(value.LowerBound) < 0) ? this.LowerBound : value.LowerBound;
            T upperBound = (this.UpperBound.CompareTo(value.UpperBound) > 0) ? this.UpperBound : value.UpperBound;
            return new Range<T>(lowerBound, upperBound);
        }

        public Range<T> Complement(Range<T> value)
        {
            if (this.Overlaps(value))
            {
                T lowerBound = ((this.LowerBound.CompareTo(value.LowerBound) > 0) && (this.LowerBound.CompareTo(value.UpperBound) < 0)) ? value.UpperBound : this.LowerBound;
                if ((this.UpperBound.CompareTo(value.LowerBound) > 0) && (this.UpperBound.CompareTo(value.UpperBound) < 0))
                {
                    return new Range<T>(lowerBound, value.LowerBound);
                }
                return new Range<T>(lowerBound, this.UpperBound);
            }
            return this;
        }

        public IEnumerable<T> ReverseIterate(Func<T, T> decrementor)
        {
            for (T i = this.UpperBound; this.CompareTo(i) <= 0; i = decrementor(i))
            {
                yield return i;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is Range<T>)
            {
                Range<T> other = (Range<T>) obj;
                return ((this.CompareTo(other) == 0) && (this.UpperBound.CompareTo(other.UpperBound) == 0));
            }
            return false;
        }

        public override int GetHashCode()
        {
            return this.LowerBound.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "[{0} - {1})", new object[] { this.LowerBound, this.UpperBound });
        }

        public static bool operator ==(Range<T> left, Range<T> right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }
            if (((object) left == null) || ((object) right == null))
            {
                return false;
            }
            return (left.CompareTo(right) == 0);
        }

        public static bool operator !=(Range<T> left, Range<T> right)
        {
            return !(left == right);
        }

        public static bool operator >(Range<T> left, Range<T> right)
        {
            return (left.CompareTo(right) > 0);
        }

        public static bool operator <(Range<T> left, Range<T> right)
        {
            return (left.CompareTo(right) < 0);
        }

        public static bool operator >(Range<T> left, T right)
        {
            return (left.CompareTo(right) > 0);
        }

        public static bool operator <(Range<T> left, T right)
        {
            return (left.CompareTo(right) < 0);
        }

        public static bool operator >=(Range<T> left, Range<T> right)
        {
            return !(left.CompareTo(right) < 0);
        }

        public static bool operator <=(Range<T> left, Range<T> right)
        {
            return !(left.CompareTo(right) > 0);
        }

        public static bool operator >=(Range<T> left, T right)
        {
            return !(left.CompareTo(right) < 0);
        }

        public static bool operator <=(Range<T> left, T right)
        {
            return !(left.CompareTo(right) > 0);
        }

        public static Range<T> operator ^(Range<T> left, Range<T> right)
        {
            return left.Complement(right);
        }

        public static Range<T> operator |(Range<T> left, Range<T> right)
        {
            return left.Union(right);
        }

        public static Range<T> operator &(Range<T> left, Range<T> right)
        {
            return left.Intersect(right);
        }

        public int CompareTo(Range<T> other)
        {
            return this.LowerBound.CompareTo(other.LowerBound);
        }

        public int CompareTo(T other)
        {
            return this.LowerBound.CompareTo(other);
        }

        public int CompareTo(object obj)
        {
            if (obj is Range<T>)
            {
                Range<T> value = (Range<T>) obj;
                return this.CompareTo(value);
            }
            if (!(obj is T))
            {
                throw new ArgumentException("Object is not a Range", "obj");
            }
            T other = (T) obj;
            return this.CompareTo(other);
        }

        public T LowerBound
        {
            get
            {
                return this._lowerBound;
            }
        }

        public T UpperBound
        {
            get
            {
                return this._upperBound;
            }
        }
    }
}
