/*
 * Sends a message to the target manager's info or error log according to its severity. Any other
 * severity value is discarded without being written.
 */
using DpackCollector.Utility.Enums;

namespace DpackCollector.Helper
{
    public class LoggerHelper : HelperBase
    {
        private LoggerHelper() { }

        public static void Log(LogSeverity severity, string message)
        {
            switch (severity)
            {
                case LogSeverity.Info:
                    TargetManager.LogInfo(message);
                    break;
                case LogSeverity.Error:
                    TargetManager.LogError(message);
                    break;
            }
        }
    }
}
