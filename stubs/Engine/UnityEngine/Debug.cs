// Stands in for UnityEngine.Debug: logs to the console; counts the exceptions logged (test-only: ExceptionCount, LastException).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Test-only: exceptions logged since Frame.Reset (scripts that threw in a magic method or coroutine).</summary>
        public static int ExceptionCount { get; internal set; }

        /// <summary>Test-only: the last exception logged since Frame.Reset.</summary>
        public static Exception LastException { get; internal set; }

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            ExceptionCount++;
            LastException = exception;
            Console.Error.WriteLine(exception);
        }
    }
}
