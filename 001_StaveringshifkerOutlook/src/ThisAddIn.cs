using System;
using System.Reflection;

using BradaRel.controllers;
using BradaRel.eventhandlers;

using Office = Microsoft.Office.Core;

namespace StaveringshifkerOutlook {

	public partial class ThisAddIn {

		private async void ThisAddIn_Startup( object sender, EventArgs e ) {

			KTAddInController.GetAddInAssembly = new KTAddInController.GetAddInAssemblyDelegate( ( ) => Assembly.GetExecutingAssembly( ) );

			// The failed state disables the ribbon buttons, so the ribbon is asked again.
			KTAddInController.EnteredFailedState = new KTAddInController.EnteredFailedStateDelegate( ( ) => KTAddInController.InvalidateRibbons?.Invoke( ) );

			KTOutlookAddInController.Initialize( Application, new StaveringPanelFactory( CustomTaskPanes, Application ) );

			// Panels read the user's configuration, so it is loaded before any mail window is hooked.
			await KTAddInController.Instance.LoadConfigAsync( );

			Application.Inspectors.NewInspector += OutlookApplicationEventHandlers.OnOpenEmail;
			Application.ItemSend += OutlookApplicationEventHandlers.OnSendEmail;
		}

		private void ThisAddIn_Shutdown( object sender, EventArgs e ) {

			KTAddInController.Instance.Shutdown( );
		}

		protected override Office.IRibbonExtensibility CreateRibbonExtensibilityObject( ) {

			return new Ribbon( );
		}

		private void InternalStartup( ) {

			Startup += new EventHandler( ThisAddIn_Startup );
			Shutdown += new EventHandler( ThisAddIn_Shutdown );
		}
	}
}
