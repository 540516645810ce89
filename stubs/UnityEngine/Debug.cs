// Stand-in for Unity's Debug and Application (UnityEngine): log lines printed to standard output and handed to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
    }

    public static class Debug
    {
        public static void Log(object _message)
        {
            Application.Write(_message, string.Empty, LogType.Log);
        }

        public static void LogWarning(object _message)
        {
            Application.Write(_message, string.Empty, LogType.Warning);
        }

        public static void LogError(object _message)
        {
            Application.Write(_message, string.Empty, LogType.Error);
        }

        public static void LogException(Exception _exception)
        {
            Application.Write(_exception.GetType().Name + ": " + _exception.Message, _exception.StackTrace ?? string.Empty, LogType.Exception);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string _condition, string _stackTrace, LogType _type);

        public static event LogCallback logMessageReceived;

        internal static void Write(object _message, string _stackTrace, LogType _type)
        {
            string text = _message == null ? "Null" : _message.ToString();
            Console.WriteLine(_type == LogType.Log ? text : _type + ": " + text);
            if (_stackTrace.Length > 0)
                Console.WriteLine(_stackTrace);
            if (logMessageReceived != null)
                logMessageReceived(text, _stackTrace, _type);
        }
    }
}
