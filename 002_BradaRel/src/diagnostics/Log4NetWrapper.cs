/*
 * Adapts a log4net logger to the project's ILog interface. Each method passes its arguments
 * unchanged to the wrapped log4net method of the same name and level, so level filtering,
 * formatting and output are all left to log4net.
 */
using System;

namespace BradaRel.diagnostics
{

    public class Log4NetWrapper : ILog
    {
        /// <summary>
        /// Set once in the constructor; no member checks it for null, so a null argument fails on
        /// the first logging call.
        /// </summary>
        private log4net.ILog _instance;

        /// <summary>
        /// Takes an existing log4net logger; the wrapper adds no state of its own.
        /// </summary>
        public Log4NetWrapper(log4net.ILog log4NetInstance)
        {
            _instance = log4NetInstance;
        }

        public void Info(String line)
        {
            _instance.Info(line);
        }

        public void Info(String line, Exception e)
        {
            _instance.Info(line, e);
        }

        public void InfoFormat(String line, params object[] args)
        {
            // The Format variants pass the format string and arguments to log4net, which does the
            // formatting.
            _instance.InfoFormat(line, args);
        }


        public void Error(String line)
        {
            _instance.Error(line);
        }

        public void Error(String line, Exception e)
        {
            _instance.Error(line, e);
        }

        public void ErrorFormat(string line, params object[] args)
        {
            _instance.ErrorFormat(line, args);
        }

        public void Debug(String line)
        {
            _instance.Debug(line);
        }

        public void Debug(String line, Exception e)
        {
            _instance.Debug(line, e);
        }

        public void DebugFormat(string line, params object[] args)
        {
            _instance.DebugFormat(line, args);
        }


        public void Warn(String line)
        {
            _instance.Warn(line);
        }

        public void Warn(String line, Exception e)
        {
            _instance.Warn(line, e);
        }

        public void WarnFormat(string line, params object[] args)
        {
            _instance.WarnFormat(line, args);
        }


        public void Fatal(String line)
        {
            _instance.Fatal(line);
        }

        public void Fatal(String line, Exception e)
        {
            _instance.Fatal(line, e);
        }

        public void FatalFormat(string line, params object[] args)
        {
            _instance.FatalFormat(line, args);
        }
    }
}
