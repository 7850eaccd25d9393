using System;
using System.Drawing;
using System.Windows.Forms;

using BradaRel;
using BradaRel.panels.problemoverviews;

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
				var grid = WordFixture.Find<ProblemsGrid>( panel, "problemsGrid" );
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
				WordFixture.Find<CheckBox>( panel, "problemsGridToggle" ).Checked = false;
				fixture.Settle( );
				Assert.Equal( Word.WdUnderline.wdUnderlineNone, window.Document.GetCharacterFormat( hus ).Underline );
				Assert.Equal( Word.WdColorIndex.wdAuto, window.Document.GetCharacterFormat( de ).Highlight );
				WordFixture.Find<CheckBox>( panel, "problemsGridToggle" ).Checked = true;
				fixture.Settle( );

				// Next in the category goes to the first marking, then to the second.
				window.Document.ActiveWindow.Selection.SetRange( 0, 0 );
				WordFixture.Find<Button>( panel, "btnNext" ).PerformClick( );
				Assert.Equal( hus, window.Document.ActiveWindow.Selection.Start );
				WordFixture.Find<Button>( panel, "btnNext" ).PerformClick( );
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
	}
}
