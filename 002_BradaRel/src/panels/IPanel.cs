/*
 * Defines the contract between a document's side panel and the controller behind it: the panel
 * raises four events outward, exposes controls and settings as properties, and takes evaluation
 * results, alternatives and counts through setters. SetParent and GetParent keep the link to that
 * controller. Checked states and scroll position each have a remember call and a matching restore
 * call.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BradaRel.config;
using BradaRel.controllers;
using BradaRel.eventhandlers;
using BradaRel.model.documentobjects;
using Microsoft.Office.Tools;

namespace BradaRel.panels
{
    /// <summary>
    /// The side panel of one document: its buttons raise the events, the controllers fill it.
    /// </summary>
    public interface IPanel
    {
        /// <summary>
        /// The only event with its own handler type; the other three share KTEventHandler.
        /// </summary>
        event DocumentCheckEventHandler CheckDocument;
        event KTEventHandler ClearMarkings;
        event KTEventHandler ReplaceAnnotation;
        event KTEventHandler ReplaceAllAnnotations;

        CustomTaskPane TaskPane { get; set; }
        ListBox AlternativesOverview { get; }
        bool AlternativesOverviewVisible { get; set; }
        string DesiredLanguageLevel { get; set; }
        List<string> CheckedAnnotationTypes { get; set; }
        bool EvaluationInProgress { get; set; }
        bool ChangedSelectedLanguageLevel { get; set; }

        /// <summary>
        /// Counts and scores arrive keyed by annotation type name, and the controller is passed
        /// along with them.
        /// </summary>
        void SetEvaluationResults(Dictionary<string, int> annotationTypeCounts, Dictionary<string, double> annotationTypeScores, bool overviewChecked, string languageLevel, IDocumentPanelController dpc);
        void SetELearning(ELearningParams eLearning);
        void SetMeetlat(bool hasMeetlat, bool hasMeetlatScore);
        void SetAwarenessNotice();
        void SetAlternatives(List<Alternative> alternatives);
        void InitializeProblemOverviews(List<string> filter = null);
        /// <summary>
        /// problemSizes defaults to null, so callers may pass counts alone.
        /// </summary>
        void UpdateProblemCounts(Dictionary<string, int> annotationCounts, Dictionary<string, double> problemSizes = null);
        void SetProblemOverviewChecked(bool itemsChecked, bool force = false);
        void RememberChecks();
        void RestoreRememberedChecks();
        bool HasRememberedChecks();
        void ClearPanel();
        // Callers that only want the UI off call it without arguments.
        void DisableUI(bool disable = true, bool allowEvaluation = false);
        void EnableUIDelayed(int millisecondsDelay);
        void SetParent(IDocumentPanelController controller);
        IDocumentPanelController GetParent();
        void RememberScrollPosition();
        void ScrollBackToRememberedPosition();
    }
}
