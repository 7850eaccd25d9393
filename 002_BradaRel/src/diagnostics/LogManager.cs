/*
 * Chooses the logging back end: a no-op logger when DisableLogging is set, one shared custom
 * logger when the registry asks for custom logging, and otherwise a log4net logger per name.
 * GetLogger follows whatever InitializeLogger last chose; before any call to it, GetLogger returns
 * log4net wrappers.
 */
using BradaRel.controllers;
using Microsoft.Win32;
using System;
using System.Diagnostics;

namespace BradaRel.diagnostics
{
    public static class LogManager
    {
        public static readonly string FallbackRegPathWord = @"HKEY_LOCAL_MACHINE\Software\Microsoft\Office\Word\AddIns\TorbeRel";
        public static readonly string FallbackRegPathOutlook = @"HKEY_LOCAL_MACHINE\Software\Microsoft\Office\Outlook\AddIns\TorbeRel Outlook";
        public static readonly string FallbackRegPathKwaliTaalWord = @"HKEY_LOCAL_MACHINE\Software\Microsoft\Office\Outlook\AddIns\KwaliTaal Word";
        public static readonly string FallbackRegPathStaveringWord = @"HKEY_LOCAL_MACHINE\Software\Microsoft\Office\Word\AddIns\FryskeStaveringshifker";
        public static readonly string FallbackRegPathStaveringOutlook = @"HKEY_LOCAL_MACHINE\Software\Microsoft\Office\Outlook\AddIns\FryskeStaveringshifkerOutlook";

        private static ILog Log;
        private static bool useCustomLogger = false;
        /// <summary>
        /// Checked on each GetLogger call, so it only affects loggers requested afterwards.
        /// </summary>
        public static bool DisableLogging = false;

        public static ILog GetLogger(object ignored)
        {
            if (DisableLogging)
            {
                return new NoopLogger();
            }

            if (useCustomLogger)
            {
                if (Log == null)
                {
                    // Created on first request and shared by all callers; the argument is ignored
                    // in this mode.
                    Log = new CustomLogger();
                }
                return Log;
            }
            else
            {
                // The argument's ToString becomes the log4net logger name, e.g. the type name when
                // a Type is passed.
                return new Log4NetWrapper(log4net.LogManager.GetLogger(ignored.ToString()));
            }
        }

        public static bool shouldInitializeLog4Net(string registryPath)
        {
            if (!String.IsNullOrWhiteSpace(registryPath))
            {
                string value = KTConfigController.GetRegistryValue32(registryPath, "CustomLogging");

                // Only the exact string "1" switches to the custom logger; a missing path, a
                // missing value or anything else keeps log4net.
                if (!String.IsNullOrWhiteSpace(value) && "1".Equals(value))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool isLog4NetInitialized()
        {
            return log4net.LogManager.GetRepository().Configured;
        }

        public static void InitializeLogger(string registryPath = null)
        {
            if (shouldInitializeLog4Net(registryPath))
            {
                // XML configuration is loaded only once, even if InitializeLogger runs several
                // times.
                if (!isLog4NetInitialized())
                {
                    log4net.Config.XmlConfigurator.Configure();
                }
                useCustomLogger = false;
            }
            else
            {
                useCustomLogger = true;
            }
        }
    }

    /// <summary>
    /// Implements ILog by discarding every call, for use when logging is disabled.
    /// </summary>
    public class NoopLogger : ILog
    {
        public void Info(string line) { }
        public void Info(string line, Exception e) { }
        public void InfoFormat(string line, params object[] args) { }
        public void Error(string line) { }
        public void Error(string line, Exception e) { }
        public void ErrorFormat(string line, params object[] args) { }

        public void Debug(string line) { }
        public void Debug(string line, Exception e) { }
        public void DebugFormat(string line, params object[] args) { }

        public void Warn(string line) { }
        public void Warn(string line, Exception e) { }
        public void WarnFormat(string line, params object[] args) { }

        public void Fatal(string line) { }
        public void Fatal(string line, Exception e) { }
        public void FatalFormat(string line, params object[] args) { }
    }
}
