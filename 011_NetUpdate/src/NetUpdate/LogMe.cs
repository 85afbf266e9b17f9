/*
 * Routes the program's log messages through one NLog logger, at a level chosen by the caller's
 * LogType. InitializeLogConfigurations builds the configuration in code and sends every level from
 * every logger to three places: the console, a daily file and the Windows event log. Main calls it
 * before anything else logs, and exceptions are flattened into one Error-level text line.
 */
using System;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace NetUpdate
{
    public static class LogMe
    {
        /// <summary>
        /// Created when the class is first touched, possibly before any configuration exists;
        /// ReconfigExistingLoggers at the end of InitializeLogConfigurations makes it pick up the
        /// new targets.
        /// </summary>
        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public static void Add(string message, LogType _type = LogType.Info)
        {
            // A LogType with no case here logs nothing.
            switch (_type)
            {
                case LogType.Error:
                    logger.Error(message);
                    break;
                case LogType.Info:
                    logger.Info(message);
                    break;
                case LogType.Trace:
                    logger.Trace(message);
                    break;
                case LogType.Debug:
                    logger.Debug(message);
                    break;
            }
        }

        public static void Add(Exception ex, string additionalMessage = "")
        {
            // With the default empty additionalMessage the line starts with " > ", followed by
            // message, source and stack trace separated by " | ".
            Add(additionalMessage + " > " +  ex.Message + " | " + ex.Source + " | " + ex.StackTrace, LogType.Error);
        }

        public static void InitializeLogConfigurations()
        {
            LoggingConfiguration config = new NLog.Config.LoggingConfiguration();
            ColoredConsoleTarget consoleTarget = new ColoredConsoleTarget("Console");
            consoleTarget.Layout = "${date:format=HH\\:mm\\:ss} ${level} ${message} ${exception}";
            config.AddTarget(consoleTarget);
            FileTarget fileTarget = new FileTarget("FileTarget");
            // ${basedir} is the application folder, so one file per day is written under its log
            // subfolder.
            fileTarget.FileName = "${basedir}/log/Log_${shortdate}.log";
            fileTarget.Layout = "${longdate} ${level} ${message}  ${exception}";
            config.AddTarget(fileTarget);
            EventLogTarget logEventTarget = new EventLogTarget();
            logEventTarget.Source = "NetUpdate";
            logEventTarget.Log = "NetUpdate";
            logEventTarget.Name = "eventlog";
            logEventTarget.Layout = "${message}${newline}${exception:format=ToString}";
            config.AddTarget(logEventTarget);
                  

            config.AddRuleForAllLevels(consoleTarget, "*");
            config.AddRuleForAllLevels(fileTarget, "*");
            config.AddRuleForAllLevels(logEventTarget, "*");
            LogManager.Configuration = config;
            LogManager.ReconfigExistingLoggers();
        }
    }
}
