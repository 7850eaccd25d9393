/*
 * Checks what the add-in sets up when a compose window opens in the Outlook host, and what its
 * ribbon buttons, panel, configuration handling and choice of the current mail do. Each test runs
 * on the UI thread via fixture.Ui.Run and closes its windows in finally. Tests that change the
 * shared configuration, such as KeepPanelOpen, ShowPanelOnStartup, the session id or the loaded
 * server configuration, reset it there too, because the "Outlook" collection shares one host.
 * Effects that arrive later, such as a new ribbon label or an enabled button, are awaited with
 * fixture.Pump.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using BradaRel.controllers;
using BradaRel.forms;
using BradaRel.panels;
using BradaRel.webservice.messages;

using Microsoft.Office.Tools;

using OutlookHost;

using Xunit;

namespace Tests {

	// The add-in as the example loads it: its tab, its panel, the ribbon buttons of the start-up, the
	// server's configuration and the mail that is current among several.
	[Collection( "Outlook" )]
	public class StartupTests {

		private readonly OutlookFixture fixture;

		public StartupTests( OutlookFixture fixture ) {

			this.fixture = fixture;
		}

		[Fact]
		public void NewMailShowsTheTabAndThePanelTitledWithTheSidePanelName( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow window = fixture.Host.OpenMail( "Goeie dei" );
				try {
					// The tab label is read by calling the ribbon's label callback with a control
					// built for this window's inspector.
					Assert.Equal( "Fryske Staveringshifker", fixture.Host.Ribbon.GetRibbonLabel( new Microsoft.Office.Core.RibbonControl( "tabKT", "", window.Inspector ) ) );
					Assert.Equal( "Document controleren", window.Buttons["btnCheckDocument"].Label );
					Assert.NotNull( window.Buttons["btnCheckDocument"].Image );
					Assert.True( window.Buttons["btnCheckDocument"].Enabled );

					CustomTaskPane pane = fixture.Panel( window ).TaskPane;
					Assert.Equal( "Staveringshifker", pane.Title );
					Assert.True( pane.Visible );
					// The pane's control sits in an area whose parent is the compose form itself.
					Assert.Same( window.Form, pane.Control.Parent.Parent );
				}
				finally {
					window.Close( );
				}
			} );
		}

		[Fact]
		public void ShowHidePanelTogglesThePaneAndKeepPanelOpenBringsItBack( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow window = fixture.Host.OpenMail( "" );
				RibbonButton toggle = window.Buttons["btnShowHidePanel"];
				CustomTaskPane pane = fixture.Panel( window ).TaskPane;
				try {
					Assert.Equal( "Verberg zijpaneel", toggle.Label );
					toggle.Click( );
					// The label changes asynchronously after the click, so it is awaited before
					// the pane's state is read.
					Assert.True( fixture.Pump( ( ) => toggle.Label == "Toon zijpaneel" ) );
					Assert.False( pane.Visible );
					Assert.False( toggle.Pressed );

					toggle.Click( );
					Assert.True( fixture.Pump( ( ) => toggle.Pressed ) );
					Assert.True( pane.Visible );

					// Closed by its own close button, the pane reopens while keepPanelOpen is set.
					KTConfigController.GetConfiguration( ).KeepPanelOpen = true;
					// The pane is hidden from code; with KeepPanelOpen set, the add-in must make
					// it visible again.
					pane.Visible = false;
					Assert.True( fixture.Pump( ( ) => pane.Visible ) );
				}
				finally {
					KTConfigController.GetConfiguration( ).KeepPanelOpen = false;
					window.Close( );
				}
			} );
		}

		[Fact]
		public void SettingsAreSavedToTheUsersConfiguration( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow window = fixture.Host.OpenMail( "" );
				try {
					window.Buttons["btnConfig"].Click( );
					// Single requires exactly one settings form to be open after the click.
					ConfigForm form = Application.OpenForms.OfType<ConfigForm>( ).Single( );
					var showPanel = (CheckBox)form.Controls.Find( "cbShowPanel", true ).Single( );
					Assert.True( showPanel.Checked );

					showPanel.Checked = false;
					( (Button)form.Controls.Find( "btnSave", true ).Single( ) ).PerformClick( );

					Assert.False( KTConfigController.GetConfiguration( ).ShowPanelOnStartup );
					// Single fails unless exactly one user.config exists under the XDG_CONFIG_HOME
					// directory.
					string userConfig = Directory.GetFiles( Environment.GetEnvironmentVariable( "XDG_CONFIG_HOME" ), "user.config", SearchOption.AllDirectories ).Single( );
					// The comparison ignores case, so the attribute's value is found however it
					// was written.
					Assert.Contains( "showPanelOnStartup=\"false\"", File.ReadAllText( userConfig ), StringComparison.OrdinalIgnoreCase );
					// The rest of the section, as the server's configuration filled it, stays.
					Assert.Contains( "<annotationTypes>", File.ReadAllText( userConfig ) );
				}
				finally {
					// The default is restored because later tests start with the panel shown.
					KTConfigController.GetConfiguration( ).ShowPanelOnStartup = true;
					window.Close( );
				}
			} );
		}

		[Fact]
		public void AboutShowsTheNameAndVersion( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow window = fixture.Host.OpenMail( "" );
				try {
					window.Buttons["btnFrysk"].Click( );
					AboutBox about = Application.OpenForms.OfType<AboutBox>( ).Single( );
					Assert.True( about.Visible );
					// The name labels come first and the version labels second, so texts[0] and
					// texts[1] are the name and the version.
					string[] texts = about.Controls.Find( "PluginName", true ).Concat( about.Controls.Find( "PluginVersion", true ) ).Select( c => c.Text ).ToArray( );
					Assert.Equal( BradaRel.Properties.Resources.PluginNameOutlook, texts[0] );
					Assert.StartsWith( "Ferzje 1.0.0", texts[1] );
					// The version text must have its placeholder filled in.
					Assert.DoesNotContain( "{0}", texts[1] );
					about.Close( );
				}
				finally {
					window.Close( );
				}
			} );
		}

		[Fact]
		public void WordListOpensTheUsersListOnlyWithASessionId( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow window = fixture.Host.OpenMail( "" );
				var sessionId = KTConfigController.GetConfiguration( ).ElementInformation.Properties["sessionId"];
				try {
					// Frisian configurations need a session id for the word list.
					Assert.False( window.Buttons["btnWordlist"].Enabled );

					sessionId.Value = "sesje-1";
					// Invalidate makes the ribbon ask again whether the button is enabled, now
					// that a session id is set.
					fixture.Host.Invalidate( );
					Assert.True( fixture.Pump( ( ) => window.Buttons["btnWordlist"].Enabled ) );
					window.Buttons["btnWordlist"].Click( );

					// The browser log must show the word list's address carrying the session id.
					Assert.True( fixture.Pump( ( ) => File.Exists( fixture.BrowserLog ) && File.ReadAllText( fixture.BrowserLog ).Contains( "/wurdlist/sesje-1" ) ) );
				}
				finally {
					sessionId.Value = "";
					window.Close( );
				}
			} );
		}

		[Fact]
		public void ClosingTheMailRemovesItsPanel( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow window = fixture.Host.OpenMail( "" );
				IPanel panel = fixture.Panel( window );
				// The area around the pane is taken before closing, while the panel still exists.
				Control paneArea = panel.TaskPane.Control.Parent;

				window.Close( );

				// Closing must drop the document, detach the pane's area from the window and
				// dispose the panel.
				Assert.Null( KTOutlookAddInController.Instance.GetDocument( window.Inspector ) );
				Assert.Null( paneArea.Parent );
				Assert.True( ( (Control)panel ).IsDisposed );
			} );
		}

		[Fact]
		public void TheRibbonOfAMailBehindAnotherChecksItsOwnMail( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow first = fixture.Host.OpenMail( "Ik wenje yn in hus." );
				ComposeWindow second = fixture.Host.OpenMail( "Goeie dei" );
				try {
					fixture.Check( first );
					// The first mail is checked while the second was opened last; the second's
					// document must have no evaluation.
					Assert.False( KTOutlookAddInController.Instance.GetDocument( second.Inspector ).HasEvaluation );
				}
				finally {
					second.Close( );
					first.Close( );
				}
			} );
		}

		[Fact]
		public void TheCurrentMailIsTheActiveOneAndNoneAfterItCloses( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow first = fixture.Host.OpenMail( "" );
				ComposeWindow second = fixture.Host.OpenMail( "" );
				try {
					first.Inspector.Activate( );
					// Without an inspector, the switch goes to Outlook's active one.
					KTOutlookAddInController.Instance.SwitchToCurrentDocument( );
					Assert.Same( KTOutlookAddInController.Instance.GetDocument( first.Inspector ), KTOutlookAddInController.Instance.GetCurrentKTOutlookDocument( ) );

					first.Close( );
					// Once the active mail closes, there is no current control, even though the
					// second mail is still open.
					Assert.Null( KTOutlookAddInController.Instance.GetCurrentControl( ) );
				}
				finally {
					second.Close( );
					first.Close( );
				}
			} );
		}

		[Fact]
		public void AServerConfigurationWithoutAnnotationTypesIsStillLoaded( ) {

			// The configuration is fetched on a pool thread, outside Ui.Run, then changed and
			// loaded on the UI thread.
			KTConfigResponse response = Task.Run( ( ) => KTAddInController.Instance.WebServiceProxy.GetConfigurationAsync( ) ).Result;
			fixture.Ui.Run( ( ) => {
				try {
					// Without annotation types, loading must still apply the other settings, such
					// as keepPanelOpen.
					response.GetContent( ).annotationTypes = null;
					response.GetContent( ).keepPanelOpen = true;
					KTConfigController.loadConfigResponse( response );
					Assert.True( KTConfigController.GetConfiguration( ).KeepPanelOpen );
				}
				finally {
					// A fresh configuration from the server is loaded back so that later tests see
					// the full one.
					KTConfigController.loadConfigResponse( Task.Run( ( ) => KTAddInController.Instance.WebServiceProxy.GetConfigurationAsync( ) ).Result );
				}
			} );
		}

		[Fact]
		public void APanelDisabledWithEvaluationAllowedKeepsItsCheckButton( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow window = fixture.Host.OpenMail( "" );
				try {
					// As the check of a mail that cannot be marked leaves the panel.
					fixture.Panel( window ).DisableUI( true, true );
					Control panel = (Control)fixture.Panel( window );
					// The check button stays enabled while the clear-markings button is disabled.
					Assert.True( panel.Controls.Find( "btnCheckDocument", true ).Single( ).Enabled );
					Assert.False( panel.Controls.Find( "btnClearMarkings", true ).Single( ).Enabled );
				}
				finally {
					window.Close( );
				}
			} );
		}
	}
}
