/*
 * Switches log4net at run time between detailed DEBUG output and ERROR-only output, applying the
 * level to every repository, to every logger already created, and to the root logger of the
 * default repository.
 */
using System;

namespace BradaRel.diagnostics
{
    public static class LogFileConfiguration
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(LogFileConfiguration));

        /// <summary>
        /// true selects DEBUG, and false selects ERROR.
        /// </summary>
        public static void ToggleExtendedLogging(bool on)
        {
            if (on)
            {
                TurnOnExtendedLogging();
            }
            else
            {
                TurnOffExtendedLogging();
            }
        }

        public static void TurnOnExtendedLogging()
        {
            ToggleLogLevel("DEBUG");
        }

        public static void TurnOffExtendedLogging()
        {
            ToggleLogLevel("ERROR");
        }

        private static void ToggleLogLevel(string level)
        {
            try
            {
                // Both the repository threshold and each existing logger's level are set, because
                // a message has to pass both; the root level set afterwards covers loggers that
                // have no level of their own.
                foreach (log4net.Repository.ILoggerRepository repository in log4net.LogManager.GetAllRepositories())
                {
                    repository.Threshold = repository.LevelMap[level];
                    // A repository that is not a Hierarchy makes this cast throw; the catch logs
                    // it, and repositories already handled keep their new level.
                    log4net.Repository.Hierarchy.Hierarchy hier = (log4net.Repository.Hierarchy.Hierarchy)repository;
                    log4net.Core.ILogger[] loggers = hier.GetCurrentLoggers();
                    foreach (log4net.Core.ILogger logger in loggers)
                    {
                        ((log4net.Repository.Hierarchy.Logger)logger).Level = hier.LevelMap[level];
                    }
                }
                // Get the current repository
                var hierarchy = (log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository();

                // Set the root logging level
                hierarchy.Root.Level = hierarchy.LevelMap[level];
            }
            catch (Exception ex)
            {
                // Any failure is only logged, so the level may end up changed in part.
                log.Error("Unable to change log level", ex);
            }
        }

    }
}
