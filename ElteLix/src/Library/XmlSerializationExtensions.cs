using System.Collections.Generic;

namespace ElteLix.Library
{
    /// <summary>
    /// Types that carry values through XML serialization.
    /// </summary>
    public static class XmlSerializationExtensions
    {
        /// <summary>A list of values that XmlSerializer writes and reads as one element.</summary>
        public class Serializable<T> : List<T>
        {
            public Serializable()
            {
            }

            public Serializable(T value)
            {
                Add(value);
            }
        }
    }
}
