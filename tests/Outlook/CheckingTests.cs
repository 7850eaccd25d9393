/*
 * Runs the add-in's check on a composed mail in the Outlook host. It asserts the resulting Word
 * character formatting, the panel's problem counts, and what the panel buttons and suggestions do.
 * Each test runs its body on the fixture's UI thread, opens a fresh mail with Body, and closes it
 * in a finally block so the shared fixture is left without it. Asynchronous effects are awaited
 * with fixture.Pump, which pumps messages until a condition holds or 15 s pass. Each Pump result
 * is asserted with a step label that names the wait that failed.
 */
using System.Linq;
using System.Windows.Forms;

using BradaRel.forms;

using Microsoft.Office.Interop.Word;

using OutlookHost;

using Xunit;

using static Tests.Positions;

namespace Tests {

	// Checking a mail with the server replacement: markings, the panel and the right-click menu.
	[Collection( "Outlook" )]
	public class CheckingTests {

		// "hus" is not in the word list (the list has "hûs"); "de de" is a doubled word.
		private const string Body = "Ik wenje yn in hus. Dat is de de hus.";

		private readonly OutlookFixture fixture;

		public CheckingTests( OutlookFixture fixture ) {

			this.fixture = fixture;
		}

		private ComposeWindow Open( string body = Body ) {

			return fixture.Host.OpenMail( body );
		}

		/// <summary>
		/// Searches the panel's whole control tree by name; Single throws unless exactly one
		/// control matches, so a renamed or duplicated control fails the test here.
		/// </summary>
		private T Find<T>( ComposeWindow window, string name ) where T : Control {

			return (T)( (Control)fixture.Panel( window ) ).Controls.Find( name, true ).Single( );
		}

		// A panel button, once the panel has enabled it again after the last action.
		private void Click( ComposeWindow window, string name ) {

			Button button = Find<Button>( window, name );
			// Panel buttons are disabled while an action runs, so clicking before Pump sees the
			// button enabled and visible would do nothing; the button's name becomes the failure
			// message.
			Assert.True( fixture.Pump( ( ) => button.Enabled && button.Visible ), name );
			button.PerformClick( );
		}

		/// <summary>
		/// The occurrence counts from 0, so occurrence 1 is the second "hus" in Body.
		/// </summary>
		private static CharacterFormat Format( ComposeWindow window, string text, int occurrence = 0 ) {

			return window.Document.GetCharacterFormat( At( window, text, occurrence ) );
		}

		private static void Caret( ComposeWindow window, int position ) {

			window.Document.ActiveWindow.Selection.SetRange( position, position );
		}

		private string[] Counts( ComposeWindow window ) {

			// Each row becomes its category name and the count in its first subitem, for example
			// "Staveringsflaters=2".
			return Find<ListView>( window, "problemOverview" ).Items.Cast<ListViewItem>( ).Select( i => i.Text + "=" + i.SubItems[1].Text ).ToArray( );
		}

