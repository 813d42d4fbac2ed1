// Stand-in for MvvmCross logging: IMvxLog, its Trace extension, and the default log (the debug output, as logcat would be).
using System;

namespace MvvmCross.Logging
{
    public enum MvxLogLevel { Trace, Debug, Info, Warn, Error, Fatal }

    public interface IMvxLog
    {
        bool Log(MvxLogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters);
    }

    public static class MvxLogExtensions
    {
        public static void Trace(this IMvxLog logger, string message, params object[] args)
            => logger.Log(MvxLogLevel.Trace, () => message, null, args);
    }

    public class MvxDebugLog : IMvxLog
    {
        public bool Log(MvxLogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters)
        {
            // A null messageFunc writes an empty line here, whereas MvvmCross loggers treat such a
            // call as a query of whether the level is enabled.
            var message = messageFunc?.Invoke() ?? "";
            if (formatParameters != null && formatParameters.Length > 0)
            {
                try { message = string.Format(message, formatParameters); }
                catch (FormatException) { message += " " + string.Join(", ", formatParameters); }
            }
            System.Diagnostics.Debug.WriteLine("mvx:" + logLevel + ": " + message + (exception == null ? "" : " " + exception));
            return true;
        }
    }
}
