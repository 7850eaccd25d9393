using System;
using System.Windows.Forms;
using BradaRel.webservice.messages;
using BradaRel.controllers;
using System.Collections.Generic;
using BradaRel.model;
using BradaRel.model.documentobjects;
using BradaRel.panels;
using BradaRel.panels.problemoverviews;
using BradaRel.config;
using System.Linq;
using BradaRel.forms;
using System.Threading.Tasks;
using Microsoft.Office.Tools;
using BradaRel.diagnostics;
using BradaRel.controllers.meetlat;
using Microsoft.Office.Core;
using System.Diagnostics;
using BradaRel.Util;
using System.Security.Principal;
using System.DirectoryServices.AccountManagement;

namespace BradaRel.eventhandlers
{
    /// <summary>
    /// Static handlers for ribbon, panel and task pane events. Each handler resolves the
    /// document/panel controller from its sender and falls back to the current control when the
    /// sender is not recognised.
    /// </summary>
    public class KTEventHandlers
    {
        // The below Log for the class uses the fully qualified name as the group.
        private static readonly ILog log = LogManager.GetLogger(typeof(KTEventHandlers));

        /// <summary>
        /// Delay in milliseconds after a check to enable the UI and the user is able to make new changes
        /// </summary>
        public static readonly int PanelEnableDelay = 500;

        #region OnClick - Document Events
        /// <summary>
        /// Is called by clicking the 'Check' button in the ribbon.
        /// If text is selected first ask the user how to check.
        /// Then calls CheckDocumentAsync.
        /// </summary>
        /// <param name="sender"> from Word or Visio</param>
        /// <param name="e">arguments</param>
        /// <returns></returns>
        public static async Task CheckCurrentDocument(object sender, DocCheckEventArgs e)
        {
            // The sender can be a ribbon control, a panel or a controller. A null result means the
            // sender was none of these.
            IDocumentPanelController dpController = ConvertSenderToDPC(sender);
            if (dpController == null) //if sender is a panel?
            {
                dpController = KTAddInController.Instance.GetCurrentControl();
            }
            DocCheckEventArgs.CheckTypes type = e.CheckType;

            if (dpController != null && dpController.Document != null)
            {
                log.InfoFormat("CheckCurrentDocument - Evaluation requested for document: {0}", dpController.Document.DocName);
                // With a selection, the dialog lets the user choose between a partial and a whole
                // check. The dialog starts the check itself, so nothing is awaited here.
                if (dpController.Document.HasTextSelection())
                {
                    AskPartialCheck(dpController, type);
                } else
                {
                    await CheckDocumentAsync(dpController, type: type);
                }
            }
            else
            {
                log.Error("CheckCurrentDocument: Evaluation requested for unknown document");
            }
        }

        public static async Task CheckDocumentAsync(IDocumentPanelController dpController, bool partial = false, DocCheckEventArgs.CheckTypes type = DocCheckEventArgs.CheckTypes.readability, bool usePreviousSelection = false)
        {
            // default event handler
            await CheckDocumentAsync(dpController, HandleEvaluateResponse, partial, type, usePreviousSelection);
        }

