// Stand-in for Unity's Debug: the log goes to standard output; exceptions are logged and counted.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Host.Exceptions++;
            Console.WriteLine("Exception: " + exception);
        }
    }
}
