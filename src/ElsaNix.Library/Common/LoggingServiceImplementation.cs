/*
 * Writes log lines. Debug goes through System.Diagnostics.Debug, whose calls are dropped from
 * builds without the DEBUG symbol. Info and Error go to standard error with an INFO or ERROR
 * prefix, and a null exception leaves only the message.
 */
using System;
using ElsaNix.Library.Interface;

namespace ElsaNix.Library.Common
{
    public class LoggingServiceImplementation : ILoggingService
    {
        public void Debug(string message)
        {
            System.Diagnostics.Debug.WriteLine(message);
        }

        public void Info(string message)
        {
            Console.Error.WriteLine($"INFO {message}");
        }

        public void Error(string message)
        {
            Console.Error.WriteLine($"ERROR {message}");
        }

        public void Error(Exception exception, string message)
        {
            Console.Error.WriteLine($"ERROR {message} {exception?.Message}");
        }
    }
}
