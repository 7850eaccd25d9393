/*
 * Builds and tears down the side panel shown next to each Outlook inspector window. CreatePanel
 * adds a StaveringPanel to Office's task pane collection for that inspector, docks it on the
 * right, sets its width, wires its list handlers and makes it visible to match the panel button.
 * DestroyPanel reverses this: it unhooks the visibility handler, removes the pane and disposes the
 * panel.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using BradaRel.controllers;
using BradaRel.eventhandlers;
using BradaRel.panels;

using Microsoft.Office.Core;
using Microsoft.Office.Tools;

using Outlook = Microsoft.Office.Interop.Outlook;

namespace StaveringshifkerOutlook {

	internal class StaveringPanelFactory : IPanelFactory {

		private CustomTaskPaneCollection OfficePanelCollection;

		private Outlook.Application Application;

		public StaveringPanelFactory( CustomTaskPaneCollection officePanelCollection, Outlook.Application application ) {

			OfficePanelCollection = officePanelCollection;
			Application = application;
		}

		/// <summary>
		/// Targets that are not inspectors get no panel (null).
		/// </summary>
		public IPanel CreatePanel( object target ) {

			Outlook.Inspector inspector = target as Outlook.Inspector;

			if ( inspector != null ) {

				return createPanel( inspector );
			}

			return null;
		}

		public void DestroyPanel( IPanel panel ) {

			destroyPanel( panel );
		}

		private StaveringPanel createPanel( Outlook.Inspector inspector ) {

			StaveringPanel panel = new StaveringPanel( );

			string panelName = KTConfigController.GetConfiguration( ).SidePanelName;

			CustomTaskPane taskPane = OfficePanelCollection.Add( panel, panelName, inspector );

			try {

				taskPane.DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;
				taskPane.DockPositionRestrict = MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoHorizontal;

				// The pane is 11 wider than the panel; for example, a 300-wide panel on Office 15
				// or later gets 311 + 10 + ScrollBarWidth. On older versions the scroll bar width
				// is added only while the vertical scroll bar shows.
				taskPane.Width = panel.Width + 11;

				panel.PreviousScrollBarVisible = panel.VerticalScroll.Visible;
				panel.OfficeVersion = KTAddInController.HostApplicationVersion;

				if ( panel.OfficeVersion >= 15d ) {

					taskPane.Width += 10 + AbstractPanel.ScrollBarWidth;
				}
				else if ( panel.VerticalScroll.Visible ) {

					taskPane.Width += AbstractPanel.ScrollBarWidth;
				}

				taskPane.Visible = true;

				panel.TaskPane = taskPane;

				// Each list is made visible while its handler is hooked up and then hidden, so
				// both lists start out hidden.
				panel.ProblemOverviewVisible = true;
				panel.ProblemOverview.ItemCheck += new ItemCheckEventHandler( KTEventHandlers.Overview_ItemCheckChangeEventHandler );
				panel.ProblemOverviewVisible = false;

				panel.AlternativesOverview.MouseDoubleClick += new MouseEventHandler( KTEventHandlers.AlternativesOverview_MouseDoubleClick );
				panel.AlternativesOverviewVisible = false;

				// The VisibleChanged handler is attached only after the final visibility is set,
				// so that assignment does not trigger it.
				taskPane.Visible = KTAddInController.Instance.ShowPanelButtonChecked;
				taskPane.VisibleChanged += new EventHandler( KTEventHandlers.PanelTaskPane_VisibleChanged );
			}
			catch ( COMException ) {

				// The pane is kept even when setting it up failed, so destroying the panel removes it.
				panel.TaskPane = taskPane;
			}

			return panel;
		}

		private void destroyPanel( IPanel panel ) {

			// The cast throws for any panel not made by this factory.
			StaveringPanel staveringPanel = (StaveringPanel)panel;

			CustomTaskPane taskPane = panel.TaskPane;

			// The handler is unhooked before the pane is removed and the panel disposed.
			taskPane.VisibleChanged -= new EventHandler( KTEventHandlers.PanelTaskPane_VisibleChanged );

			OfficePanelCollection.Remove( taskPane );

			staveringPanel.Dispose( );
		}
	}
}
