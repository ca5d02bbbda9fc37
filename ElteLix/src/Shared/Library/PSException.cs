using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using ElteLix.Shared.Library;

namespace ElteLix.Shared.Library
{
    [Serializable]
    public class PSException : Exception
    {
        private string originalExceptionType = null;
        private string originalStackTrace = null;

        public PSException()
            : base("Error: ")
        {
            ExceptionFormatter ef = new ExceptionFormatter();
            ef.LogException("", this);
        }

        public PSException(string message)
            : base(message)
        {
            ExceptionFormatter ef = new ExceptionFormatter();
            ef.LogException("", this);
        }

        /// <summary>
        /// Initializes a new instance with a message and inner exception.
        /// </summary>
        public PSException(string message, Exception innerException)
            : base(message, innerException)
        {
            ExceptionFormatter ef = new ExceptionFormatter();
            ef.LogException("", this);
        }

        /// <summary>
        /// Throws a PSException with the message and inner exception; the level is the caller's log level.
        /// </summary>
        public static void Throw(Enum level, Exception innerException, string message)
        {
            throw new PSException(message, innerException);
        }

        /// <summary>
        /// Reads a procedure's result code and message from its output parameters (any parameter type with a
        /// Value property); true when the code reports an error (non-zero).
        /// </summary>
        public static bool ErrorOccurred(out string message, out short results, object resultParameter, object messageParameter)
        {
            object result = ParameterValue(resultParameter);
            object text = ParameterValue(messageParameter);
            results = result == null || result is DBNull ? (short)0 : Convert.ToInt16(result);
            message = text == null || text is DBNull ? null : text.ToString();
            return results != 0;
        }

        private static object ParameterValue(object parameter)
        {
            if (parameter == null)
                return null;
            System.ComponentModel.PropertyDescriptor value = System.ComponentModel.TypeDescriptor.GetProperties(parameter)["Value"];
            return value == null ? null : value.GetValue(parameter);
        }

        /// <summary>
        /// Restores the original exception type and stack trace from the serialized data.
        /// </summary>
        /// <param name="info">the serialized object data</param>
        /// <param name="context">the streaming context</param>
        protected PSException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            foreach (SerializationEntry entry in info)
            {
                if (entry.Name == "originalExceptionType")
                {
                    this.originalExceptionType = entry.Value as string;
                }
                else if (entry.Name == "originalStackTrace")
                {
                    this.originalStackTrace = entry.Value as string;
                }
            }
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            if (this.OriginalExceptionType != null)
            {
                info.AddValue("originalExceptionType", this.OriginalExceptionType);
                info.AddValue("originalStackTrace", this.OriginalStackTrace);
            }
            else
            if (this.originalExceptionType != null)
            {
                info.AddValue("originalExceptionType", this.originalExceptionType);
                info.AddValue("originalStackTrace", this.originalStackTrace);
            }
        }

        /// <summary>
        /// The original exception type that we are converting.
        /// </summary>
        public string OriginalExceptionType
        {
            get { return this.originalExceptionType; }
            set { this.originalExceptionType = value; }
        }

        /// <summary>
        /// The original exception's stack trace when we are converting.
        /// </summary>
        public string OriginalStackTrace
        {
            get { return this.originalStackTrace; }
            set { this.originalStackTrace = value; }
        }
    }
}
