/*
 * Base WinForms control for the document task-pane panels, keeping the list of checked annotation
 * types and a remembered snapshot of it. Work on the problem overview is forwarded to a
 * ProblemOverviewsPanel that is null here, so those steps do nothing unless a subclass overrides
 * the property. Calls that touch controls are re-posted to the UI thread with BeginInvoke when
 * made from another thread. Button clicks surface through the four events, and the panel also
 * adjusts the pane width to the scroll bar and can save and restore its scroll position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using BradaRel.config;
using BradaRel.eventhandlers;
using Microsoft.Office.Tools;
using BradaRel.diagnostics;
using System.Threading.Tasks;
using BradaRel.controllers;
using BradaRel.model.documentobjects;
using BradaRel.panels.problemoverviews;
using BradaRel.Properties;

namespace BradaRel.panels {
	[TypeDescriptionProvider(typeof(AbstractControlDescriptionProvider<AbstractPanel, UserControl>))]
	public class AbstractPanel : UserControl, IPanel
	{
		private static readonly ILog log = LogManager.GetLogger( typeof( AbstractPanel ) );

		/// <summary>
		/// InitializeComponent and InitializeProblemOverviews are virtual, so subclass overrides
		/// already run here; the lists are created before InitializeProblemOverviews so that
		/// overrides can use them.
		/// </summary>
		public AbstractPanel()
		{
			InitializeComponent();
			CheckedAnnotationTypes = new List<string>();
			RememberedCheckedAnnotationTypes = new List<string>();
			InitializeProblemOverviews();
			this.DoubleBuffered = true;
		}

		public event DocumentCheckEventHandler CheckDocument;
		public event KTEventHandler ClearMarkings;
		public event KTEventHandler ReplaceAnnotation;
		public event KTEventHandler ReplaceAllAnnotations;
		/// <summary>
		/// Each On method raises its event with this panel as sender and ignores the sender passed
		/// in; with no subscribers the event is null and nothing is raised.
		/// </summary>
		protected virtual void OnCheckDocument(object sender, DocCheckEventArgs e)
        {
			log.Info("EVENT: Clicked CheckDocument button");
			if ( CheckDocument != null )
            {
				CheckDocument(this, e);
			}
		}

		protected virtual void OnClearMarkings(object sender)
        {
			log.Info("EVENT: Clicked ClearMarkings button");
			if ( ClearMarkings != null )
            {
				ClearMarkings(this);
			}
		}

		protected virtual void OnReplaceAnnotation( object sender ) {
			log.Info( "EVENT: Clicked ReplaceAnnotation button" );
			if ( ReplaceAnnotation != null ) {
				ReplaceAnnotation( this );
			}
		}

		protected virtual void OnReplaceAllAnnotations( object sender ) {
			log.Info( "EVENT: Clicked ReplaceAllAnnotations button" );
			if ( ReplaceAllAnnotations != null ) {
				ReplaceAllAnnotations( this );
			}
		}

		public CustomTaskPane TaskPane { get; set; }
		/// <summary>
		/// Base defaults: no alternatives list, overview always reported visible, and the setters
		/// discard their values.
		/// </summary>
		public virtual ListBox AlternativesOverview { get { return null; } }
		public virtual bool AlternativesOverviewVisible { get => false; set { } }
		public virtual string DesiredLanguageLevel { get; set; }
		public virtual List<string> CheckedAnnotationTypes { get; set; }
		public virtual bool ProblemOverviewVisible { get => true; set { } }

		public virtual bool EvaluationInProgress { get; set; }
		public virtual bool ChangedSelectedLanguageLevel { get; set; }
		private IDocumentPanelController _ParentController;

		protected virtual ProblemOverviewsPanel ProblemOverviewsPanel { get { return null; } }
		protected virtual List<string> RememberedCheckedAnnotationTypes { get; set; }

		public virtual void SetEvaluationResults( Dictionary<string, int> annotationTypeCounts, Dictionary<string, double> annotationTypeScores, bool overviewChecked, string languageLevel, IDocumentPanelController dpc ) { }
		public virtual void SetELearning( ELearningParams eLearning ) { }
		public virtual void SetMeetlat( bool hasMeetlat, bool hasMeetlatScore ) { }
		public virtual void SetAwarenessNotice() { }
		public virtual void SetAlternatives( List<Alternative> alternatives ) { }
		public virtual void ShowWarning( string warning ) { }

		/// <summary>
		/// When the configuration exists and reports HasMeetlat, the caller's filter is ignored and
		/// the meetlat standard types are used instead; a null configuration counts as no meetlat.
		/// </summary>
		public virtual void InitializeProblemOverviews(List<string> filter = null)
		{
			if (ProblemOverviewsPanel != null)
			{
				var config = KTConfigController.GetConfiguration();
				bool hasMeetlat = config != null && config.HasMeetlat;

				InvokeMethod(() => ProblemOverviewsPanel.InitializeProblemOverviews(hasMeetlat ? config.GetStandardAnnotationTypesForMeetlat() : filter, true));
			}
		}

		public virtual void UpdateProblemCounts( Dictionary<string, int> annotationCounts, Dictionary<string, double> problemSizes = null)
        {
			if ( ProblemOverviewsPanel != null )
            {
				log.Info("Update problem counts in panel");
				InvokeMethod(() => ProblemOverviewsPanel.UpdateProblemCounts(annotationCounts, problemSizes));
            }
        }

		/// <summary>
		/// Checking all replaces CheckedAnnotationTypes with a new copy of every configured type
		/// string, while unchecking clears the current list in place, so holders of that list see
		/// it emptied.
		/// </summary>
		public virtual void SetProblemOverviewChecked( bool itemsChecked, bool force = false ) {
			log.InfoFormat( "SetProblemOverviewChecked - {0}", itemsChecked ? "check all items" : "uncheck all items" );

			if ( ProblemOverviewsPanel != null )
            {
				ProblemOverviewsPanel.SetProblemOverviewsChecked( itemsChecked, force );
			}

			if ( !itemsChecked )
            {
				CheckedAnnotationTypes.Clear();
			}
			else
            {
				CheckedAnnotationTypes = new List<string>( KTConfigController.GetConfiguration().GetAnnotationTypeStrings() );
			}
		}

		/// <summary>
		/// The snapshot is a copy, so later edits to CheckedAnnotationTypes leave it unchanged
		/// until the next call.
		/// </summary>
		public virtual void RememberChecks()
        {
			RememberedCheckedAnnotationTypes = new List<string>( CheckedAnnotationTypes );
			if ( ProblemOverviewsPanel != null )
            {
				ProblemOverviewsPanel.RememberChecks();
            }
		}

		/// <summary>
		/// The restored list is copied before ForgetRememberedChecks clears the snapshot in place;
		/// without the copy the restored checks would be emptied too.
		/// </summary>
		public virtual void RestoreRememberedChecks()
        {
			if ( ProblemOverviewsPanel != null )
            {
				ProblemOverviewsPanel.RestoreRememberedChecks();
            }
			
			CheckedAnnotationTypes = new List<string>( RememberedCheckedAnnotationTypes );
			ForgetRememberedChecks();
		}

		/// <summary>
		/// An empty snapshot counts as nothing remembered, so remembering while no type is checked
		/// still returns false.
		/// </summary>
		public virtual bool HasRememberedChecks()
        {
			return RememberedCheckedAnnotationTypes.Count > 0;
		}

		public virtual void ForgetRememberedChecks()
        {
			RememberedCheckedAnnotationTypes.Clear();
		}

		/// <summary>
		/// Off the UI thread it queues itself and returns at once, so the panel is not yet cleared
		/// when the call returns.
		/// </summary>
		public virtual void ClearPanel()
        {
			log.Info("ClearPanel: remove all results from panel");

			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Action(()=>{this.ClearPanel();}));
            }
			else
            {
				if (ProblemOverviewsPanel != null)
				{
					ProblemOverviewsPanel.ClearPanel();
				}

				FillLanguageLevel(Resources.NoLanguageLevel);
				ForgetRememberedChecks();
			}
		}

		/// <summary>
		/// Uses the same re-posting as ClearPanel so the overview controls are only changed on the
		/// UI thread.
		/// </summary>
		public virtual void DisableUI( bool disable, bool allowEvaluation = false ) {
			log.DebugFormat( "Panel {0} UI", disable ? "disable" : "enable" );

			if ( this.InvokeRequired )
            {
				this.BeginInvoke( new Action( () => { this.DisableUI( disable, allowEvaluation ); } ) );
            }
			else
            {
				ProblemOverviewsPanel?.DisableUI( disable );
			}
		}

		/// <summary>
		/// The continuation runs on a thread-pool thread, which is why DisableUI marshals itself;
		/// with 500 the UI is re-enabled about half a second later. If the delay cannot be
		/// scheduled, the catch re-enables the UI immediately instead.
		/// </summary>
		public virtual void EnableUIDelayed(int millisecondsDelay)
		{
			log.DebugFormat("EnableUIDelayed with {0}ms delay", millisecondsDelay);

			try {
				Task.Delay(millisecondsDelay).ContinueWith(_ => this.DisableUI(false));
			}
			catch ( Exception ex ) {
				log.Warn( "EnableUIDelayed: exception occured ", ex );
				this.DisableUI( false );
            }
		}

		protected virtual void FillLanguageLevel( string level )
		{
		}

		protected virtual void InitializeComponent()
        {
		}

		public virtual void SetParent(IDocumentPanelController controller) {
			this._ParentController = controller;
		}

		public virtual IDocumentPanelController GetParent() {
			return this._ParentController;
		}

		/// <summary>
		/// Pixel width added to or removed from the task pane when the vertical scroll bar appears
		/// or disappears.
		/// </summary>
		public static readonly int ScrollBarWidth = 17;

		public double OfficeVersion { get; set; }

		public bool PreviousScrollBarVisible = false;

		/// <summary>
		/// Only for OfficeVersion below 15, and only on a change in scroll-bar visibility: a
		/// 300-pixel pane becomes 317 when the bar appears and returns to 300 when it hides.
		/// Resizing on every event would keep growing the pane.
		/// </summary>
		protected void KTPanel_SizeChanged(object sender, EventArgs e) {
			log.Info("EVENT: Panel size changed");

			if ( OfficeVersion < 15 ) {
				var current = this.VerticalScroll.Visible;
				if ( PreviousScrollBarVisible != current ) {
					this.PreviousScrollBarVisible = current;
					//don't move to next if-statement, because PreviousScrollBarVisible must always be updated
					//if there is no TaskPane, there's nothing to resize
					if ( this.TaskPane != null ) {
						try {
							if ( current ) { //value is now true => it will be resized
								log.Info("KTPanel_SizeChanged - increased TaskPane width");
								this.TaskPane.Width += ScrollBarWidth;
							}
							else { //value is now false => it will be reset to original thickness
								log.Info("KTPanel_SizeChanged - decreased TaskPane width");
								this.TaskPane.Width -= ScrollBarWidth;
							}
						}
						catch ( COMException ) {
							//logging this exception produces a huge log file, so no logging has been added here
						}
					}
				}
			}
		}

		/// <summary>
		/// Stays 0 until a position is saved while the scroll bar is visible.
		/// </summary>
		private int rememberedScrollPosition = 0;

		/// <summary>
		/// When the scroll bar is hidden the earlier saved value is kept.
		/// </summary>
		public void RememberScrollPosition()
		{
			if (this.VerticalScroll.Visible)
			{
				this.rememberedScrollPosition = this.VerticalScroll.Value;
			}
		}

		public void ScrollBackToRememberedPosition()
		{
			if (this.VerticalScroll.Visible) {
				this.VerticalScroll.Value = this.rememberedScrollPosition;
			}
		}

		/// <summary>
		/// Runs the action directly on the UI thread; otherwise it posts it with BeginInvoke and
		/// returns without waiting, so the caller continues before the action has run.
		/// </summary>
		protected void InvokeMethod(Action invokeThis)
		{
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() => { invokeThis(); }));
            }
            else
            {
                invokeThis();
            }
        }
    }
}
