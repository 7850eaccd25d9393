/*
 * Declares the logger that LogManager.GetLogger returns: one set of calls per level from Debug to
 * Fatal, with a plain line, and for most levels an exception or format arguments too.
 */
using System;

namespace BradaRel.diagnostics
{
    /// <summary>
    /// The logger handed out by LogManager, whichever logging backend is in use.
    /// </summary>
    public interface ILog
    {
        void Info(string line);
        void Info(string line, Exception e);
        /// <summary>
        /// Callers put placeholders such as {0} in line, one for each entry of args.
        /// </summary>
        void InfoFormat(string line, params object[] args);
        void Error(string line);
        void Error(string line, Exception e);
        void ErrorFormat(string line, params object[] args);

        void Debug(string line);
        void DebugFormat(string line, params object[] args);

        void Warn(string line);
        void Warn(string line, Exception e);
        void WarnFormat(string line, params object[] args);

        void Fatal(string line);
        void Fatal(string line, Exception e);
    }
}