		[Fact]
		public void CheckMarksUnknownWordsInTheirColoursAndCountsThem( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow window = Open( );
				try {
					fixture.Check( window );

					Assert.Equal( WdUnderline.wdUnderlineThick, Format( window, "hus" ).Underline );
					Assert.Equal( (WdColor)0x0000FF, Format( window, "hus" ).UnderlineColor );
					Assert.Equal( WdColorIndex.wdYellow, Format( window, "de de" ).Highlight );
					Assert.Equal( WdUnderline.wdUnderlineNone, Format( window, "wenje" ).Underline );
					// Both occurrences of "hus" count as spelling errors, hence 2; "de de" is the
					// single doubled word.
					Assert.Equal( new[] { "Staveringsflaters=2", "Dûbele wurden=1" }, Counts( window ) );
				}
				finally {
					window.Close( );
				}
			} );
		}

		[Fact]
		public void WithASelectionTheDialogChecksOnlyTheSelection( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow window = Open( );
				try {
					window.Document.ActiveWindow.Selection.SetRange( 0, At( window, "." ) );
					// The handler is registered before Check because the partial-check dialog
					// opens during the check; evalSelectionBtn limits the check to the selection,
					// which is the first sentence up to its full stop.
					UiThread.WhenOpen<PartialCheckDialog>( dialog => ( (Button)dialog.Controls.Find( "evalSelectionBtn", true ).Single( ) ).PerformClick( ) );
					fixture.Check( window );

					Assert.Equal( WdUnderline.wdUnderlineThick, Format( window, "hus" ).Underline );
					Assert.Equal( WdUnderline.wdUnderlineNone, Format( window, "hus", 1 ).Underline );
					Assert.Equal( WdColorIndex.wdAuto, Format( window, "de de" ).Highlight );
				}
				finally {
					window.Close( );
				}
			} );
		}

		[Fact]
		public void ClearMarkingsRestoresTheTextsOwnFormattingAndResetsThePanel( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow window = Open( );
				try {
					// A double underline set before the check lets the test tell restoring the
					// text's own formatting apart from removing all underline.
					window.Document.Range( At( window, "hus" ), At( window, "hus" ) + 3 ).Underline = WdUnderline.wdUnderlineDouble;
					fixture.Check( window );
					Assert.Equal( WdUnderline.wdUnderlineThick, Format( window, "hus" ).Underline );

					window.Buttons["btnClearMarkings"].Click( );
					// Clearing finishes asynchronously, so the test waits for the highlight to go
					// before reading the rest.
					Assert.True( fixture.Pump( ( ) => Format( window, "de de" ).Highlight == WdColorIndex.wdAuto ), "step 2" );

					Assert.Equal( WdUnderline.wdUnderlineDouble, Format( window, "hus" ).Underline );
					Assert.Equal( WdUnderline.wdUnderlineNone, Format( window, "hus", 1 ).Underline );
					Assert.Equal( new[] { "Staveringsflaters=0", "Dûbele wurden=0" }, Counts( window ) );

					// The panel's own button does the same.
					fixture.Check( window );
					Click( window, "btnClearMarkings" );
					Assert.True( fixture.Pump( ( ) => Format( window, "hus", 1 ).Underline == WdUnderline.wdUnderlineNone ), "step 3" );
				}
				finally {
					window.Close( );
				}
			} );
		}

		[Fact]
		public void CategoriesHideAndShowTheirMarkingsAndNextMovesBetweenMarkings( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow window = Open( );
				try {
					fixture.Check( window );
					ListViewItem staveringRow = Find<ListView>( window, "problemOverview" ).Items[0];

					// Row 0 is the spelling category, which Counts lists first; unchecking it must
					// leave the doubled-word highlight in place.
					staveringRow.Checked = false;
					Assert.True( fixture.Pump( ( ) => Format( window, "hus" ).Underline == WdUnderline.wdUnderlineNone ), "step 4" );
					Assert.Equal( WdColorIndex.wdYellow, Format( window, "de de" ).Highlight );

					staveringRow.Checked = true;
					Assert.True( fixture.Pump( ( ) => Format( window, "hus" ).Underline == WdUnderline.wdUnderlineThick ), "step 5" );

					Caret( window, 0 );
					// From position 0 the first marking is the first "hus", then "de de", which
					// comes before the second "hus"; the previous button then returns to the first
					// "hus".
					Click( window, "btnNextAnnotation" );
					Assert.True( fixture.Pump( ( ) => window.Document.Application.Selection.Range.Start == At( window, "hus" ) ), "step 6" );
					Click( window, "btnNextAnnotation" );
					Assert.True( fixture.Pump( ( ) => window.Document.Application.Selection.Range.Start == At( window, "de de" ) ), "step 7" );
					Click( window, "btnPrevAnnotation" );
					Assert.True( fixture.Pump( ( ) => window.Document.Application.Selection.Range.Start == At( window, "hus" ) ), "step 8" );
				}
				finally {
					window.Close( );
				}
			} );
		}

		[Fact]
		public void TheCaretInAMarkedWordListsItsSuggestionsAndReplaceAllReplacesEveryOne( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow window = Open( );
				try {
					fixture.Check( window );
					Caret( window, At( window, "hus" ) + 1 );
					ListBox suggestions = Find<ListBox>( window, "alternativesOverview" );
					Assert.True( fixture.Pump( ( ) => suggestions.Items.Count > 0 ), "step 9" );
					suggestions.SelectedIndex = suggestions.Items.IndexOf( "hûs" );
					Click( window, "btnReplaceAll" );

					// StartsWith allows for text Word keeps after the body, such as the final
					// paragraph mark.
					Assert.True( fixture.Pump( ( ) => window.Document.Content.Text.StartsWith( "Ik wenje yn in hûs. Dat is de de hûs." ) ), "step 10" );
					Assert.Equal( WdUnderline.wdUnderlineNone, Format( window, "hûs", 1 ).Underline );
					// Replacing both occurrences of "hus" leaves no spelling errors, while the
					// doubled word still counts 1.
					Assert.Equal( new[] { "Staveringsflaters=0", "Dûbele wurden=1" }, Counts( window ) );
				}
				finally {
					window.Close( );
				}
			} );
		}
	}
}
