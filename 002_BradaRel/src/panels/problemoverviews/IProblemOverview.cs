/*
 * Defines one category's list of annotation types. It is filled from display info, updated with
 * counts and scores keyed by type name, and reports checks through SelectionChange. It links up to
 * both a ProblemOverviewPanel and an IPanel, and sideways to an all/none toggle.
 */
using System.Collections.Generic;
using BradaRel.config;
using BradaRel.eventhandlers;

namespace BradaRel.panels.problemoverviews
{
    /// <summary>
    /// The list of annotation types of one category, with their counts and check boxes.
    /// </summary>
    public interface IProblemOverview
    {
        event ProblemOverview_SelectionChange SelectionChange;

        List<string> AnnotationTypes { get; }
        int TotalProblemCount { get; }
        ProblemOverviewPanel ParentPanel { get; set; }
        bool Visible { get; set; }

        /// <summary>
        /// showInteractiveElements defaults to true; pass false to build the list without its
        /// interactive elements.
        /// </summary>
        void Initialize(List<KTConfiguration.AnnotationDisplayInfo> annotationsDisplayInfo, bool showInteractiveElements = true);
        int GetRowHeight();
        void SetChecked(bool on, bool force = false);
        bool ShowOnlyTheseAnnotationTypes(List<string> filter);
        void Clear();
        List<string> GetCheckedAnnotationNames();
        void RememberChecks();
        void RestoreRememberedChecks();
        void ConnectOverviewToggle(IProblemOverviewToggle toggle);
        void UpdateDisplayInfoCounts(Dictionary<string, int> annotationCounts);
        void UpdateDisplayInfoScores(Dictionary<string, double> problemScores);
        IPanel GetPanel();
    }
}
