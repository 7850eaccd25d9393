/*
 * Gathers the add-in's user-facing dialogs: plain and OK/Cancel message boxes, the add-word form,
 * and a fatal error box with details. The message texts are read from resources into static fields
 * once, when the class is initialized.
 */
using BradaRel.Properties;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BradaRel.diagnostics;

namespace BradaRel.forms
{
    public static class UserFeedBack
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(UserFeedBack));

        public static readonly string NotSupportedError = Resources.NotSupportedError;
        public static readonly string WebServiceError = Resources.WebServiceError;
        public static readonly string WordNotSubmittedTryAgain = Resources.WordNotSubmittedTryAgain;
        public static readonly string WordNotSubmittedError = Resources.WordNotSubmittedError;
        public static readonly string WordFatalError = Resources.WordFatalError;
        public static readonly string ConfigCallFailed = Resources.ConfigCallFailed;

        public static void ShowMessageBox(string message)
        {
            System.Windows.Forms.MessageBox.Show(message);
        }

        /// <summary>
        /// Returns true only when the user chooses OK; choosing Cancel or closing the box yields
        /// false.
        /// </summary>
        public static bool ShowMessageBoxOkCancel(string message)
        {
            return MessageBox.Show(message, Resources.PanelName, MessageBoxButtons.OKCancel) == DialogResult.OK;
        }

        //ok returnt een tuple met: word, annotationtype, alternatives, description
        public static Tuple<string, string, SortedSet<string>, string> ShowAddWordForm(string word,
            string wordCategory, Dictionary<string, bool> annotationTypes, string applicationName)
        {
            var addWordForm = new AddWordForm(annotationTypes, word, wordCategory, applicationName);
            var result = addWordForm.ShowDialog();
            log.InfoFormat("EVENT: Closed AddWordForm with {0}", result == DialogResult.OK ? "OK" : "Cancel");
            if (result == DialogResult.OK)
            {
                // The form's values are copied into the tuple before the form is disposed, and the
                // form is disposed on both paths. A cancelled dialog returns null, so callers must
                // check for it.
                var retval = new Tuple<string, string, SortedSet<string>, string>(
                    addWordForm.Word, addWordForm.SelectedAnnotationType, addWordForm.Alternatives, addWordForm.Description);
                addWordForm.Dispose();
                return retval;
            }
            addWordForm.Dispose();
            return null;
        }

        public static void ShowFatalMessage(string details, Exception ex = null)
        {
            // When an exception is given, its ToString text, with message and stack trace, is
            // appended to the details on a new line. The box always shows the generic fatal
            // message along with these details.
            if (ex != null)
            {
                details += Environment.NewLine + ex;
            }
            MessageBoxWithDetails.Show(WordFatalError, Resources.PanelName, details);
        }
    }
}
