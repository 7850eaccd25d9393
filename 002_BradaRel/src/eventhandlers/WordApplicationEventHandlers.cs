using System;
using BradaRel.controllers;
using BradaRel.diagnostics;
using BradaRel.model;
using BradaRel.model.documentobjects;
using BradaRel.panels;
using Word = Microsoft.Office.Interop.Word;

namespace BradaRel.eventhandlers
{
    public static class WordApplicationEventHandlers
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WordApplicationEventHandlers));

        /// <summary>
        /// The caret moved. When it is in a marked word, that annotation becomes the selected one
        /// and its alternatives are shown in the panel; otherwise the alternatives are hidden. The
        /// annotations at the caret are remembered, so typing in them clears their marking.
        /// </summary>
        public static void application_WindowSelectionChange(Word.Selection sel, WordDocument doc, IPanel panel, bool isMeetlat)
        {
            try
            {
                Word.Range range = sel.Range;
                // A caret is probed with the character after it, as Word's Selection.Text gives
                // it, so a caret inside a marked word finds that word.
                if (range.Start == range.End)
                {
                    range.MoveEnd(Word.WdUnits.wdCharacter, 1);
                }
                (doc as KTWordDocument)?.RememberClickedAnnotations(range);
                Annotation annotation = doc.GetTopMarkedAnnotationAt(range.Start);
                log.DebugFormat("application_WindowSelectionChange - position: {0}, annotation: '{1}', meetlat: {2}", range.Start, annotation?.OriginalText, isMeetlat);
                KTAddInController.Instance.SelectedAnnotation = annotation;
                KTEventHandlers.updateAlternativesOverview(annotation, panel);
                ComObjectController.Cleanup(range);
            }
            catch (Exception ex)
            {
                log.Error("Exception in application_WindowSelectionChange", ex);
            }
        }
    }
}
