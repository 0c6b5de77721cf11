using System.Diagnostics;

namespace Mars.Common.Logging
{
    /// <summary>
    /// Writes the program's log through System.Diagnostics.Trace.
    /// </summary>
    public static class Log
    {
        public static void Warn(string message)
        {
            Trace.TraceWarning(message);
        }

        public static void WarnFormat(string format, params object[] args)
        {
            Trace.TraceWarning(format, args);
        }

        public static void InfoFormat(string format, params object[] args)
        {
            Trace.TraceInformation(format, args);
        }
    }
}
