/*
 * Appends leveled, timestamped lines to a session log file under the roaming application-data
 * folder, as an ILog implementation. The constructor sets the shared static path and creates the
 * file and its folder when absent. Every write then splits the message into lines, prefixes each
 * with the time and level, and appends them while holding a writer lock that all instances in the
 * process share.
 */
using BradaRel.controllers;
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace BradaRel.diagnostics
{

    public class CustomLogger : ILog
    {
        /// <summary>
        /// Relative to the ApplicationData folder; it is combined with that folder in the
        /// constructor.
        /// </summary>
        private static readonly String LogFilePathPart = @"TorbeRel\KTSession.log";
        private static readonly String INFO = "INFO";
        private static readonly String ERROR = "ERROR";
        private static readonly String DEBUG = "DEBUG";
        private static readonly String WARN = "WARN";
        private static readonly String FATAL = "FATAL";

        /// <summary>
        /// Static, so all instances serialize their appends and the file creation on this one lock.
        /// </summary>
        private static ReaderWriterLock locker = new ReaderWriterLock();

        /// <summary>
        /// Static and public: each construction sets it again, and writes are skipped while it is
        /// null or empty.
        /// </summary>
        public static String LogFilePath;

        public CustomLogger()
        {
            LogFilePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), LogFilePathPart);
            // Creates the file, and its folder, only when absent.
            if (!File.Exists(LogFilePath))
            {
                FileStream fs = null;
                try
                {
                    // If the lock is not obtained within five seconds, the timeout exception is
                    // caught below and the file is left uncreated.
                    locker.AcquireWriterLock(5000);
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));
                    fs = File.Create(LogFilePath);
                }
                catch (Exception)
                {
                    // shouldn't happen
                }
                finally
                {
                    // The stream is closed at once, since only the empty file is needed.
                    if (fs != null)
                    {
                        fs.Close();
                    }
                    // The lock is released only when it was acquired, because releasing an unheld
                    // writer lock throws.
                    if (locker.IsWriterLockHeld)
                    {
                        locker.ReleaseWriterLock();
                    }
                }
            }
        }

        public void Info(String line)
        {
            writeLine(INFO, line);
        }

        public void Info(String line, Exception e)
        {
            writeLine(INFO, line, e);
        }

        public void InfoFormat(String line, params object[] args)
        {
            writeLineFormat(INFO, line, args);
        }


        public void Error(String line)
        {
            writeLine(ERROR, line);
        }

        public void Error(String line, Exception e)
        {
            writeLine(ERROR, line, e);
        }

        public void ErrorFormat(String line, params object[] args)
        {
            writeLineFormat(ERROR, line, args);
        }

        public void Debug(String line)
        {
            writeLine(DEBUG, line);
        }

        public void Debug(String line, Exception e)
        {
            writeLine(DEBUG, line, e);
        }

        public void DebugFormat(String line, params object[] args)
        {
            writeLineFormat(DEBUG, line, args);
        }


        public void Warn(String line)
        {
            writeLine(WARN, line);
        }

        public void Warn(String line, Exception e)
        {
            writeLine(WARN, line, e);
        }

        public void WarnFormat(String line, params object[] args)
        {
            writeLineFormat(WARN, line, args);
        }


        public void Fatal(String line)
        {
            writeLine(FATAL, line);
        }

        public void Fatal(String line, Exception e)
        {
            writeLine(FATAL, line, e);
        }

        public void FatalFormat(String line, params object[] args)
        {
            writeLineFormat(FATAL, line, args);
        }


        private void writeLine(String level, String line)
        {
            try
            {
                // Each line of a multi-line message, such as an exception trace, gets its own
                // prefix; "a" and "b" joined by NewLine at WARN become two lines, each being the
                // timestamp followed by " [WARN]:" and the text.
                var lines = line.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.None);
                lines = lines.Select(s => GetTimeStamp(DateTime.Now) + " [" + level + "]:" + s).ToArray();
                // Prefixes are built before the lock is taken; a timeout here throws to the
                // caller, and the finally block still releases only a lock that is held.
                locker.AcquireWriterLock(5000);
                if (!String.IsNullOrEmpty(LogFilePath))
                {
                    File.AppendAllLines(LogFilePath, lines);
                }
            }
            finally
            {
                if (locker.IsWriterLockHeld)
                {
                    locker.ReleaseWriterLock();
                }
            }
        }

        private void writeLine(String level, String line, Exception e)
        {
            // e must not be null; its full ToString text, stack trace included, is appended and
            // then split into separate lines.
            writeLine(level, line + " Exception: " + e.ToString());
        }

        private void writeLineFormat(String level, String lineFormat, params object[] args)
        {
            // A format string that refers to more arguments than are given throws a
            // FormatException before anything is written.
            var line = String.Format(lineFormat, args);
            writeLine(level, line);
        }

        private String GetTimeStamp(DateTime value)
        {
            // The four fractional digits give ten-thousandths of a second, separated from the
            // seconds by a colon.
            return value.ToString("yyyy-MM-dd HH:mm:ss:ffff");
        }

    }
}
