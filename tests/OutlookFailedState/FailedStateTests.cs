/*
 * Starts the Outlook host on a UI thread and opens a compose window, then records a fatal error
 * and enters the failed state. It checks that the error text reaches the details message box, and
 * that both buttons and the inspector's task pane end up disabled or hidden.
 */
using System;
using System.IO;
using System.Linq;

using BradaRel.controllers;
using BradaRel.forms;

using OutlookHost;

using Xunit;

namespace Tests {

	// A fatal error puts the add-in in its failed state for the rest of Outlook's session, so this
	// runs in a process of its own.
	public class FailedStateTests {

		[Fact]
		public void AFatalErrorShowsItsDetailsAndDisablesTheButtonsAndPanels( ) {

			// A new temporary folder, named with a fresh GUID, gives each run its own
			// configuration home.
			Environment.SetEnvironmentVariable( "XDG_CONFIG_HOME", Path.Combine( Path.GetTempPath( ), "staveringshifker-tests-" + Guid.NewGuid( ).ToString( "N" ) ) );
			using ( var ui = new UiThread( ) ) {
				ui.Run( ( ) => {
					var host = new Host( );
					host.Start( );
					ComposeWindow window = host.OpenMail( "Goeie dei" );
					Assert.True( window.Buttons["btnCheckDocument"].Enabled );

					string details = null;
					// Registered before the failure because the details box is modal: its own loop
					// runs the watcher, which reads every control's text and closes it.
					UiThread.WhenOpen<MessageBoxWithDetails>( box => {
						details = string.Join( "\n", box.Controls.Cast<System.Windows.Forms.Control>( ).Select( c => c.Text ) );
						box.Close( );
					} );
					KTAddInController.AddFatalError( "De konfiguraasje is stikken", null );
					KTAddInController.EnterFailedState( );

					Assert.Contains( "De konfiguraasje is stikken", details );
					// The check button is not disabled at once, so the loop is pumped for up to
					// 15000 ms until it is.
					Assert.True( host.Pump( ( ) => !window.Buttons["btnCheckDocument"].Enabled, 15000 ) );
					Assert.False( window.Buttons["btnClearMarkings"].Enabled );
					Assert.False( KTOutlookAddInController.Instance.GetPanelForInspector( window.Inspector ).TaskPane.Visible );
					host.Shutdown( );
				} );
			}
		}
	}
}
