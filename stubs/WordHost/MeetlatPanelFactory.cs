// The example's add-in part: the panel factory of the questionnaire controller, a MeetlatPanel in a task pane of the Word window, hidden until the questionnaire starts.
using System;

using BradaRel.controllers;
using BradaRel.eventhandlers.meetlat;
using BradaRel.panels;
using BradaRel.panels.meetlat;

using Microsoft.Office.Core;
using Microsoft.Office.Tools;

using Word = Microsoft.Office.Interop.Word;

namespace WordHost {

	internal class MeetlatPanelFactory : IPanelFactory {

		private readonly CustomTaskPaneCollection taskPanes;

		private readonly Word.Application application;

		public MeetlatPanelFactory( CustomTaskPaneCollection taskPanes, Word.Application application ) {

			this.taskPanes = taskPanes;
			this.application = application;
		}

		public IPanel CreatePanel( object target ) {

			var panel = new MeetlatPanel( );
			CustomTaskPane taskPane = taskPanes.Add( panel, KTConfigController.GetConfiguration( ).SidePanelName, application.ActiveWindow );
			taskPane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;
			taskPane.DockPositionRestrict = MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoHorizontal;
			panel.OfficeVersion = KTAddInController.HostApplicationVersion;
			taskPane.Width = panel.Width + 11 + ( panel.OfficeVersion >= 15d ? 10 + AbstractPanel.ScrollBarWidth : 0 );
			panel.TaskPane = taskPane;
			taskPane.VisibleChanged += new EventHandler( KTMeetlatWordApplicationEventHandlers.PanelTaskPane_VisibleChanged );
			return panel;
		}

		public void DestroyPanel( IPanel panel ) {

			CustomTaskPane taskPane = panel.TaskPane;
			taskPane.VisibleChanged -= new EventHandler( KTMeetlatWordApplicationEventHandlers.PanelTaskPane_VisibleChanged );
			taskPanes.Remove( taskPane );
			( (MeetlatPanel)panel ).Dispose( );
		}
	}
}
