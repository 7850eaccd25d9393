/*
 * Declares what the controllers and event handlers need from a document in the host application:
 * identity and text, tokens, the service's evaluation results, and the marking, clearing and
 * replacing of annotations.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BradaRel.model.documentobjects;
using BradaRel.panels;
using BradaRel.webservice.messages;

namespace BradaRel.model
{
    /// <summary>
    /// A document that can be evaluated and whose annotations can be marked in the host
    /// application.
    /// </summary>
    public interface IDocument
    {
        string DocId { get; set; }
        string DocName { get; set; }
        string Content { get; set; }
        bool HasEvaluation { get; }
        /// <summary>
        /// Keyed by annotation type; the context-menu handlers pass it to the panel's
        /// UpdateProblemCounts after a marking is removed or replaced.
        /// </summary>
        Dictionary<string, int> AnnotationTypeCounts { get; set; }

        Task<List<Token>> GetTokensAsync();
        bool CanAccessDocument();
        void ClearAllAnnotations();
        bool ClearAnnotation(Annotation annotation);
        void ClearAnnotations(string annotationType);
        void ClearCurrentMarkingsAndRestoreOriginalFormatting(bool doClear, IPanel panel);
        bool GetPartialEvaluation();
        void SetPartialEvaluation(bool partial, bool usePreviousSelection = false);
        bool HasTextSelection();
        void MarkSelectedAnnotationTypes(IPanel panel = null);
        void RemoveAllAnnotations();
        void RemoveAnnotation(Annotation a);
        void RemoveAnnotationsWithReasonOfType(string reason, string annotationType);
        /// <summary>
        /// MeetlatDocument's override also clears its stored meetlat id, so the next check starts
        /// afresh.
        /// </summary>
        void RemoveEvaluation();
        bool ReplaceAnnotationText(Annotation annotation, string newText);
        void RestoreOriginalTextFormatting();
        AnnotatedDocument SetEvaluationResults(KTEvaluateResponse response);
        void StoreOriginalFormattingAndMarkSelectedAnnotationTypes(bool forceStore, IPanel panel, bool restoreChecks = true);
        bool StoreOriginalTextFormatting();
    }
}
