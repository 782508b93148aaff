/*
 * Exception that carries only a message and has no inner exception.
 */
using System;

namespace ElsaNix.Library.Common.Errors
{
    public class PermissionException : Exception
    {
        public PermissionException(string message)
            : base(message)
        {
        }
    }
}
