using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using BradaRel;
using BradaRel.config;
using BradaRel.controllers;
using BradaRel.panels.problemoverviews;

using Microsoft.Office.Core;

using WordHost;

using Xunit;

using Word = Microsoft.Office.Interop.Word;

namespace Tests {

	// The side panels of the Word add-in: the readability check with its level and problem grids.
	[Collection( "Word" )]
	public class PanelTests {

		// Two sentences of 7 and 10 words (level A2), one unknown word (hus) and one doubled word (de de).
		public const string Body = "Ik skriuw in tekst oan myn baas. Hy is goed mei it hus en de de dei.";

		private readonly WordFixture fixture;

		public PanelTests( WordFixture fixture ) {

			this.fixture = fixture;
		}

		[Fact]
		public void CheckShowsTheLevelAgainstTheTargetAndTogglesMarkingsPerCategory( ) {

			fixture.Ui.Run( ( ) => {
				DocumentWindow window = fixture.Open( "nivo.txt", Body );
				var panel = (KTPanel)fixture.Panel( window );
				WordFixture.Find<ComboBox>( panel, "desiredLevelComboBox" ).SelectedItem = "A1";

				fixture.Check( window );

				// A2 is one level above the target A1: the second colour of languageLevelColors.
				Label level = WordFixture.Find<Label>( panel, "lblDisplayLanguageLevel" );
				Assert.Equal( "A2", level.Text );
				Assert.Equal( ColorTranslator.FromHtml( "#FF9900" ).ToArgb( ), level.ForeColor.ToArgb( ) );
				Assert.Equal( "Stavering  (2)", WordFixture.Find<Label>( panel, "categoryLabel" ).Text );
				var grid = WordFixture.Find<ProblemsGrid>( panel );
				Assert.Equal( 2, grid.TotalProblemCount );

				int hus = Body.IndexOf( "hus" );
				int de = Body.IndexOf( "de de" );
				Assert.Equal( Word.WdUnderline.wdUnderlineThick, window.Document.GetCharacterFormat( hus ).Underline );
				Assert.Equal( Word.WdColorIndex.wdYellow, window.Document.GetCharacterFormat( de ).Highlight );

				// The spelling row off and on again.
				WordFixture.Raise( grid, "OnCellClick", new DataGridViewCellEventArgs( 1, 0 ) );
				fixture.Settle( );
				Assert.Equal( Word.WdUnderline.wdUnderlineNone, window.Document.GetCharacterFormat( hus ).Underline );
				Assert.Equal( Word.WdColorIndex.wdYellow, window.Document.GetCharacterFormat( de ).Highlight );
				WordFixture.Raise( grid, "OnCellClick", new DataGridViewCellEventArgs( 1, 0 ) );
				fixture.Settle( );
				Assert.Equal( Word.WdUnderline.wdUnderlineThick, window.Document.GetCharacterFormat( hus ).Underline );

				// The whole category off.
				var toggle = WordFixture.Find<ProblemsGridToggle>( panel );
				WordFixture.Raise( toggle, "OnClick", EventArgs.Empty );
				fixture.Settle( );
				Assert.Equal( Word.WdUnderline.wdUnderlineNone, window.Document.GetCharacterFormat( hus ).Underline );
				Assert.Equal( Word.WdColorIndex.wdAuto, window.Document.GetCharacterFormat( de ).Highlight );
				WordFixture.Raise( toggle, "OnClick", EventArgs.Empty );
				fixture.Settle( );

				// Next in the category, inside its row where the mouse reaches it, goes to the first
				// marking, then to the second.
				Button next = WordFixture.Find<Button>( panel, "btnNext" );
				Assert.True( next.Right <= next.Parent.Width );
				window.Document.ActiveWindow.Selection.SetRange( 0, 0 );
				next.PerformClick( );
				Assert.Equal( hus, window.Document.ActiveWindow.Selection.Start );
				next.PerformClick( );
				Assert.Equal( de, window.Document.ActiveWindow.Selection.Start );
				WordFixture.Find<Button>( panel, "btnPrev" ).PerformClick( );
				Assert.Equal( hus, window.Document.ActiveWindow.Selection.Start );

				// The category collapses and opens again.
				var collapse = WordFixture.Find<PictureBox>( panel, "collapsePictureBox" );
				WordFixture.Raise( collapse, "OnClick", EventArgs.Empty );
				Assert.False( grid.Visible );
				WordFixture.Raise( collapse, "OnClick", EventArgs.Empty );
				Assert.True( grid.Visible );

				window.Form.Close( );
			} );
		}