        /// <summary>
        /// Asynchronous document evaluation
        /// </summary>
        /// <param name="dpController"></param>
        /// <param name="processResponseMethod"></param>
        /// <param name="partial">Bool to check a partial (selected) or whole document</param>
        /// <param name="type">Used addInType when checking</param>
        /// <param name="usePreviousSelection"></param>
        public static async Task CheckDocumentAsync(IDocumentPanelController dpController, 
                System.Action<KTEvaluateResponse, IDocumentPanelController> processResponseMethod, 
                bool partial = false, DocCheckEventArgs.CheckTypes type = DocCheckEventArgs.CheckTypes.readability, 
                bool usePreviousSelection = false)
        {
            try
            {
                if (dpController.Document != null)
                {
                    log.InfoFormat("CheckDocumentAsync - starting document evaluation, partial={0}", partial);
                    var document = dpController.Document;
                    IPanel panel = dpController.Panel;
                    // Set before any await. Every failure path (config call failed, exception here
                    // or in EvaluateDocument, invalid response) calls UnbusyUI, which resets this
                    // flag and re-enables the ribbon check button.
                    panel.EvaluationInProgress = true;

                    // The evaluation needs the credentials and language from the configuration, so
                    // a failed config call stops the check here.
                    if (await DoConfigCallIfNotDoneYet())
                    {
                        // Autosave and autorecover are switched off before markings are written,
                        // so marking formatting is not saved into the file by Office in the
                        // background.
                        KTAddInController.Instance.DisableAutoRecoverForInterval();
                        KTAddInController.Instance.SetAutoSave(document, false);

                        // Earlier markings are removed before the new check. The partial flag
                        // covers both the current request and a previous partial evaluation, so
                        // the earlier selection is also cleared.
                        KTAddInController.Instance.RemoveDocumentAnalysis(dpController, partial || document.GetPartialEvaluation(), false);

                        if (KTAddInController.ToggleRibbonCheckButtonEnabled != null)
                        {
                            KTAddInController.ToggleRibbonCheckButtonEnabled(false);
                        }

                        // Left open until HandleEvaluateResponse ends it after the markings are
                        // applied, or a failed evaluation ends it.
                        KTAddInController.Instance.StartUndoRecord(Properties.Resources.ActionMark);
                        // Must run before the request is built, because the request text depends
                        // on whether the whole document or only the selection is sent.
                        document.SetPartialEvaluation(partial, usePreviousSelection);

                        string readerLevelOfPanel = panel.DesiredLanguageLevel;
                        KTConfiguration configuration = KTConfigController.GetConfiguration();
                        KTEvaluateRequestOptions options = new KTEvaluateRequestOptions(configuration.Username, configuration.GetPassword(), "rest-client", KTAddInController.Instance.SessionId.ToString(), readerLevelOfPanel, "alles");

                        KTEvaluateRequest request = await KTEvaluateRequest.BuildKTEvaluateRequest(document, options);

                        // Collapsed only after the request was built from the selection, so the
                        // selected text is still included in a partial check.
                        KTAddInController.Instance.CollapseCurrentSelectionToEnd();

                        await EvaluateDocument(dpController, request, processResponseMethod);
                    }
                    else // configuration was not loaded - show error message and release UI to avoid 'greyed out'
                    {
                        log.WarnFormat("CheckDocumentAsync - config call failed, not evaluating document {0}", document.DocName);
                        UserFeedBack.ShowMessageBox(UserFeedBack.ConfigCallFailed);
                        UnbusyUI(dpController);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception in CheckDocumentAsync", ex);
                UserFeedBack.ShowMessageBox(UserFeedBack.NotSupportedError);
                UnbusyUI(dpController);
            }
        }

        /// <summary>
        /// This method handles the actual document evaluation
        /// </summary>
        private static async Task EvaluateDocument(IDocumentPanelController dpController, KTEvaluateRequest request, System.Action<KTEvaluateResponse, IDocumentPanelController> processResponseMethod)
        {
            try
            {
                log.Info("EvaluateDocument - Try to send request");
                IWebServiceProxy webServiceProxy = KTAddInController.Instance.WebServiceProxy;
                if (webServiceProxy != null)
                {
                    log.Info("EvaluateDocument: sending request");
                    KTEvaluateResponse response = await webServiceProxy.EvaluateDocumentAsync(request);
                    log.Info("EvaluateDocument - Received response");
                    // The handler is called on the continuation after the await. With the default
                    // handler this is HandleEvaluateResponse.
                    processResponseMethod(response, dpController);
                }
                else
                {
                    // Without a proxy, nothing is sent: the UI is released and the undo record
                    // opened in CheckDocumentAsync is ended.
                    const string error = "EvaluateDocument: proxy is null";
                    log.Fatal(error);
                    KTAddInController.AddFatalError(error, null);
                    KTAddInController.Instance.EndUndoRecord();
                    UnbusyUI(dpController);
                }
            }
            catch (Exception ex)
            {
                log.Error("EvaluateDocument - Exception occured", ex);
                UnbusyUI(dpController);
            }
        }

        /// <summary>
        /// The configuration is fetched from the web service only once. After a successful call,
        /// the cached result true is returned without a request.
        /// </summary>
        private static async Task<bool> DoConfigCallIfNotDoneYet()
        {
            if (!KTConfigController.ConfigCallSuccess)
            {
                return await KTConfigController.GetConfigFromWebserviceAsync(KTAddInController.Instance.WebServiceProxy);
            }
            // ConfigCallSuccess is always true here, so this returns true.
            return await Task.FromResult(KTConfigController.ConfigCallSuccess);
        }

        public static void UnbusyUI(IDocumentPanelController dpController)
        {
            if (dpController != null && dpController.Panel != null)
            {
                dpController.Panel.EvaluationInProgress = false;
            }
            if (KTAddInController.ToggleRibbonCheckButtonEnabled != null)
            {
                KTAddInController.ToggleRibbonCheckButtonEnabled(true);
            }
        }

        public static void HandleEvaluateResponse(KTEvaluateResponse response, IDocumentPanelController dpController)
        {
            try
            {
                // A null response and a response with an invalid status are handled the same way:
                // an error is shown and the UI is released.
                if (response == null || (response != null && !response.IsValidStatus()))
                {
                    log.Error("HandleEvaluateResponse - webservice response is null or has invalid status");
                    // Only for Dutch-language configurations, the dialog gets a details section
                    // with status, request ID and time. Other languages get the plain web service
                    // error.
                    if (KTConfigController.GetConfiguration().Language.Equals("nl") && response != null)
                    {
                        string webServiceStatusCode;
                        // For 401 the WWW-Authenticate header is appended, giving for example "401
                        // (Basic)".
                        if (response.GetStatusCode() == 401)
                        {
                            webServiceStatusCode = string.Format("{0} ({1})", response.GetStatusCode(), response.GetWwwAuthenticate());
                        } else
                        {
                            webServiceStatusCode = response.GetStatusCode().ToString();
                        }
                        // The details text uses one line per item: status code, then request ID,
                        // then the local timestamp.
                        string webServiceErrorMessage = string.Format("Status code: {0}{1}Request ID: {2}{3}Timestamp: {4}", webServiceStatusCode, Environment.NewLine, response.GetRequestId(), Environment.NewLine, DateTime.Now.ToString());
                        // Use PanelName as caption, because it's probably a bug and the work-around is to open another document.
                        MessageBoxWithDetails.Show(UserFeedBack.WebServiceError, Properties.Resources.PanelName, webServiceErrorMessage);
                    } else
                    {
                        UserFeedBack.ShowMessageBox(UserFeedBack.WebServiceError);
                    }
                    KTAddInController.Instance.EndUndoRecord();
                    UnbusyUI(dpController);
                }
                else
                {
                    log.Info("HandleEvaluateResponse - start");
                    IDocument doc = dpController.Document;
                    IPanel panel = dpController.Panel;
                    /*
                         * A document can be revised (rechecked) in three different ways:
                         *  - Reset the check boxes to empty.  ( ...   -> nothing checked)
                         *  - Reset the check boxes to all checked ( ..  -> everything checked)
                         *  - Reset the check boxes to the previous settings. ( none,part (even few) or all checked .. -> the same list now)
                         *  
                         * The decision to save the formatting at the start of the this HandleEvaluateResponse is made by a two-pass decision:
                         *  First it is decided that the document was not yet checked and some range of markings were specified in the Panel by the user, this is passed (through the below expression) to method SetEvaluationResults
                         *  Then in the panel method the bool
                                  document.StoreOriginalFormattingAndMarkSelectedAnnotationTypes(
                                      CheckedAnnotationTypes.Count>0 ||
                                      (annotationTypeCounts!=null && annotationTypeCounts.Count>0), this, false);
                                  within StoreOriginalFormattingAndMarkSelectedAnnotationTypes does the second part of the decision, that is sufficient here
                         */
                        bool displayingResults = doc != null && !doc.HasEvaluation 
                            && panel != null
                            && ( (panel.CheckedAnnotationTypes != null && panel.CheckedAnnotationTypes.Count > 0) // one or more markings requested in the panel (before revise)
                            || KTConfigController.GetConfiguration().MarkAfterEvaluation); // true (the fall-back), this allows you to not show any markings at all

                        // Set while the panel checkboxes are being filled from the response. The
                        // checkbox handlers below skip all marking while this flag is true, so
                        // results are marked once at the end instead of once per checked type.
                        KTAddInController.Instance.SkipRemarking = true;
                        ///Note: the return value SetEvaluationResults final set of markings
                        AnnotatedDocument sameAnnotatedDocument = doc.SetEvaluationResults(response);

                        dpController.Panel.SetEvaluationResults(sameAnnotatedDocument.AnnotationTypeCounts, response.getAnnotationTypeScores(), 
                            KTConfigController.GetConfiguration().MarkAfterEvaluation, sameAnnotatedDocument.DocLanguageLevel, dpController);

                        dpController.Panel.SetELearning(response.getELearning());
                        dpController.Panel.SetMeetlat(KTConfigController.GetConfiguration().HasMeetlat, KTAddInController.Instance.DocumentHasMeetlatResults(doc.DocId));
                        KTAddInController.ToggleRibbonCheckButtonEnabled?.Invoke(true);
                        // Cleared before marking, so later checkbox changes by the user mark and
                        // clear annotations again.
                        KTAddInController.Instance.SkipRemarking = false;
                        // When the document cannot be accessed, nothing is marked. The problem
                        // overview is unchecked and the panel is disabled instead.
                        if (doc.CanAccessDocument())
                        {
                            doc.StoreOriginalFormattingAndMarkSelectedAnnotationTypes(displayingResults, panel, false);
                            UnbusyUI(dpController);
                        }
                        else
                        {
                            UnbusyUI(dpController);
                            panel.SetProblemOverviewChecked(false, false);
                            panel.DisableUI(true, true);
                        }
                        // Closes the undo record opened in CheckDocumentAsync, so the whole check
                        // and its markings undo as one action.
                        KTAddInController.Instance.EndUndoRecord();
                        log.Info("HandleEvaluateResponse - done");
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception in HandleEvaluateResponse", ex);
                KTAddInController.Instance.SkipRemarking = false;
                KTAddInController.Instance.EndUndoRecord();
                UnbusyUI(dpController);
            }
        }

        /// <summary>
        /// Is triggered when the eLearning button is clicked.
        /// </summary>
        /// <param name="url">The url to open after creating an authentication token.</param>
        public static void eLearningButton_Click(string url)
        {
            log.InfoFormat("EVENT: Pressed eLearning button, opening url '{0}'", url);
            string eLearningUrl = KTAddInController.Instance.WebServiceProxy.GetELearningUrl(url);
            if (!string.IsNullOrEmpty(eLearningUrl))
            {
                KTAddInController.Instance.OpenURLInBrowser(new Uri(eLearningUrl));
            }
        }

        ///<summary>
        /// Is triggered when starting / resuming Meetlat
        /// </summary>
        public static void startMeetlatButton_Click()
        {
            if (KTMeetlatWordAddInController.HasMeetlat() && !KTMeetlatWordAddInController.MeetlatInstance.CurrentDocumentHasMeetlatResults())
            {
                KTMeetlatWordAddInController.Instance.ChangeToMeetlatCurrentDocument();
            } 
        }

        public static void restartMeetlatButton_Click()
        {
            if (KTMeetlatWordAddInController.HasMeetlat())
            {
                KTMeetlatWordAddInController.MeetlatInstance.CurrentDocumentResetMeetlatAndRestart();
            }
        }

        ///<summary>
        /// Switches the current document from Meetlat back to the regular check.
        /// </summary>
        public static void goKTFromMeetlat()
        {
             KTMeetlatWordAddInController.Instance.ChangeToTorbeRelCurrentDocument();
        }

        /// <summary>
        /// Called when an open URL button is clicked.
        /// </summary>
        /// <param name="url">The URL to open</param>
        public static void openURLButton_Click(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                KTAddInController.Instance.OpenURLInBrowser(uri);
            }
            catch (Exception e)
            {
                log.Error("openURLButton_Click - Cannot open " + url, e);
            }
        }
        #endregion

        #region OnClick - Clear document
        public static void RemoveAnalysisCurrentDocument(object sender)
        {
            try
            {
                log.Info("RemoveAnalysisCurrentDocument");
                KTAddInController.Instance.StartUndoRecord(Properties.Resources.ActionClear);
                KTAddInController.Instance.RemoveDocumentAnalysis(ConvertSenderToDPC(sender), true, true);
                KTAddInController.Instance.EndUndoRecord();
            }
            catch (Exception ex)
            {
                log.Error("Exception in RemoveAnalysisCurrentDocument", ex);
                KTAddInController.Instance.EndUndoRecord();
            }
        }
        #endregion

        #region OnClick - Save document
        /// <summary>
        /// Returns null for a null sender or any other type. Callers then fall back to the current
        /// control.
        /// </summary>
        private static IDocumentPanelController ConvertSenderToDPC(object sender)
        {
            if (sender != null)
            {
                if (typeof(IRibbonControl).IsInstanceOfType(sender))
                {
                    return KTAddInController.Instance.GetControllerForControl(sender as IRibbonControl);
                }
                else if (typeof(IPanel).IsInstanceOfType(sender))
                {
                    return (sender as IPanel)?.GetParent();
                }
                else if (typeof (IDocumentPanelController).IsInstanceOfType(sender))
                {
                    return (sender as IDocumentPanelController);
                }
            }
            return null;
        }

        public static void SaveWithMarkingsCurrentDocument(object sender)
        {
            IDocumentPanelController dpController = null;
            try
            {
                dpController = ConvertSenderToDPC(sender);
                if (dpController == null) //if sender is panel?
                {
                    dpController = KTAddInController.Instance.GetCurrentControl();
                }
                // Set before SaveAsWithMarkings so the save keeps markings in the file. It is
                // reset when the user cancels or the save throws.
                dpController.KeepMarkingsOnSave = true;
                log.InfoFormat("SaveWithMarkingsCurrentDocument: '{0}'", dpController.Document?.DocName);
                try
                {
                    var answer = KTAddInController.Instance.SaveAsWithMarkings();
                    // A return value of 0 means the user cancelled the dialog. The markings are
                    // then cleared from the document and the overview is unchecked.
                    if (answer == 0) //User canceled
                    {
                        log.InfoFormat("EVENT: User canceled SaveWithMarkings for '{0}'", dpController.Document?.DocName);
                        dpController.KeepMarkingsOnSave = false;
                        dpController.Document.ClearAllAnnotations();
                        if (dpController.Panel!=null)
                        {
                            dpController.Panel.SetProblemOverviewChecked(false, true);
                            dpController.Panel.EnableUIDelayed(PanelEnableDelay);
                        }
                    }
                    else  //User saved with markings
                    {
                        log.InfoFormat("EVENT: User is saving with markings for '{0}'", dpController.Document?.DocName);
                    }
                }
                catch (System.Runtime.InteropServices.COMException ex) //Cancel SaveAs
                {
                    log.Error("SaveWithMarkingsCurrentDocument - failed to save document", ex);
                    dpController.KeepMarkingsOnSave = false;
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception in SaveWithMarkingsCurrentDocument", ex);
            }
            finally
            {
                // Runs on every path, including exceptions, so the panel is re-enabled even when
                // the save failed.
                dpController?.Panel?.EnableUIDelayed(5);
            }

        }
        #endregion

        #region OnClick - Modify UI settings

        /// <summary>
        /// Toggles all problems of an annotation type, by clicking the progress bar in the 'question mark' grid
        /// </summary>
        /// <param name="toggle"></param>
        /// <param name="args"></param>
        public static void problemsGridToggle_ToggleChange(object toggle, ProblemOverviewToggleEventArgs args)
        {
            log.InfoFormat("EVENT: problemsGridToggle_ToggleChange - {0} all annotation types", args.State ? "checked" : "unchecked");
            KTAddInController.Instance.SetApplicationScreenUpdate(false); // Optimization for Visio
            IProblemOverviewToggle toggleControl = toggle as IProblemOverviewToggle;
            IDocumentPanelController dpController = null;
            if (toggleControl != null)
            {
                dpController = toggleControl.GetPanel()?.GetParent();
            }
            if (dpController == null)
            {
                dpController = KTAddInController.Instance.GetCurrentControl();
            }
            IPanel panel = dpController?.Panel;
            // The UI is disabled while markings change and is re-enabled after PanelEnableDelay.
            // This stops the user from toggling again while Office is still applying formatting.
            panel.DisableUI(true, false);

            IDocument doc = dpController?.Document;
            if (args.State) /* turned on*/
            {
                // The original formatting is stored only when the first type is switched on. At
                // that moment the document has no markings, so the stored formatting is the
                // unmarked text.
                if (doc.HasEvaluation && panel.CheckedAnnotationTypes.Count == 0)
                {
                    doc.StoreOriginalTextFormatting();
                }
                KTAddInController.Instance.StartUndoRecord(Properties.Resources.ActionMark);
                foreach (string checkedAnnotationType in args.ProblemOverview.AnnotationTypes)
                {
                    panel.CheckedAnnotationTypes.Add(checkedAnnotationType);
                }
            }
            else /* turned off */
            {
                KTAddInController.Instance.StartUndoRecord(Properties.Resources.ActionClear);
                // Removes every occurrence of each type in this overview group, including
                // duplicates added earlier.
                panel.CheckedAnnotationTypes.RemoveAll(type => args.ProblemOverview.AnnotationTypes.Contains(type));

                if (doc.HasEvaluation)
                {
                    foreach (string annotationType in args.ProblemOverview.AnnotationTypes)
                    {
                        doc.ClearAnnotations(annotationType);
                    }
                }
            }
            if (doc.HasEvaluation)
            {
                // When the last checked type is removed, the stored original formatting is put
                // back. MarkSelectedAnnotationTypes then marks nothing.
                if (doc.HasEvaluation && panel.CheckedAnnotationTypes.Count == 0)
                {
                    doc.RestoreOriginalTextFormatting();
                }
                doc.MarkSelectedAnnotationTypes(panel);
            }
            KTAddInController.Instance.EndUndoRecord();
            KTAddInController.Instance.SetApplicationScreenUpdate(true); // Optimization for Visio
            panel.EnableUIDelayed(PanelEnableDelay);
            log.Info("problemsGridToggle_ToggleChange - finished");
        }

        /// <summary>
        /// Is called when clicking a checkbox in the Overview of KT Panel
        /// </summary>
        /// <param name="overview"></param>
        /// <param name="e"></param>
        public static void ProblemOverview_SelectionChanged(object overview, ProblemOverviewSelectionChangeEventArgs e)
        {
            log.InfoFormat("EVENT: ProblemOverview_SelectionChanged - item '{0}' {1}", e.AnnotationName, e.Checked ? "checked" : "unchecked");
            IPanel panel = null;
            try
            {
                IProblemOverview overviewControl = overview as IProblemOverview;
                IDocumentPanelController dpController = null;
                if (overviewControl != null)
                {
                    dpController = overviewControl.GetPanel()?.GetParent();
                }
                if (dpController == null)
                {
                    dpController = KTAddInController.Instance.GetCurrentControl();
                }
                panel = dpController?.Panel;
                // Same as in the grid toggle: the panel stays disabled until marking is finished.
                panel.DisableUI(true, false);

                AnnotatedDocument ktDocument = dpController?.Document as AnnotatedDocument;
                bool annotationsExistForType = ktDocument?.Annotations != null && ktDocument.Annotations.ContainsKey(e.AnnotationName);
                if (e.Checked)
                {
                    IDocument doc = dpController?.Document;
                    // Must be read before Add below. Once a type is added the count is no longer
                    // zero, and the unmarked formatting would not be stored.
                    if (doc!=null && doc.HasEvaluation && panel.CheckedAnnotationTypes.Count==0)
                    {
                        doc.StoreOriginalTextFormatting();
                    }
                    panel.CheckedAnnotationTypes.Add(e.AnnotationName);
                    // Undo records are opened only when there is something to mark. The matching
                    // EndUndoRecord is in the shared block below, which uses the same condition.
                    if (annotationsExistForType && !KTAddInController.Instance.SkipRemarking)
                    {
                        KTAddInController.Instance.StartUndoRecord(Properties.Resources.ActionMark);
                        ktDocument.AddToMarkedAnnotations(ktDocument.Annotations[e.AnnotationName]);
                    }
                }
                else
                {
                    panel.CheckedAnnotationTypes.RemoveAll(s => s.Equals(e.AnnotationName));
                    if (annotationsExistForType && !KTAddInController.Instance.SkipRemarking)
                    {
                        KTAddInController.Instance.StartUndoRecord(Properties.Resources.ActionClear);
                        KTAddInController.Instance.SetApplicationScreenUpdate(false); // Optimization for Visio
                        ktDocument.ClearAnnotations(e.AnnotationName); //clearAnnotations before parsing
                        KTAddInController.Instance.SetApplicationScreenUpdate(true); // Optimization for Visio

                    }
                    // Runs even when this type had no annotations, so unchecking the last type
                    // always restores the original formatting.
                    if (panel.CheckedAnnotationTypes.Count == 0 && dpController != null)
                    {
                        dpController?.Document?.RestoreOriginalTextFormatting();
                    }
                }
                if (annotationsExistForType && !KTAddInController.Instance.SkipRemarking)
                {
                        // A copy of the set is passed, so the set in the document is not the one
                        // being iterated while it is re-marked.
                        HashSet<Annotation> changedAnnotations = new HashSet<Annotation>(ktDocument.Annotations[e.AnnotationName]); //copy as before
                        log.Info("ProblemOverview_SelectionChanged - number of changed annotations: " + changedAnnotations.Count.ToString());
                        ktDocument.ReMarkAnnotations(changedAnnotations, panel);
                        KTAddInController.Instance.EndUndoRecord();
                }

                // Re-marking can change which annotations are marked, so the alternatives list is
                // refreshed for the current selection.
                updateAlternativesOverview(KTAddInController.Instance.SelectedAnnotation, panel);
                panel.EnableUIDelayed(PanelEnableDelay);
            }
            catch (Exception ex)
            {
                log.Error("Exception in ProblemOverview_SelectionChanged", ex);
                panel?.DisableUI(false, false);
            }
        }
        
        public static void Overview_ItemCheckChangeEventHandler(object listView, ItemCheckEventArgs e)
        {
            // The list view's parent must be the panel. Any other parent throws here, outside the
            // try block.
            IPanel panel = (IPanel)((ListView)listView).Parent;
            IDocumentPanelController dpController = panel?.GetParent();
            try
            {
                KTConfiguration configuration = KTConfigController.GetConfiguration();
                AnnotatedDocument ktDocument = dpController?.Document as AnnotatedDocument;
                panel?.DisableUI(true, false);

                ListViewItem item = ((ListView)listView).Items[e.Index];
                // The list shows display names, so the annotation type is looked up from the item
                // text.
                string annotationType = configuration.GetAnnotationTypeFromDisplayName(item.Text);
                bool annotationsExistForType = ktDocument.Annotations.ContainsKey(annotationType);
                if (e.NewValue.Equals(CheckState.Checked)) //checked
                {
                    // Read before Add. The first checked type stores the original formatting and
                    // marks everything selected; later types only add their own markings.
                    bool wasEmpty = (panel.CheckedAnnotationTypes.Count == 0);
                    panel.CheckedAnnotationTypes.Add(annotationType);
                    if (annotationsExistForType && !KTAddInController.Instance.SkipRemarking)
                    {
                        KTAddInController.Instance.StartUndoRecord(Properties.Resources.ActionMark);
                        if (wasEmpty) //Store original formatting and show all marked
                        {
                            dpController?.Document?.StoreOriginalFormattingAndMarkSelectedAnnotationTypes(true, panel, false);
                        }
                        else //add markings to existing
                        {
                            ktDocument.MarkAnnotations(new HashSet<String> { annotationType });
                        }
                    }
                }
                else  //unchecked
                {
                    panel.CheckedAnnotationTypes.Remove(annotationType);
                    if (annotationsExistForType && !KTAddInController.Instance.SkipRemarking)
                    {
                        KTAddInController.Instance.StartUndoRecord(Properties.Resources.ActionClear);
                        KTAddInController.Instance.SetApplicationScreenUpdate(false); // Optimization for Visio
                        // When no type remains checked, all markings are cleared and the original
                        // formatting is restored in one step instead of clearing this type alone.
                        if (panel.CheckedAnnotationTypes.Count == 0) //Delete all existing annotations and restore original formatting
                        {
                            dpController?.Document?.ClearCurrentMarkingsAndRestoreOriginalFormatting(true, panel);
                        }
                        else
                        {
                            ktDocument.ClearAnnotations(annotationType);
                        }
                        KTAddInController.Instance.SetApplicationScreenUpdate(true); // Optimization for Visio
                    }
                }

                if (annotationsExistForType && !KTAddInController.Instance.SkipRemarking)
                {
                    // Parse all affected annotations and use original formatting to add new formatting to runs.
                    HashSet<Annotation> changedAnnotations = new HashSet<Annotation>(ktDocument.Annotations[annotationType]); //copy as before
                    log.Info("Number of changed annotations: " + changedAnnotations.Count.ToString());
                    // With no type checked, the document was already restored above, so re-marking
                    // is skipped. The undo record is still closed.
                    if (panel.CheckedAnnotationTypes.Count > 0)
                    {
                        ktDocument.ReMarkAnnotations(changedAnnotations, panel); 
                    }
                    KTAddInController.Instance.EndUndoRecord();
                }

                updateAlternativesOverview(KTAddInController.Instance.SelectedAnnotation, panel);
                panel?.EnableUIDelayed(PanelEnableDelay);
            }
            catch (Exception ex)
            {
                log.Error("Exception in Overview_ItemCheckChangeEventHandler", ex);
                // The panel is re-enabled after only 50 ms, so a failed toggle does not leave the
                // UI locked.
                panel?.EnableUIDelayed(50);
            }
        }

        /// <summary>
        /// Shows the alternatives of the selected annotation, or hides the alternatives overview when nothing is selected
        /// </summary>
        /// <param name="selectedAnnotation"></param>
        /// <param name="panel"></param>
        public static void updateAlternativesOverview(Annotation selectedAnnotation, IPanel panel)
        {
            if (selectedAnnotation == null)
            {
                panel.AlternativesOverviewVisible = false;
            } else
            {
                panel.SetAlternatives(selectedAnnotation.Alternatives);
                panel.AlternativesOverviewVisible = true;
            }
        }

        /// <summary>
        /// Replaces text of a single annotation
        /// </summary>
        /// <param name="annotation"></param>
        /// <param name="replacement"></param>
        public static bool ReplaceAnnotationText(Annotation annotation, string replacement, bool updateOverview = true)
        {
            log.InfoFormat("ReplaceAnnotationText - replacing '{0}' with '{1}'", annotation.OriginalText, replacement);
            KTAddInController instance = KTAddInController.Instance;
            IDocumentPanelController dpController = instance.GetCurrentControl();
            var document = dpController?.Document;
            IPanel panel = dpController?.Panel;
            // Two separate undo records are used: one for removing the marking and one for
            // inserting the suggestion. This lets the user undo the text change without bringing
            // back the marking.
            instance.StartUndoRecord(Properties.Resources.ActionClear);
            document.ClearAnnotation(annotation);
            document.RemoveAnnotation(annotation);
            // ReplaceAllAnnotationTexts passes false and re-marks all replaced annotations once
            // after the loop.
            if (updateOverview) //set to false when changing all annotations together for efficiency
            {
                // Counts are updated explicitly because re-marking a single annotation does not
                // change the counts in the panel.
                panel.UpdateProblemCounts(document.AnnotationTypeCounts); //UpdateSingle does not update counts
                (document as AnnotatedDocument).ReMarkAnnotations(annotation, panel);
            }
            instance.EndUndoRecord();
            // Hidden before the text changes, because the alternatives belong to the annotation
            // that was just removed.
            panel.AlternativesOverviewVisible = false;
            instance.StartUndoRecord(Properties.Resources.ActionInsertSuggestion);
            bool setTextResult = document.ReplaceAnnotationText(annotation, replacement);
            instance.EndUndoRecord();
            return setTextResult;
        }

        /// <summary>
        /// Replaces all annotations texts for annotations with the same text and of the same annotation type as the selected alternative. \n
        /// Removes the remark and the annotations.
        /// </summary>
        /// <param name="annotationText"></param>
        /// <param name="annotationType"></param>
        /// <param name="replacement"></param>
        public static void ReplaceAllAnnotationTexts(string annotationText, string annotationType, string replacement)
        {
            log.InfoFormat("ReplaceAllAnnotationTexts - replacing '{0}' with '{1}'", annotationText, replacement);
            IDocumentPanelController dpController = KTAddInController.Instance.GetCurrentControl();
            AnnotatedDocument document = dpController?.Document as AnnotatedDocument;
            KTAddInController.Instance.StartUndoRecord(Properties.Resources.ActionInsertSuggestion);
            if (document != null && document.Annotations.ContainsKey(annotationType))
            {
                // Matches are collected first and replaced in a second loop. ReplaceAnnotationText
                // removes each annotation from the document, which would change the set being
                // enumerated.
                HashSet<Annotation> toRemark = new HashSet<Annotation>();
                foreach (Annotation a in document.Annotations[annotationType])
                {
                    // Compared after trimming, matching the trimmed text taken from the selected
                    // annotation in Panel_ReplaceAllAnnotationTexts. For example, " word " matches
                    // "word".
                    if (a.Range.Text.Trim().Equals(annotationText))
                    {
                        toRemark.Add(a);
                    }
                }
                foreach (Annotation a in toRemark)
                {
                    ReplaceAnnotationText(a, replacement, false);
                }
                // Runs once for all replacements, because the single replacements were called with
                // updateOverview false.
                document.ReMarkAnnotations(toRemark, dpController?.Panel);
            }
            KTAddInController.Instance.EndUndoRecord();
        }

        /// <summary>
        /// Handles MouseDoubleClick event by replacing the selected annotation's text.
        /// </summary>
        /// <param name="listBox"></param>
        /// <param name="e"></param>
        public static void AlternativesOverview_MouseDoubleClick(object listBox, MouseEventArgs e)
        {
            try
            {
                // SelectedItem is null when the double-click hits no item. The resulting exception
                // is logged and nothing is replaced.
                string replacement = ((ListBox)listBox).SelectedItem.ToString();
                ReplaceAnnotationText(KTAddInController.Instance.SelectedAnnotation, replacement);
            }
            catch (Exception ex)
            {
                log.Error("Exception in AlternativesOverview_MouseDoubleClick", ex);
            }
        }

        public static void Panel_ReplaceAnnotationText(object sender /* ICommandButton */)
        {
            try
            {
                KTAddInController instance = KTAddInController.Instance;
                IPanel panel = instance.GetCurrentPanel();
                // With no alternative selected, nothing is replaced.
                if (panel.AlternativesOverview.SelectedItem != null)
                {
                    string replacement = panel.AlternativesOverview.SelectedItem.ToString();
                    ReplaceAnnotationText(instance.SelectedAnnotation, replacement);
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception in Panel_ReplaceAnnotationText", ex);
            }
        }

        public static void Panel_ReplaceAllAnnotationTexts(object sender)
        {
            try
            {
                KTAddInController instance = KTAddInController.Instance;
                IDocumentPanelController dpController = instance.GetCurrentControl();
                IPanel panel = dpController?.Panel;
                if (panel.AlternativesOverview.SelectedItem != null)
                {

                    var document = dpController?.Document;
                    string replacement = panel.AlternativesOverview.SelectedItem.ToString();
                    Annotation currentAnnotation = instance.SelectedAnnotation;
                    string annotationText = currentAnnotation.Range.Text.Trim();
                    string annotationType = currentAnnotation.Type;

                    ReplaceAllAnnotationTexts(annotationText, annotationType, replacement);
                    // Counts are updated here because the replacements inside
                    // ReplaceAllAnnotationTexts skip the per-annotation count update.
                    panel.UpdateProblemCounts(document.AnnotationTypeCounts);
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception in Panel_ReplaceAllAnnotationTexts", ex);
            }
        }

        /// <summary>
        /// Triggers whenever the KTPanel taskpane is closed or opened by the user
        /// For some reason the pane.visible boolean's state might become incorrect, so we keep track separately
        /// When manually toggling the button and clicking back into the document the panel's visibility's updated again based on the ribbon button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void PanelTaskPane_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                CustomTaskPane pane = sender as CustomTaskPane;

                // When taskpane.visibility changes and the ribbon button isn't equal, reopen immediately; else update the ribbon button
                var win = pane?.Window; // check for null, else crash
                if (win != null)
                {
                    // With KeepPanelOpen set, a visibility that disagrees with the ribbon button's
                    // state means the pane was closed outside the button, so it is reopened.
                    // Otherwise the button follows the pane.
                    if (KTConfigController.GetConfiguration().KeepPanelOpen && KTAddInController.Instance.ShowPanelButtonChecked != pane.Visible)
                    {
                        log.Info("EVENT: Visibility of panel changed - force reopen");

                        // Needed because the full closing of the panel needs to be processed before reopening can take place
                        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => 
                        {
                            pane.Visible = true; 
                        }));
                    }
                    else
                    {
                        log.InfoFormat("EVENT: Visibility of panel changed to '{0}'", pane.Visible? "visible" : "hidden");
                        // The ribbon button and the stored checked state are updated together, so
                        // the check above compares against the current state.
                        KTAddInController.TogglePanelVisibleButton?.Invoke(pane.Visible);
                        KTAddInController.Instance.ShowPanelButtonChecked = pane.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception in PanelTaskPane_VisibleChanged", ex);
            }
        }
        #endregion

        #region OnClick - Review buttons annotation navigation (in KT panel)
        /// <summary>
        /// Is called when review button to go to previous annotation (KTPanel) is clicked
        /// </summary>
        public static void btnPrevAnnotation_Click(string category = null)
        {
            log.InfoFormat("EVENT: Pressed go to previous annotation");
            KTAddInController.Instance.SelectNeighborAnnotation(false, category);
        }

        /// <summary>
        /// Is called when review button to go to next annotation (KTPanel) is clicked
        /// </summary>
        public static void btnNextAnnotation_Click(string category = null)
        {
            log.InfoFormat("EVENT: Pressed go to next annotation");
            KTAddInController.Instance.SelectNeighborAnnotation(true, category);

        }
        #endregion

        #region Diagnostics
        /// <summary>
        /// Opens the log file with its associated application.
        /// </summary>
        /// <param name="sender"></param>
        public static void SendLogFile(object sender)
        {
            // Starts the log file with whatever program Windows associates with its extension. No
            // file is sent.
            // With log4net (the default) CustomLogger has no path: its file appender's file is opened,
            // as a file URL, which Mono too can open.
            KTAddInController.Instance.OpenURLInBrowser(new Uri(CustomLogger.LogFilePath ?? log4net.LogManager.GetRepository().GetAppenders().OfType<log4net.Appender.FileAppender>().First().File));
        }

        /// <summary>
        /// Event handler to create zip file with log, config, formats.  Calls file saving.
        /// </summary>
        /// <param name="sender"></param>
        public static async Task CreateZipFile(object sender)
        {
            try
            {
                // Current state is written to the log first, so the archive's log includes it.
                await LogInfoDumper.DumpInfoToLogAtInfoLevel();
                DiagnosticsZipFile diagnosticsZipFile = new DiagnosticsZipFile();
                string zipFilePath = diagnosticsZipFile.CreateZipFile(); //Saving as file

                // Open zip file in Explorer.  Because path is shown, it can be attached to email or submitted to service manager  
                string fullPath = System.IO.Path.GetFullPath(zipFilePath);
                // The check runs after GetFullPath, which throws on an empty path. That exception
                // is caught below and only logged as a warning.
                if (!string.IsNullOrEmpty(zipFilePath) && !string.IsNullOrEmpty(fullPath))
                {
                    // "/select," opens Explorer with the archive highlighted. The path is quoted
                    // so spaces in it survive. Unix has no Explorer: the desktop's opener shows
                    // the archive's folder.
                    if (Environment.OSVersion.Platform == PlatformID.Unix)
                    {
                        KTAddInController.Instance.OpenURLInBrowser(new Uri(System.IO.Path.GetDirectoryName(fullPath)));
                    }
                    else
                    {
                        Process.Start("explorer.exe", $"/select,\"{fullPath}\"");
                    }
                }
            } catch (Exception ex)
            {
                log.Warn("Exception creating zip file.", ex);
            }
        }
        #endregion

        #region Centralize submission of word
        public static async Task SubmitUnmarkedWordAsync(string word, string annotationCategory, string applicationName = "Word")
        {
            if (!string.IsNullOrEmpty(word) && !string.IsNullOrEmpty(annotationCategory))
            {
                string wordCategoryName = KTConfigController.GetConfiguration().GetCategoryWordCategory(annotationCategory);
                // ToDictionary throws if the configuration returns the same annotation type twice
                // for a category.
                var addableTypes = KTConfigController.GetConfiguration().GetAddableAnnotationTypesForCategoryWithHasDescription(annotationCategory)
                    .ToDictionary(i => i.Item1, j => j.Item2);
                Tuple<string, string, SortedSet<string>, string> enteredInfo = UserFeedBack.ShowAddWordForm(word, wordCategoryName, addableTypes, applicationName);
                // A null result means the user closed the add-word form without submitting.
                if (enteredInfo != null)
                {
                    bool submitted = await KTAddInController.Instance.AddWordAddedToMyWordListAsync(enteredInfo.Item1, enteredInfo.Item2, enteredInfo.Item3, enteredInfo.Item4);
                    if (submitted)
                    {
                        // The document is checked again only after the word list accepted the
                        // word, so the new word affects the markings.
                        await KTAddInController.Instance.ReCheckCurrentDocumentAsync();
                    }
                }
            }
            else
            {
                log.ErrorFormat("SubmitUnmarkedWord - failed to submit word; word='{0}', annotationCategory='{1}'", word, annotationCategory);
            }
        }

        public static async Task SubmitMarkedWordAsync(string wordInText, string reason, string annotationType, string realAnnotationType, string applicationName = "Word")
        {
            if (!string.IsNullOrEmpty(reason) && !string.IsNullOrEmpty(annotationType))
            {
                KTConfiguration configuration = KTConfigController.GetConfiguration();
                // Both lookups throw KeyNotFoundException for a type or category missing from the
                // configuration. This method has no catch.
                string documentCategory = configuration.AnnotationTypeElements[annotationType].Category;
                string wordCategoryName = configuration.AnnotationCategoryElements[documentCategory].WordCategory;
                bool userWantsToSubmit = true;
                // Configurations with language "fy" submit without asking for confirmation.
                if (!"fy".Equals(configuration.Language))
                {
                    userWantsToSubmit = UserFeedBack.ShowMessageBoxOkCancel(getSubmitMarkedWordMessage(wordInText, reason, wordCategoryName, applicationName));
                }
                if (userWantsToSubmit)
                {
                    bool submitted = await KTAddInController.Instance.AddWordRemovedToMyWordListAsync(reason, wordInText, annotationType);
                    if (submitted)
                    {
                        // Uses realAnnotationType, which can differ from the annotationType sent
                        // to the word list.
                        KTAddInController.Instance.RemoveAnnotationsWithReasonOfTypeOnCurrentDocument(reason, realAnnotationType);
                    }
                }
            }
            else
            {
                log.ErrorFormat("SubmitMarkedWordAsync - failed to submit word, wordInText='{0}', reason='{1}', annotationType='{2}'", wordInText, reason, annotationType);
            }
        }

        private static string getSubmitMarkedWordMessage(string wordInText, string reason, string wordCategory, string applicationName)
        {
            // When the marked word is itself the reason, the shorter message is used. Otherwise
            // the message also names the reason.
            if (wordInText.Equals(reason))
            {
                return string.Format(Properties.Resources.WordRemoveDialogue1, wordInText, wordCategory, applicationName);
            } else
            {
                return string.Format(Properties.Resources.WordRemoveDialogue2, wordInText, wordCategory, reason, applicationName);
            }
        }
        #endregion

        private static void AskPartialCheck(IDocumentPanelController dpController, DocCheckEventArgs.CheckTypes evaluationType)
        {
            log.Info("AskPartialCheck - show partial check dialog");
            var dialog = new PartialCheckDialog(dpController, evaluationType);
            // Modal: this call returns only when the dialog is closed. Any check is started from
            // inside the dialog.
            dialog.ShowDialog();
        }
    }

}
