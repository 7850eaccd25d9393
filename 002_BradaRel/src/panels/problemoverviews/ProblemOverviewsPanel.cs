/*
 * Stacks one ProblemOverviewPanel per category and keeps them in a dictionary keyed by category,
 * so every later call fans out to the child panels. InitializeProblemOverviews rebuilds the whole
 * set: the overload without display data reads the configuration, can filter it by annotation
 * type, and hands over to the overload that disposes the old children and creates new ones. Until
 * that has run the dictionary is null, so DisableUI is the only call guarded against running
 * first. In non-interactive mode all categories are merged into one panel with no separators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BradaRel.config;
using static BradaRel.config.KTConfiguration;
using BradaRel.controllers;
using BradaRel.diagnostics;
using BradaRel.eventhandlers;

namespace BradaRel.panels.problemoverviews
{
    public class ProblemOverviewsPanel : FlowLayoutPanel, IProblemOverviewsPanel, IDisable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ProblemOverviewsPanel));

        /// <summary>
        /// Null until the first InitializeProblemOverviews; replaced by a new dictionary on every
        /// rebuild.
        /// </summary>
        private Dictionary<string, ProblemOverviewPanel> _ProblemOverviews;

        private Dictionary<string, ProblemOverviewPanel> ProblemOverviews
        {
            get { return _ProblemOverviews; }
            set { _ProblemOverviews = value; }
        }

        public void InitializeProblemOverviews(Dictionary<string, List<AnnotationDisplayInfo>> displayInfo, Dictionary<string, string> categoryDisplayNames, bool showInteractiveElements = true)
        {
            AutoScroll = false;
            // The old groups and fillers are disposed, so their grids and window handles go too.
            foreach (Control control in Controls.Cast<Control>().ToList())
            {
                // The list copy is needed because disposing a control removes it from Controls,
                // which would change the collection during the loop.
                control.Dispose();
            }
            Controls.Clear();
            ProblemOverviews = new Dictionary<string, ProblemOverviewPanel>();

            if (!showInteractiveElements)
            {
                // The merge happens before logging and building, so both see a single category.
                displayInfo = mergeAllAnnotationTypesIntoFirstCategory(displayInfo);
            }

            log.InfoFormat("InitializeProblemOverviews - categories: [{0}]", String.Join(", ", displayInfo.Keys));

            // A filler goes before every panel but the first, and only in interactive mode: 3
            // categories give panel, filler, panel, filler, panel.
            bool first = true;
            foreach (string category in displayInfo.Keys)
            {
                if (first)
                {
                    first = false;
                } else if (showInteractiveElements)
                {
                    Panel sep = CreateFillerPanel();
                    Controls.Add(sep);
                }
                    ProblemOverviewPanel problemsGroupControl = new ProblemOverviewPanel(category, showInteractiveElements);
                    // The grid is filled with this category's display infos, and its selection
                    // changes are routed to the shared handler.
                    problemsGroupControl.ProblemsGrid.Initialize(displayInfo[category], showInteractiveElements);
                    problemsGroupControl.ProblemsGrid.SelectionChange += KTEventHandlers.ProblemOverview_SelectionChanged;
                    problemsGroupControl.Margin = new Padding(0, 0, 0, 0);
                    // Category keys are unique in the source dictionary, so each key maps to
                    // exactly one panel.
                    ProblemOverviews[category] = problemsGroupControl;
                    Controls.Add(problemsGroupControl);
            }
        }

        public void InitializeProblemOverviews(List<string> filter = null, bool showInteractiveElements = true)
        {
            // With no configuration loaded the call does nothing and the existing panels stay as
            // they are.
            if (KTConfigController.GetConfiguration() != null)
            {
                Dictionary<string, List<AnnotationDisplayInfo>> displayInfo = 
                    KTConfigController.GetConfiguration().GetAnnotationsDisplayInfoDict();
                Dictionary<string, string> categoryDisplayNames = KTConfigController.GetConfiguration().CategoryDisplayNames;
                if (filter != null)
                {
                    Dictionary<string, List<AnnotationDisplayInfo>> filteredDisplayInfo = 
                        new Dictionary<string, List<AnnotationDisplayInfo>>();
                    foreach(string category in displayInfo.Keys)
                    {
                        // Keeps only infos whose Type equals one of the filter strings,
                        // case-sensitively; categories left empty are dropped, so filter [A] turns
                        // {X:[A,B], Y:[C]} into {X:[A]}. An empty filter drops every category.
                        List<AnnotationDisplayInfo> infoList = displayInfo[category].Where(
                            info => filter.Any(s => s.Equals(info.Type))).ToList();
                        if (infoList.Count > 0)
                        {
                            filteredDisplayInfo[category] = infoList;
                        }
                    }
                    displayInfo = filteredDisplayInfo;
                }
                InitializeProblemOverviews(displayInfo, categoryDisplayNames, showInteractiveElements);
            }
        }

        private Dictionary<string, List<AnnotationDisplayInfo>> mergeAllAnnotationTypesIntoFirstCategory(Dictionary<string, List<AnnotationDisplayInfo>> displayInfo)
        {
            // Concatenates every list in dictionary order under the first key, so {X:[a,b], Y:[c]}
            // becomes {X:[a,b,c]}; zero or one category is returned unchanged.
            if (displayInfo.Count > 1)
            {
                Dictionary<string, List<AnnotationDisplayInfo>> mergedInfo = new Dictionary<string, List<AnnotationDisplayInfo>>();
                List<AnnotationDisplayInfo> mergedTypes = new List<AnnotationDisplayInfo>();
                for (int i=0; i<displayInfo.Count; i++)
                {
                    displayInfo.ElementAt(i).Value.ForEach(info => { mergedTypes.Add(info); });
                }
                mergedInfo.Add(displayInfo.ElementAt(0).Key, mergedTypes);
                return mergedInfo;
            }
            return displayInfo;
        }


        public void ClearPanel()
        {
            foreach (ProblemOverviewPanel problemsGroup in ProblemOverviews.Values)
            {
                problemsGroup.Clear();
            }
        }


        public bool ShowOnlyTheseAnnotationTypes(List<string> filter)
        {
            log.InfoFormat("ShowOnlyTheseAnnotationTypes {0}", string.Join(", ", filter));
            bool matchingProblemsPresent = false;
            foreach (ProblemOverviewPanel poPanel in ProblemOverviews.Values)
            {
                // Each child hides itself when nothing matches; visible ones get their grid set to
                // this container's full Height, and the result is true if any child matched.
                bool matchingProblemsPresentInPanel = poPanel.ShowOnlyTheseAnnotationTypes(filter);
                poPanel.Visible = matchingProblemsPresentInPanel;
                if (matchingProblemsPresentInPanel)
                {
                    poPanel.SetHeightProblemsGrid(Height);
                }
                matchingProblemsPresent |= matchingProblemsPresentInPanel;
            }
            return matchingProblemsPresent;
        }

        public void UpdateProblemCounts(Dictionary<string, int> annotationCounts, 
            Dictionary<string, double> problemSizes)
        {
            foreach (ProblemOverviewPanel problemsOverviewPanel in ProblemOverviews.Values)
            {
                // Every child receives the same counts dictionary; scores are pushed only when
                // sizes are supplied.
                problemsOverviewPanel.UpdateProblemCounts(annotationCounts);
                if (problemSizes != null)
                {
                    problemsOverviewPanel.ProblemsGrid.UpdateDisplayInfoScores(problemSizes);
                }
            }
        }

        public void SetProblemOverviewsChecked(bool itemsChecked, bool force = false)
        {
            foreach (ProblemOverviewPanel poPanel in ProblemOverviews.Values)
            {
                poPanel.ProblemsGrid.SetChecked(itemsChecked, force);
            }
        }

        public void SetProblemOverviewChecked(string category, bool itemsChecked)
        {
        }


        public int CountCheckedAnnotationTypes()
        {
            int checkedNamesCount = 0;
            foreach (ProblemOverviewPanel poPanel in ProblemOverviews.Values)
            {
                // Sums the checked types over all categories.
                checkedNamesCount += poPanel.ProblemsGrid.GetCheckedAnnotationNames().Count;
            }
            return checkedNamesCount;
        }

        public void RememberChecks()
        {
            foreach (ProblemOverviewPanel po in ProblemOverviews.Values)
            {
                po.ProblemsGrid.RememberChecks();
            }
        }

        public void RestoreRememberedChecks()
        {
            foreach (ProblemOverviewPanel po in ProblemOverviews.Values)
            {
                // Calls each grid in turn; this panel stores no check state of its own.
                po.ProblemsGrid.RestoreRememberedChecks();
            }
        }

        public void SetELearning(ELearningParams eLearning)
        {
            foreach (ProblemOverviewPanel problemsGroupPanel in ProblemOverviews.Values)
            {
                problemsGroupPanel.SetELearning(eLearning);
            }
        }

        public void DisableUI(bool disable)
        {
            // Guards against a call before the first initialization; each child moves itself onto
            // the UI thread when needed.
            if (ProblemOverviews != null)
            {
                foreach (ProblemOverviewPanel problemsGroupPanel in ProblemOverviews.Values)
                {
                    if (problemsGroupPanel != null)
                    {
                        problemsGroupPanel.DisableUI(disable);
                    }
                }
            }
        }

        public int GetRowHeight()
        {
            if (ProblemOverviews.Values.Count > 0)
            {
                // Reads the first panel in dictionary order only, and returns 0 when there are no
                // panels.
                return ProblemOverviews.Values.ElementAt(0).GetRowHeight();
            } else
            {
                return 0;
            }
        }

        public int GetHeaderHeight()
        {
            if (ProblemOverviews.Values.Count > 0)
            {
                // Same rule as GetRowHeight: the first panel answers, or 0 when there is none.
                return ProblemOverviews.Values.ElementAt(0).GetHeaderHeight();
            } else
            {
                return 0;
            }
        }

        private Panel CreateFillerPanel()
        {
            Panel pnl = new Panel();
            // Width is taken from the container when the filler is created, so it does not follow
            // later resizes; it is 10 pixels high with no margin.
            pnl.Size = new System.Drawing.Size(Width, 10);
            pnl.BackColor = System.Drawing.Color.WhiteSmoke;
            pnl.Margin = new Padding(0, 0, 0, 0);
            return pnl;
        }

    }
}
