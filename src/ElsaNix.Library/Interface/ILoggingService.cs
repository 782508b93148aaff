/*
 * Logging contract with debug, info and error levels; one Error overload also takes an exception.
 */
using System;

namespace ElsaNix.Library.Interface
{
    public interface ILoggingService
    {
        void Debug(string message);
        void Info(string message);
        void Error(string message);
        void Error(Exception exception, string message);
    }
}
