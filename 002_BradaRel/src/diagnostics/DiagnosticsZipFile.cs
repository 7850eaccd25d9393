/*
 * Packs diagnostic files into a zip whose location the user picks in a save dialog. CreateZipFile
 * shows the dialog on its own STA thread and deletes any file already at the chosen path. It then
 * collects the roaming user config, every log4net rolling log file and the application config into
 * DiagnosticFiles. Around the archiving it closes the log appenders' file handles so their files
 * can be read, and reopens them in a finally block. A failure on one file is logged, and the
 * remaining files are still added.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using log4net.Appender;

using BradaRel.controllers;

namespace BradaRel.diagnostics
{
    public class DiagnosticsZipFile
    {
        /// <summary>
        /// The default file name offered in the save dialog.
        /// </summary>
        private String DiagnosticsZipFilename = "KTBestanden.zip";

        /// <summary>
        /// Rebuilt on each GatherFilenames call and read only by CreateZipFile.
        /// </summary>
        private List<String> DiagnosticFiles = new List<string>();
 
        public DiagnosticsZipFile() { }

        private void GatherFilenames()
        {
            // Cleared first, so a second export does not add every path twice.
            DiagnosticFiles.Clear();
            LocateUserConfig();
            LocateLogFile();
            LocateDllConfig();
        }

        private void LocateUserConfig()
        {
            // The returned path is where the roaming per-user config would be, even if no file
            // exists there yet; adding a missing file fails and is only logged.
            var configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoaming);
            if (configFile != null)
            {
                DiagnosticFiles.Add(configFile.FilePath);
            }
        }

        private void LocateLogFile()
        {
            // Every RollingFileAppender in the default repository adds its current file name;
            // rolled backup files are not added.
            log4net.LogManager.GetRepository().GetAppenders().OfType<RollingFileAppender>().ToList().ForEach(a =>
            {
                DiagnosticFiles.Add(a.File);
            });
        }

        private void ReleaseLogFileLocks()
        {
            log4net.LogManager.GetRepository().GetAppenders().OfType<RollingFileAppender>().ToList().ForEach(a =>
            {
                // Closing the appender's file handle lets the archive open the log file for
                // reading.
                a.LockingModel.CloseFile();
            });

        }
        private void AcquireLogFileLocks()
        {
            log4net.LogManager.GetRepository().GetAppenders().OfType<RollingFileAppender>().ToList().ForEach(a =>
            {
                // Reopens each file with the appender's own append flag and encoding.
                a.LockingModel.OpenFile(a.File, a.AppendToFile, a.Encoding);
            });
        }

        private void LocateDllConfig()
        {
            // The configuration file path of the current application domain.
            DiagnosticFiles.Add(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
        }

        /*
         * Parameterless code can lead to a GUI dialog, so can only be called on the main GUI thread.
         * Outlook with .NET 3.5 runs on the STA thread, but .NET 4.0 doesn't. GetZipFileDestinationSTAThread is an alternative version 
         * which coerces the GUI thread to STA. 
         */
        private String GetZipFileDestination()
        {
            // Returns an empty string when the dialog is cancelled.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "Zip files (*.zip)|*.zip";
            saveFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            saveFileDialog.FileName = DiagnosticsZipFilename;

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                return saveFileDialog.FileName;
            }
            else
            {
                return String.Empty;
            }
        }

        /*
         * Coerce GUI thread to STA
         */
        private String GetZipFileDestinationSTAThread()
        {
            string selectedPath = String.Empty;

            // The dialog runs on a new thread; selectedPath is written there and read only after
            // Join.
            Thread t = new Thread(() =>
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Zip files (*.zip)|*.zip";
                saveFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                saveFileDialog.FileName = DiagnosticsZipFilename;

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    selectedPath = saveFileDialog.FileName;
                }
            });

            // The apartment state has to be set before Start, and the dialog needs an STA thread.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // this line is super important for the previous version
            t.Join();

            // Empty when the user cancelled.
            return selectedPath;
        }
        private static readonly ILog log = LogManager.GetLogger(typeof(DiagnosticsZipFile));
        /// <summary>
        /// Returns the chosen path, or an empty string on cancel; the path is returned even when
        /// archiving failed, with the errors only in the log.
        /// </summary>
        public String CreateZipFile()
        {
            String zipFilePath = String.Empty;
            try
            {
                /*
                 * This line is super important for the previous version
                 * alternatively, the outlook app needs to use STAThread
                 */
                zipFilePath = GetZipFileDestinationSTAThread();
                log.InfoFormat("Create zipfile {0}", zipFilePath);

                // Cancelling ends the export here, with nothing written.
                if (!String.IsNullOrEmpty(zipFilePath))
                {
                    if (System.IO.File.Exists(zipFilePath))
                    {
                        log.InfoFormat("Zipfile {0} already exists. Deleting." , zipFilePath);
                        // ZipFile.Open in Create mode fails when the file already exists, so an
                        // earlier file at that path is removed first.
                        System.IO.File.Delete(zipFilePath);
                    }

                    GatherFilenames();

                    DiagnosticFiles.ForEach(s =>
                    {
                        log.InfoFormat("File {0}", s);
                    });

                    // Closes the log files just before the archive reads them; the finally block
                    // below reopens them even if archiving throws.
                    ReleaseLogFileLocks();

                    try
                    {
                        using (ZipArchive archive = ZipFile.Open(zipFilePath, ZipArchiveMode.Create))
                        {
                            foreach (String s in DiagnosticFiles)
                            {
                                try 
                                {
                                    // The entry name is the file name, so two files with the same
                                    // name give duplicate entries.
                                    archive.CreateEntryFromFile(s, System.IO.Path.GetFileName(s));
                                }
                                catch(Exception ex)
                                {
                                    // A missing or unreadable file is logged and skipped, and the
                                    // rest are still added.
                                    log.Error("Exception adding to zipfile " + s, ex);
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Also when the archive throws, so logging goes on.
                        AcquireLogFileLocks();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure, such as a failed delete, is logged, and the path is still
                // returned.
                log.Error("Exception creating zipfile "+zipFilePath, ex);
            }

            return zipFilePath;
        }
    }
}
