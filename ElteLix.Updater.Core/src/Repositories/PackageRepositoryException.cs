/*
 * Defines the exception for package repository failures. It can record the action and repository
 * Uri involved, plus an original exception type and stack trace kept as plain strings. The
 * action/repository constructor builds the message from both values. GetObjectData and the
 * protected constructor write and read the same four extra keys, so these fields survive
 * serialization alongside the base Exception data.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace ElteLix.Updater.Core.Repositories
{
    [Serializable]
    public class PackageRepositoryException : Exception
    {
        /// <summary>
        /// Set only through the public properties or during deserialization; the property getters
        /// turn a null here into an empty string.
        /// </summary>
        private string originalExceptionType;
        private string originalStackTrace;

        public PackageRepositoryException()
            : base("An unknown error has occured in a package repository.")
        {
        }

        public PackageRepositoryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The message uses the Uri's OriginalString, the text as it was first given, so the source
        /// appears as the caller wrote it and not in normalized form.
        /// </summary>
        public PackageRepositoryException(string action, Uri repository, Exception innerException)
            : base(
                String.Format("Error occured while performing action '{0}' from source '{1}'", action, repository.OriginalString),
                innerException)
        {
            Action = action;
            Repository = repository;
        }

        protected PackageRepositoryException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // These key names must match those written in GetObjectData; a key renamed on only one
            // side makes GetString or GetValue throw a SerializationException when reading.
            originalExceptionType = info.GetString("originalExceptionType");
            originalStackTrace = info.GetString("originalStackTrace");
            Action = info.GetString("Action");
            Repository = (Uri)info.GetValue("Repository", typeof(Uri));
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            info.AddValue("originalExceptionType", originalExceptionType);
            info.AddValue("originalStackTrace", originalStackTrace);
            info.AddValue("Action", Action);
            // The Uri is stored with its declared type so the deserialization constructor can read
            // it back with GetValue and a cast to Uri.
            info.AddValue("Repository", Repository, typeof(Uri));

            // The base call adds the message, inner exception and other standard Exception fields
            // after the custom keys.
            base.GetObjectData(info, context);
        }

        public string Action { get; private set; }

        public Uri Repository { get; private set; } 

        public string OriginalStackTrace
        {
            get
            {
                // An unset trace reads as String.Empty, so callers can concatenate or print it
                // without a null check.
                return originalStackTrace ?? String.Empty;
            }
            set
            {
                originalStackTrace = value;
            }
        }

        public string OriginalExceptionType
        {
            get
            {
                return originalExceptionType ?? String.Empty;
            }
            set
            {
                originalExceptionType = value;
            }
        }
    }
}