		[Fact]
		public void SonalingPanelChecksAndClears( ) {

			fixture.Ui.Run( ( ) => {
				// As WordHost --sonaling: the panel of a new document is a SonalingPanel.
				fixture.Host.AddIn.Sonaling = true;
				DocumentWindow window = fixture.Open( "sonaling.txt", Body );
				fixture.Host.AddIn.Sonaling = false;
				var panel = (SonalingPanel)fixture.Panel( window );

				WordFixture.Find<Button>( panel, "btnCheckDocument" ).PerformClick( );
				fixture.WaitForCheck( window );
				Assert.Equal( "A2", WordFixture.Find<Label>( panel, "lblDisplayLanguageLevel" ).Text );
				Assert.Equal( new[] { "Staveringsflaters 1", "Dûbele wurden 1" },
					panel.ProblemOverview.Items.Cast<ListViewItem>( ).Select( i => i.SubItems[0].Text + " " + i.SubItems[1].Text ) );
				int hus = Body.IndexOf( "hus" );
				Assert.Equal( Word.WdUnderline.wdUnderlineThick, window.Document.GetCharacterFormat( hus ).Underline );

				WordFixture.Find<Button>( panel, "btnClearMarkings" ).PerformClick( );
				fixture.Settle( );
				Assert.Equal( Word.WdUnderline.wdUnderlineNone, window.Document.GetCharacterFormat( hus ).Underline );
				Assert.Equal( Word.WdColorIndex.wdAuto, window.Document.GetCharacterFormat( Body.IndexOf( "de de" ) ).Highlight );
				Assert.False( panel.ProblemOverviewVisible );

				window.Form.Close( );
			} );
		}

		[Fact]
		public void DocumentPropertyBlocksThePanel( ) {

			fixture.Ui.Run( ( ) => {
				// The configuration blocks documents whose property Klassifikaasje is Geheim.
				DocumentWindow secret = fixture.Open( "geheim.txt", Body );
				secret.Document.CustomDocumentProperties.Add( "Klassifikaasje", false, MsoDocProperties.msoPropertyTypeString, "Geheim" );
				DocumentWindow open = fixture.Open( "iepen.txt", Body );
				var openPanel = (KTPanel)fixture.Panel( open );

				// Back to the blocked document.
				secret.Window.Activate( );
				fixture.Settle( );
				var secretPanel = (KTPanel)fixture.Panel( secret );
				Assert.False( WordFixture.Find<Button>( secretPanel, "btnCheckDocument" ).Enabled );
				Assert.False( secret.Buttons["btnCheck"].Enabled );
				Assert.True( WordFixture.Find<Button>( openPanel, "btnCheckDocument" ).Enabled );

				open.Form.Close( );
				secret.Form.Close( );
			} );
		}

