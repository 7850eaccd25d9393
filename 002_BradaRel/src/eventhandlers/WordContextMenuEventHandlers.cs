using System;
using System.Threading.Tasks;
using BradaRel.controllers;
using BradaRel.diagnostics;
using BradaRel.model;
using BradaRel.model.documentobjects;
using BradaRel.panels;

namespace BradaRel.eventhandlers
{
    /// <summary>
    /// Actions of the right-click menu built by CustomUIContextMenuController. The tags are read
    /// back in the form that class writes them. The actions on a marking act on the marking at the
    /// caret, the one the menu was built for.
    /// </summary>
    public static class WordContextMenuEventHandlers
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WordContextMenuEventHandlers));

        /// <summary>
        /// The tag is the alternative.
        /// </summary>
        public static void alternative_Click(string tag)
        {
            log.InfoFormat("EVENT: Clicked alternative '{0}' in context menu", tag);
            try
            {
                Annotation annotation = GetAnnotationAtCaret(out _, out _);
                if (annotation != null)
                {
                    KTEventHandlers.ReplaceAnnotationText(annotation, tag);
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception in alternative_Click", ex);
            }
        }

        /// <summary>
        /// The tag is "words|category": the selected words, then the annotation category.
        /// </summary>
        public static async Task submitUnmarkedWord_Click(string tag)
        {
            log.InfoFormat("EVENT: Clicked add word in context menu, tag '{0}'", tag);
            try
            {
                // The category is the last part; the selected words may hold the separator too.
                int separator = tag.LastIndexOf(CustomUIContextMenuController.WordTagSeparator);
                string words = tag.Substring(0, separator);
                string category = tag.Substring(separator + CustomUIContextMenuController.WordTagSeparator.Length);
                await KTEventHandlers.SubmitUnmarkedWordAsync(words, category, KTAddInController.Instance.GetApplicationId());
            }
            catch (Exception ex)
            {
                log.Error("Exception in submitUnmarkedWord_Click", ex);
            }
        }

        /// <summary>
        /// The tag is "text|reason|wordCategory|type": the marked text, the annotation's reason,
        /// the word category (or the type when it has none) and the annotation type.
        /// </summary>
        public static async Task submitMarkedWord_Click(string tag)
        {
            log.InfoFormat("EVENT: Clicked remove word in context menu, tag '{0}'", tag);
            try
            {
                string[] parts = tag.Split(new string[] { CustomUIContextMenuController.WordTagSeparator }, StringSplitOptions.None);
                await KTEventHandlers.SubmitMarkedWordAsync(parts[0], parts[1], parts[2], parts[3], KTAddInController.Instance.GetApplicationId());
            }
            catch (Exception ex)
            {
                log.Error("Exception in submitMarkedWord_Click", ex);
            }
        }

        public static void ignoreOnce_Click()
        {
            RemoveAnnotationAtCaret("ignore once", (document, annotation) => document.IgnoreOnce(annotation));
        }

        public static void ignoreAll_Click()
        {
            RemoveAnnotationAtCaret("ignore all", (document, annotation) => document.IgnoreAll(annotation));
        }

        public static void removeWord_Click()
        {
            RemoveAnnotationAtCaret("remove word", (document, annotation) => document.DeleteWord(annotation));
        }

        private static void RemoveAnnotationAtCaret(string action, Action<WordDocument, Annotation> remove)
        {
            log.InfoFormat("EVENT: Clicked {0} in context menu", action);
            try
            {
                Annotation annotation = GetAnnotationAtCaret(out WordDocument document, out IPanel panel);
                if (annotation != null)
                {
                    remove(document, annotation);
                    AfterAnnotationRemoved(document, panel);
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception in " + action + " in context menu", ex);
            }
        }

        /// <summary>
        /// The tag is the alternative; every marking of the same type and text gets it.
        /// </summary>
        public static void replaceAll_Click(string tag)
        {
            log.InfoFormat("EVENT: Clicked replace all with '{0}' in context menu", tag);
            try
            {
                Annotation annotation = GetAnnotationAtCaret(out WordDocument document, out IPanel panel);
                if (annotation != null)
                {
                    KTEventHandlers.ReplaceAllAnnotationTexts(annotation.Range.Text.Trim(), annotation.Type, tag);
                    // The single replacements leave the counts to the caller.
                    panel?.UpdateProblemCounts(document.AnnotationTypeCounts);
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception in replaceAll_Click", ex);
            }
        }

        /// <summary>
        /// Null when there is no current document or no marking at the caret.
        /// </summary>
        private static Annotation GetAnnotationAtCaret(out WordDocument document, out IPanel panel)
        {
            IDocumentPanelController controller = KTAddInController.Instance.GetCurrentControl();
            document = controller?.Document as WordDocument;
            panel = controller?.Panel;
            Annotation annotation = document?.GetCurrentSelectedAnnotation();
            if (annotation == null)
            {
                log.Warn("GetAnnotationAtCaret - no marked annotation at the caret");
            }
            return annotation;
        }

        /// <summary>
        /// The panel counts follow the document, and the alternatives of the removed marking go.
        /// </summary>
        private static void AfterAnnotationRemoved(WordDocument document, IPanel panel)
        {
            KTAddInController.Instance.SelectedAnnotation = null;
            if (panel != null)
            {
                panel.UpdateProblemCounts(document.AnnotationTypeCounts);
                KTEventHandlers.updateAlternativesOverview(null, panel);
            }
        }
    }
}
