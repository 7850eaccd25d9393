// The example's add-in part: the panel factory of the plain-language controller, a KTPanel (or a SonalingPanel) in a task pane of the Word window.
using System;

using BradaRel;
using BradaRel.controllers;
using BradaRel.eventhandlers.meetlat;
using BradaRel.panels;

using Microsoft.Office.Core;
using Microsoft.Office.Tools;

using Word = Microsoft.Office.Interop.Word;

namespace WordHost {

	internal class KTPanelFactory : IPanelFactory {

		private readonly CustomTaskPaneCollection taskPanes;

		private readonly Word.Application application;

		// Asked for each new panel.
		private readonly Func<bool> sonaling;

		public KTPanelFactory( CustomTaskPaneCollection taskPanes, Word.Application application, Func<bool> sonaling ) {

			this.taskPanes = taskPanes;
			this.application = application;
			this.sonaling = sonaling;
		}

		// The panel of the active window (the target is not used in Word).
		public IPanel CreatePanel( object target ) {

			AbstractPanel panel = sonaling( ) ? (AbstractPanel)new SonalingPanel( ) : new KTPanel( );
			CustomTaskPane taskPane = taskPanes.Add( panel, KTConfigController.GetConfiguration( ).SidePanelName, application.ActiveWindow );
			taskPane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;
			taskPane.DockPositionRestrict = MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoHorizontal;

			// As wide as the panel with room for the scroll bar, as the Outlook add-in does.
			panel.OfficeVersion = KTAddInController.HostApplicationVersion;
			taskPane.Width = panel.Width + 11 + ( panel.OfficeVersion >= 15d ? 10 + AbstractPanel.ScrollBarWidth : 0 );
			panel.TaskPane = taskPane;

			taskPane.Visible = KTAddInController.Instance.ShowPanelButtonChecked;
			// Attached after the first visibility is set, so that does not raise it.
			taskPane.VisibleChanged += new EventHandler( KTMeetlatWordApplicationEventHandlers.PanelTaskPane_VisibleChanged );
			return panel;
		}

		public void DestroyPanel( IPanel panel ) {

			CustomTaskPane taskPane = panel.TaskPane;
			taskPane.VisibleChanged -= new EventHandler( KTMeetlatWordApplicationEventHandlers.PanelTaskPane_VisibleChanged );
			taskPanes.Remove( taskPane );
			( (AbstractPanel)panel ).Dispose( );
		}
	}
}
