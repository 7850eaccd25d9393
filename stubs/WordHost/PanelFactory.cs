// The example's add-in part: what its panel factories share: each panel in a task pane at the right of the active Word window.
using System;

using BradaRel.controllers;
using BradaRel.eventhandlers.meetlat;
using BradaRel.panels;

using Microsoft.Office.Core;
using Microsoft.Office.Tools;

using Word = Microsoft.Office.Interop.Word;

namespace WordHost {

	internal abstract class PanelFactory : IPanelFactory {

		private readonly CustomTaskPaneCollection taskPanes;

		private readonly Word.Application application;

		protected PanelFactory( CustomTaskPaneCollection taskPanes, Word.Application application ) {

			this.taskPanes = taskPanes;
			this.application = application;
		}

		// The panel of the active window (the target is not used in Word).
		public abstract IPanel CreatePanel( object target );

		public void DestroyPanel( IPanel panel ) {

			CustomTaskPane taskPane = panel.TaskPane;
			taskPane.VisibleChanged -= new EventHandler( KTMeetlatWordApplicationEventHandlers.PanelTaskPane_VisibleChanged );
			taskPanes.Remove( taskPane );
			( (AbstractPanel)panel ).Dispose( );
		}

		// Puts the panel in a task pane of the active window, shown or not.
		protected IPanel AddTaskPane( AbstractPanel panel, bool visible ) {

			CustomTaskPane taskPane = taskPanes.Add( panel, KTConfigController.GetConfiguration( ).SidePanelName, application.ActiveWindow );
			taskPane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;
			taskPane.DockPositionRestrict = MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoHorizontal;

			// As wide as the panel with room for the scroll bar, as the Outlook add-in does.
			panel.OfficeVersion = KTAddInController.HostApplicationVersion;
			taskPane.Width = panel.Width + 11 + ( panel.OfficeVersion >= 15d ? 10 + AbstractPanel.ScrollBarWidth : 0 );
			panel.TaskPane = taskPane;

			taskPane.Visible = visible;
			// Attached after the first visibility is set, so that does not raise it.
			taskPane.VisibleChanged += new EventHandler( KTMeetlatWordApplicationEventHandlers.PanelTaskPane_VisibleChanged );
			return panel;
		}
	}
}
