using System;
using System.Security;

namespace ElteLix.Administrator.Security
{
    [Serializable]
    public class PermissionDeniedException : SecurityException
    {
        public PermissionDeniedException(string message)
            : base(message)
        {
        }
    }
}
