using System.IO;
using System.Linq;
using System.Windows.Forms;

using BradaRel.controllers.meetlat;
using BradaRel.model;
using BradaRel.panels.problemoverviews;

using WordHost;

using Xunit;

using Resources = BradaRel.Properties.Resources;
using Word = Microsoft.Office.Interop.Word;

namespace Tests {

	// Word's saves with the add-in: markings stay out of files unless asked for, and each action of
	// the add-in is one named undo record.
	[Collection( "Word" )]
	public class SaveTests {

		private readonly WordFixture fixture;

		public SaveTests( WordFixture fixture ) {

			this.fixture = fixture;
		}

		[Fact]
		public void SavesKeepMarkingsOutOfTheFileUnlessSavedWithThem( ) {

			fixture.Ui.Run( ( ) => {
				DocumentWindow window = fixture.Open( "bewarje.txt", PanelTests.Body );
				Word.Document document = window.Document;
				int hus = PanelTests.Body.IndexOf( "hus" );
				fixture.Check( window );

				// Save with markings: Word's Save As dialog offers "<name>-TorbeRel"; the copy has them.
				string offered = null;
				UiThread.WhenOpen<Word.SaveAsForm>( dialog => {
					offered = dialog.FileName.Text;
					dialog.SaveButton.PerformClick( );
				} );
				window.Buttons["btnSaveWithMarkings"].PerformClick( );
				fixture.Settle( );
				Assert.Equal( "bewarje-TorbeRel", offered );
				string copy = Path.Combine( fixture.Folder, "bewarje-TorbeRel.rtf" );
				Assert.Contains( @"{\ulth\ulc1 hus}", File.ReadAllText( copy ) );
				Assert.Contains( @"{\highlight2 de de}", File.ReadAllText( copy ) );
				Assert.Equal( copy, document.FullName );

				// A plain save: the file has no markings; they come back with the categories ticked again.
				fixture.Check( window );
				window.Buttons["Save"].PerformClick( );
				fixture.Settle( );
				AssertNoMarkings( File.ReadAllText( copy ) );
				Assert.Equal( Word.WdUnderline.wdUnderlineNone, document.GetCharacterFormat( hus ).Underline );
				WordFixture.Raise( WordFixture.Find<ProblemsGridToggle>( (Control)fixture.Panel( window ) ), "OnClick", System.EventArgs.Empty );
				fixture.Settle( );
				Assert.Equal( Word.WdUnderline.wdUnderlineThick, document.GetCharacterFormat( hus ).Underline );

				// AutoRecover, paused by the check, turned on again by the user: the recovery copy has
				// no markings, and the document has them again after it.
				Assert.Equal( 0, fixture.Host.Word.Options.SaveInterval );
				window.AutoRecoverMinutes.Text = "10";
				window.Buttons["AutoRecover"].PerformClick( );
				Assert.True( fixture.Pump( ( ) => document.GetCharacterFormat( hus ).Underline == Word.WdUnderline.wdUnderlineThick ) );
				AssertNoMarkings( File.ReadAllText( Path.Combine( fixture.Folder, "AutoRecovery save of bewarje-TorbeRel.asd" ) ) );

				// Save As another name: no markings in the file, and the panel goes with the new name.
				var panel = fixture.Panel( window );
				UiThread.WhenOpen<Word.SaveAsForm>( dialog => {
					dialog.FileName.Text = "nij";
					dialog.SaveButton.PerformClick( );
				} );
				window.Buttons["SaveAs"].PerformClick( );
				fixture.Settle( );
				string renamed = Path.Combine( fixture.Folder, "nij.rtf" );
				AssertNoMarkings( File.ReadAllText( renamed ) );
				Assert.Same( panel, KTMeetlatWordAddInController.KTInstance.GetDocumentPanelController( renamed ).Panel );
				Assert.Null( KTMeetlatWordAddInController.KTInstance.GetDocumentPanelController( copy ) );
				Assert.Equal( "nij.rtf - Word", window.Form.Text );

				window.Form.Close( );
			} );
		}

		[Fact]
		public void CheckClearAndReplacementAreNamedUndoRecords( ) {

			fixture.Ui.Run( ( ) => {
				DocumentWindow window = fixture.Open( "ungedien.txt", PanelTests.Body );
				var names = fixture.Host.Word.UndoRecord.Names;

				int before = names.Count;
				fixture.Check( window );
				Assert.Equal( new[] { Resources.ActionMark }, names.Skip( before ) );

				// A suggestion from the right-click menu: the marking goes, then the text is replaced.
				before = names.Count;
				int hus = PanelTests.Body.IndexOf( "hus" );
				window.RightClick( hus );
				ToolStripItem suggestion = window.ContextMenuItems( ).First( item => "hûs".Equals( item.Tag ) );
				suggestion.PerformClick( );
				fixture.Settle( );
				Assert.StartsWith( "Hy is goed mei it hûs en", window.Document.Content.Text.Substring( 33 ) );
				Assert.Equal( new[] { Resources.ActionClear, Resources.ActionInsertSuggestion }, names.Skip( before ) );

				before = names.Count;
				window.Buttons["btnClear"].PerformClick( );
				Assert.Equal( new[] { Resources.ActionClear }, names.Skip( before ) );
				Assert.False( fixture.Host.Word.UndoRecord.IsRecordingCustomRecord );

				window.Form.Close( );
			} );
		}

		private static void AssertNoMarkings( string rtf ) {

			Assert.Contains( "hus", rtf );
			Assert.DoesNotContain( @"\ul", rtf );
			Assert.DoesNotContain( @"\highlight", rtf );
		}
	}
}
