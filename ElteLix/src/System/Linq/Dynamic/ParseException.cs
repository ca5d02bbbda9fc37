/*
 * Carries a parse error message together with the index where parsing failed, and renders both as
 * one line of text, e.g. message "Syntax error" at 7 becomes "Syntax error (at index 7)".
 */
namespace System.Linq.Dynamic
{
    /// <summary>
    /// A parse exception
    /// </summary>
    public sealed class ParseException : Exception
    {
        /// <summary>
        /// Character index given by the thrower, stored unchecked, so any int passes through,
        /// including a negative one.
        /// </summary>
        private int position;

        /// <summary>Initializes a new instance of the ParseException class.</summary>
        public ParseException(string message, int position)
            : base(message)
        {
            this.position = position;
        }

        /// <summary>
        /// Gets the Position.
        /// </summary>
        public int Position
        {
            get { return position; }
        }

        /// <summary>
        /// Output this exception as a string
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} (at index {1})", Message, position);
        }
    }
}
