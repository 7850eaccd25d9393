using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BradaRel.controllers;
using BradaRel.diagnostics;
using Word = Microsoft.Office.Interop.Word;

namespace BradaRel.eventhandlers
{
    /// <summary>
    /// Word only says that a save is about to happen. This class is told of each coming save
    /// through track_DocumentBeforeSave and raises one of its events once that save is over.
    /// </summary>
    public class WordSaveHandler
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WordSaveHandler));

        // How often the end of a save is checked, in milliseconds.
        private const int CheckInterval = 100;

        public delegate void AfterSaveEventHandler(Word.Document doc, bool isClosed, string originalDocId);

        /// <summary>
        /// An auto-recover save: the document itself stays unsaved.
        /// </summary>
        public event AfterSaveEventHandler AfterAutoSaveEvent;
        /// <summary>
        /// A save through the Save As dialog; the document may have a new name.
        /// </summary>
        public event AfterSaveEventHandler AfterUiSaveEvent;
        public event AfterSaveEventHandler AfterSaveEvent;

        private readonly Word.Application application;
        private readonly bool reportClosedDocuments;

        /// <summary>
        /// With reportClosedDocuments false, a save after which the document is closed raises no
        /// event, because the document can then no longer be read.
        /// </summary>
        public WordSaveHandler(Word.Application application, bool reportClosedDocuments)
        {
            this.application = application;
            this.reportClosedDocuments = reportClosedDocuments;
        }

        /// <summary>
        /// Called from Word's DocumentBeforeSave. Word saves after this returns, so the check for
        /// the end of the save runs on a timer of the same thread.
        /// </summary>
        public void track_DocumentBeforeSave(Word.Document Doc, ref bool SaveAsUI, ref bool Cancel)
        {
            if (Cancel)
            {
                return;
            }
            string originalDocId = Doc.FullName;
            bool saveAsUI = SaveAsUI;
            bool wasSaved = Doc.Saved;
            log.InfoFormat("track_DocumentBeforeSave - document: '{0}', save as dialog: {1}", originalDocId, saveAsUI);

            Timer timer = new Timer();
            timer.Interval = CheckInterval;
            timer.Tick += (sender, e) =>
            {
                try
                {
                    bool isClosed = IsClosed(Doc);
                    // A plain save is over at the first tick. The Save As dialog keeps the message
                    // loop running, so then the name or the saved state must change first.
                    bool finished = isClosed || !saveAsUI
                        || !originalDocId.Equals(Doc.FullName)
                        || (!wasSaved && Doc.Saved);
                    if (!finished)
                    {
                        return;
                    }
                    timer.Stop();
                    timer.Dispose();
                    RaiseAfterSave(Doc, isClosed, originalDocId, saveAsUI);
                }
                catch (Exception ex)
                {
                    timer.Stop();
                    timer.Dispose();
                    log.Error("track_DocumentBeforeSave - failed to handle the end of the save of " + originalDocId, ex);
                }
            };
            timer.Start();
        }

        private void RaiseAfterSave(Word.Document doc, bool isClosed, string originalDocId, bool saveAsUI)
        {
            if (isClosed && !reportClosedDocuments)
            {
                log.InfoFormat("RaiseAfterSave - document '{0}' was closed after the save", originalDocId);
                return;
            }
            if (saveAsUI)
            {
                AfterUiSaveEvent?.Invoke(doc, isClosed, originalDocId);
            }
            else if (!isClosed && !doc.Saved)
            {
                // An auto-recover save writes a copy and leaves the document unsaved.
                AfterAutoSaveEvent?.Invoke(doc, isClosed, originalDocId);
            }
            else
            {
                AfterSaveEvent?.Invoke(doc, isClosed, originalDocId);
            }
        }

        /// <summary>
        /// A closed document is no longer among Word's documents, or can no longer be read.
        /// </summary>
        private bool IsClosed(Word.Document doc)
        {
            try
            {
                string fullName = doc.FullName;
                foreach (Word.Document open in application.Documents)
                {
                    bool same = fullName.Equals(open.FullName);
                    ComObjectController.Cleanup(open);
                    if (same)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (COMException)
            {
                return true;
            }
        }
    }
}