		[Fact]
		public void YesNoAndNumberPropertiesBlockThePanelByTheirRule( ) {

			fixture.Ui.Run( ( ) => {
				KTConfiguration config = KTConfigController.GetConfiguration( );
				string name = config.KTAllowedPropertyName, value = config.KTAllowedProperyValue;
				try {
					// A yes/no property with a not-equal rule: Klear is false, so "!=true" holds.
					config.KTAllowedPropertyName = "Klear";
					config.KTAllowedProperyValue = "!=true";
					DocumentWindow draft = fixture.Open( "klear.txt", Body );
					draft.Document.CustomDocumentProperties.Add( "Klear", false, MsoDocProperties.msoPropertyTypeBoolean, false );
					DocumentWindow other = fixture.Open( "oar.txt", Body );
					draft.Window.Activate( );
					fixture.Settle( );
					Assert.False( WordFixture.Find<Button>( (Control)fixture.Panel( draft ), "btnCheckDocument" ).Enabled );

					// A number with a fraction, as Word gives it (a double): 3 is at least 2.5.
					config.KTAllowedPropertyName = "Ferzje";
					config.KTAllowedProperyValue = ">=2.5";
					DocumentWindow version = fixture.Open( "ferzje.txt", Body );
					version.Document.CustomDocumentProperties.Add( "Ferzje", false, MsoDocProperties.msoPropertyTypeFloat, 3.0 );
					other.Window.Activate( );
					fixture.Settle( );
					version.Window.Activate( );
					fixture.Settle( );
					Assert.False( WordFixture.Find<Button>( (Control)fixture.Panel( version ), "btnCheckDocument" ).Enabled );

					version.Form.Close( );
					other.Form.Close( );
					draft.Form.Close( );
				}
				finally {
					config.KTAllowedPropertyName = name;
					config.KTAllowedProperyValue = value;
				}
			} );
		}

		[Fact]
		public void ELearningButtonOpensTheServersRedirect( ) {

			fixture.Ui.Run( ( ) => {
				DocumentWindow window = fixture.Open( "elearning.txt", Body );
				fixture.Check( window );

				// The type found most (a tie: the first configured) gets the e-learning button.
				Button button = WordFixture.Find<Button>( (Control)fixture.Panel( window ), "btnELearning" );
				Assert.Equal( "E-learning Staveringsflaters", button.Text );
				button.PerformClick( );
				Assert.True( fixture.Pump( ( ) => File.Exists( fixture.BrowserLog ) && File.ReadAllText( fixture.BrowserLog ).Contains( "http://127.0.0.1:" + SpellServerProcess.Port + "/elearning-page/STAVERING" ) ) );

				window.Form.Close( );
			} );
		}

		[Fact]
		public void CredentialsWarningAndAwarenessNoticeFollowTheSettings( ) {

			fixture.Ui.Run( ( ) => {
				// The shipped settings have no credentials and no awareness notice.
				DocumentWindow plain = fixture.Open( "ynstellings.txt", Body );
				var panel = (KTPanel)fixture.Panel( plain );
				Panel warning = WordFixture.Find<Panel>( panel, "pnlWarning" );
				Assert.True( warning.Visible );
				Assert.Equal( BradaRel.Properties.Resources.CredentialsEmpty, WordFixture.Find<Label>( panel, "lblWarning" ).Text );
				Assert.Empty( panel.Controls.Find( "pnlAwarenessNotice", true ) );

				// Settings with the notice (the server's and the user's): a new panel shows it.
				KTConfiguration config = KTConfigController.GetConfiguration( );
				config.ShowAwarenessNotification = true;
				config.ShowAwarenessNotificationUser = true;
				try {
					DocumentWindow noticed = fixture.Open( "bewust.txt", Body );
					Control notice = ( (Control)fixture.Panel( noticed ) ).Controls.Find( "pnlAwarenessNotice", true ).Single( );
					Assert.Equal( BradaRel.Properties.Resources.AwarenessWarning, WordFixture.Find<TextBox>( notice, "tbAwarenessNotice" ).Text );
					noticed.Form.Close( );
				}
				finally {
					config.ShowAwarenessNotification = false;
				}

				// A click hides the warning.
				WordFixture.Raise( warning, "OnClick", EventArgs.Empty );
				Assert.False( warning.Visible );

				plain.Form.Close( );
			} );
		}
	}
}
