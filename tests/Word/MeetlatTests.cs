using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;

using BradaRel;
using BradaRel.config;
using BradaRel.controllers;
using BradaRel.controllers.meetlat;
using BradaRel.model;
using BradaRel.model.meetlat;
using BradaRel.panels.meetlat;

using Microsoft.Office.Core;

using WordHost;

using Xunit;

using Word = Microsoft.Office.Interop.Word;

namespace Tests {

	// The questionnaire (meetlat) of the Word add-in. Its kinds of text, questions, scores and stored
	// results come from the spell-check server replacement, which hands them on to the library's
	// MeetlatWebserviceStub.
	[Collection( "Word" )]
	public class MeetlatTests {

		private static readonly int Hus = PanelTests.Body.IndexOf( "hus" );

		private readonly WordFixture fixture;

		public MeetlatTests( WordFixture fixture ) {

			this.fixture = fixture;
		}

		[Fact]
		public void StartingFromTheCheckPanelShowsTheKindsOfTextOfTheServer( ) {

			WithQuestionnaire( ( ) => fixture.Ui.Run( ( ) => {
				DocumentWindow window = fixture.Open( "meetlat-start.txt", PanelTests.Body );
				fixture.Check( window );
				Assert.Equal( Word.WdUnderline.wdUnderlineThick, Underline( window ) );

				MeetlatPanel panel = Start( window );

				Assert.True( panel.TaskPane.Visible );
				Assert.False( fixture.Panel( window ).TaskPane.Visible );
				Assert.Equal( Word.WdUnderline.wdUnderlineNone, Underline( window ) );
				Assert.Equal( "Tekstsoort", Text( panel, "lbCategory" ) );
				Assert.Equal( new[] { "Tekst algemeen", "Brieven en e-mails", "Interne brieven", "Interne e-mails", "Brieven", "E-mails", "Voorstellen", "Tekst (algemeen)" },
					Answers( panel ).Select( r => r.Text ) );

				window.Form.Close( );
			} ) );
		}

		[Fact]
		public void AnsweringTheQuestionsGivesTheScoresOfTheServerAndLocksTheDocument( ) {

			WithQuestionnaire( ( ) => fixture.Ui.Run( ( ) => {
				DocumentWindow window = fixture.Open( "meetlat-vragen.txt", PanelTests.Body );
				fixture.Check( window );
				MeetlatPanel panel = Start( window );

				// Of the kinds of text only E-mails has labels.
				Answer( panel, "E-mails" );
				Click( panel, "btnSelectKindOfText", ( ) => Text( panel, "lbCategory" ) == "Label" );
				Assert.Equal( new[] { "Merk Alfa", "Merk Beta", "Merk Gamma", "Merk Delta", "Merk Epsilon" }, Answers( panel ).Select( r => r.Text ) );
				Answer( panel, "lbl2" );
				Click( panel, "btnSelectKindOfText", ( ) => Text( panel, "lbCurrentQuestion" ) == "Vraag 1 van 3" );

				Assert.Equal( "Kwaliteit (brieven en e-mails)", Text( panel, "lbCategory" ) );
				Assert.Equal( "Het onderwerp bestaat uit 1 korte zin.", Text( panel, "tbQuestion" ) );
				// Its window lies in the question's window (not in Mono's hidden parking window).
				Control question = WordFixture.Find<Control>( panel, "tbQuestion" );
				Assert.Equal( question.Parent.PointToScreen( question.Location ), question.PointToScreen( Point.Empty ) );
				Assert.Equal( new[] { "Ja", "Nee", "Nvt" }, Answers( panel ).Select( r => r.Text ) );
				// TeltarexRecommendedAnswers suggests answers like "heel goed", which these questions do
				// not have: nothing is ticked in advance.
				Assert.DoesNotContain( Answers( panel ), r => r.Checked );
				AssertMarkingsFollowTheQuestion( window, panel );
				Assert.True( Locked( window ) );
				// What is typed into the locked document is refused: here two deletions at its end.
				window.Editor.Select( window.Editor.TextLength - 1, 1 );
				window.Editor.SelectedText = string.Empty;
				window.Editor.Select( window.Editor.TextLength - 1, 1 );
				window.Editor.SelectedText = string.Empty;
				fixture.Settle( );
				Assert.Equal( PanelTests.Body, window.Editor.Text );

				Answer( panel, "Ja" );
				Click( panel, "btnNext" );
				Assert.Equal( "Vraag 2 van 3", Text( panel, "lbCurrentQuestion" ) );
				AssertMarkingsFollowTheQuestion( window, panel );
				Answer( panel, "Nee" );
				Click( panel, "btnPrevious" );
				Assert.Equal( "Vraag 1 van 3", Text( panel, "lbCurrentQuestion" ) );
				Assert.Equal( "Ja", Answers( panel ).Single( r => r.Checked ).Text );
				Click( panel, "btnNext" );
				Assert.Equal( "Nee", Answers( panel ).Single( r => r.Checked ).Text );
				Click( panel, "btnNext" );
				Assert.Equal( "Vraag 3 van 3", Text( panel, "lbCurrentQuestion" ) );
				Answer( panel, "Nvt" );
				// Next on the last question sends the answers.
				Click( panel, "btnNext", ( ) => WordFixture.Find<Label>( panel, "lbScore" ).Visible );

				// Ja gives 10 of 10, Nee 0 of 10, Nvt does not count: half of 240.
				Assert.Equal( "Totaalscore", Text( panel, "lbScore" ) );
				Assert.Contains( "Het resultaat is 120 punten", Text( panel, "rtbResults" ) );
				Assert.True( Locked( window ) );
				Assert.Equal( Word.WdUnderline.wdUnderlineNone, Underline( window ) );

				Click( panel, "btnCloseResults" );
				Assert.Equal( "Scores per categorie", Text( panel, "lbScore" ) );
				Assert.Equal( "Taalniveau\n  A2\n\nKwaliteit (brieven en e-mails)\n  120\n\n", Text( panel, "rtbResults" ) );
				RichTextBox results = WordFixture.Find<RichTextBox>( panel, "rtbResults" );
				List<LinkLabel> links = results.Controls.OfType<LinkLabel>( ).ToList( );
				Assert.Equal( new[] { "Taalniveau", "Kwaliteit (brieven en e-mails)" }, links.Select( l => l.Text ) );
				// Each link lies on its category's line, and the box shows them all.
				Assert.All( links, l => Assert.Equal( results.GetPositionFromCharIndex( results.Text.IndexOf( l.Text ) ), l.Location ) );
				Assert.True( links[1].Bottom <= results.Height );

				// A category shows its measuring points with the server's points.
				ClickLink( links[1] );
				Assert.Equal( "Categorie: Kwaliteit (brieven en e-mails)", Text( panel, "lbScore" ) );
				Assert.Equal( "Totaalscore: 120\n\nScore per vraag\n\n"
					+ "1. Het onderwerp bestaat uit 1 korte zin.\n    10 punten van de 10\n\n\n\n"
					+ "2. Het onderwerp maakt de lezer nieuwsgierig.\n    0 punten van de 10\n\n\n\n"
					+ "3. Het onderwerp bevat handige zoektermen.\n    Niet van toepassing\n\n\n\n", Text( panel, "rtbResults" ) );

				// The language level shows the problem overview with its markings: those of the
				// readability types the library names for it, which this server does not configure.
				Click( panel, "btnCloseResults" );
				ClickLink( WordFixture.Find<RichTextBox>( panel, "rtbResults" ).Controls.OfType<LinkLabel>( ).First( ) );
				Assert.Equal( "Categorie: Taalniveau", Text( panel, "lbScore" ) );
				Assert.True( WordFixture.Find<Control>( panel, "problemOverviewsPanel" ).Visible );
				Assert.Equal( Word.WdUnderline.wdUnderlineNone, Underline( window ) );
				Assert.True( Locked( window ) );

				window.Buttons["btnStopMeetlat"].PerformClick( );
				window.Form.Close( );
			} ) );
		}

		[Fact]
		public void AReopenedDocumentShowsItsSavedResultsAgainFromTheServer( ) {

			WithQuestionnaire( Reopen );
		}

		private void Reopen( ) {

			// Results saved earlier for a document: every question of E-mails answered Ja.
			MeetlatWordAddInController questionnaire = KTMeetlatWordAddInController.MeetlatInstance;
			string id = Task.Run( async ( ) => {
				List<MeetlatQuestion> questions = await questionnaire.GetMeetlatQuestions( "E-mails", "lbl3" );
				questions.ForEach( q => q.Answer = new MeetlatAnswer( q.PossibleAnswers.Values.First( a => a.Value == "Ja" ) ) { Answered = true } );
				return ( await questionnaire.SendMeetlatDocumentData( "meetlat-open.docx", "E-mails", "lbl3", questions ) ).MeetlatDataId;
			} ).Result;

			fixture.Ui.Run( ( ) => {
				DocumentWindow window = fixture.Open( "meetlat-open.txt", PanelTests.Body );
				// The document keeps the id of its results as a document property (the stand-in's file
				// formats keep none, so it is set here as the saved document would carry it).
				window.Document.CustomDocumentProperties.Add( "MeetlatDataId", false, MsoDocProperties.msoPropertyTypeString, id );

				// As the add-in asks for an opened document's results; its results button starts the
				// result session.
				questionnaire.RetrieveAndUpdateDocumentDataCurrentDocument( );
				Assert.True( fixture.Pump( questionnaire.CurrentDocumentHasMeetlatResults ) );
				fixture.Check( window );
				Assert.False( StartOffered( window ) );
				window.Buttons["btnMeetlatResults"].PerformClick( );
				MeetlatPanel panel = Meetlat( window );
				Assert.True( fixture.Pump( ( ) => panel != null && WordFixture.Find<Label>( panel, "lbScore" ).Visible ) );

				Assert.True( panel.TaskPane.Visible );
				Assert.Equal( "Totaalscore", Text( panel, "lbScore" ) );
				Assert.Contains( "Het resultaat is 240 punten", Text( panel, "rtbResults" ) );
				Click( panel, "btnCloseResults" );
				Assert.Equal( "Kwaliteit (brieven en e-mails)\n  240\n\n", Text( panel, "rtbResults" ) );
				Click( panel, "btnClose" );

				// Next goes through the questions with the saved answers, which can no longer change.
				Click( panel, "btnNext", ( ) => Text( panel, "lbCurrentQuestion" ) == "Vraag 1 van 3" );
				Assert.Equal( "Ja", Answers( panel ).Single( r => r.Checked ).Text );
				// A click does not tick them (Mono's RadioButton ticks on a click even so).
				Assert.All( Answers( panel ), r => Assert.False( r.AutoCheck ) );
				AssertMarkingsFollowTheQuestion( window, panel );
				Assert.False( Locked( window ) );
				Click( panel, "btnNext" );
				Assert.Equal( "Vraag 2 van 3", Text( panel, "lbCurrentQuestion" ) );
				Assert.Equal( "Ja", Answers( panel ).Single( r => r.Checked ).Text );

				window.Buttons["btnStopMeetlat"].PerformClick( );
				window.Form.Close( );
			} );
		}

		[Fact]
		public void RestartingAsksTheKindOfTextAgainAndStoppingGoesBackToTheCheck( ) {

			WithQuestionnaire( ( ) => fixture.Ui.Run( ( ) => {
				DocumentWindow window = fixture.Open( "meetlat-opnij.txt", PanelTests.Body );
				fixture.Check( window );
				MeetlatPanel panel = Start( window );
				// Brieven has no labels: its three questions follow at once.
				Answer( panel, "Brieven" );
				Click( panel, "btnSelectKindOfText", ( ) => Text( panel, "lbCurrentQuestion" ) == "Vraag 1 van 3" );
				for ( int question = 1; question <= 3; question++ ) {
					Answers( panel ).First( ).PerformClick( );
					Click( panel, "btnNext", ( ) => question < 3 || WordFixture.Find<Label>( panel, "lbScore" ).Visible );
				}
				Assert.Equal( "Totaalscore", Text( panel, "lbScore" ) );
				Assert.NotEqual( string.Empty, window.Document.CustomDocumentProperties["MeetlatDataId"].Value );

				Click( panel, "btnRestart" );
				Assert.Equal( "Tekstsoort", Text( panel, "lbCategory" ) );
				Assert.Equal( 8, Answers( panel ).Count );
				Assert.False( WordFixture.Find<Label>( panel, "lbScore" ).Visible );
				Assert.Equal( string.Empty, window.Document.CustomDocumentProperties["MeetlatDataId"].Value );

				window.Buttons["btnStopMeetlat"].PerformClick( );
				fixture.Settle( );
				Assert.False( panel.TaskPane.Visible );
				Assert.True( fixture.Panel( window ).TaskPane.Visible );
				Assert.False( Locked( window ) );
				fixture.Check( window );
				Assert.Equal( Word.WdUnderline.wdUnderlineThick, Underline( window ) );
				Assert.True( StartOffered( window ) );

				window.Form.Close( );
			} ) );
		}

		[Fact]
		public void TheAwarenessNoticeLiesBelowTheStartButton( ) {

			WithQuestionnaire( ( ) => fixture.Ui.Run( ( ) => {
				// Settings with the awareness notice (the server's and the user's).
				KTConfiguration config = KTConfigController.GetConfiguration( );
				config.ShowAwarenessNotification = true;
				config.ShowAwarenessNotificationUser = true;
				try {
					DocumentWindow window = fixture.Open( "meetlat-bewust.txt", PanelTests.Body );
					fixture.Check( window );

					Control panel = (Control)fixture.Panel( window );
					Button start = WordFixture.Find<Button>( panel, "btnMeetlat" );
					Assert.Equal( start.Bottom + 20, WordFixture.Find<Panel>( panel, "pnlAwarenessNotice" ).Top );

					window.Form.Close( );
				}
				finally {
					config.ShowAwarenessNotification = false;
				}
			} ) );
		}

		// The spell-check server with the questionnaire for the length of the test, and the configuration
		// loaded again from it as at Word's start; afterwards without it again, because with it the check
		// panels show only the questionnaire's standard types, not the spelling types the other tests use.
		private void WithQuestionnaire( Action test ) {

			Serve( true );
			try {
				test( );
			}
			finally {
				Serve( false );
			}
		}

		private void Serve( bool meetlat ) {

			fixture.Server.Dispose( );
			fixture.Server = new SpellServerProcess( "", "", meetlat );
			fixture.Ui.Run( ( ) => {
				Task<bool> load = KTAddInController.Instance.LoadConfigAsync( );
				Assert.True( fixture.Pump( ( ) => load.IsCompleted ) && load.Result );
			} );
			Assert.Equal( meetlat, KTMeetlatWordAddInController.HasMeetlat( ) );
		}

		// The check panel offers "Start Meetlat" after a check while the document has no results.
		private bool StartOffered( DocumentWindow window ) {

			return ( (Control)fixture.Panel( window ) ).Controls.Find( "btnMeetlat", true ).Any( );
		}

		// Its click; then the questionnaire's panel.
		private MeetlatPanel Start( DocumentWindow window ) {

			WordFixture.Find<Button>( (Control)fixture.Panel( window ), "btnMeetlat" ).PerformClick( );
			fixture.Settle( );
			return Meetlat( window );
		}

		private static MeetlatPanel Meetlat( DocumentWindow window ) {

			return (MeetlatPanel)KTMeetlatWordAddInController.MeetlatInstance.GetDocumentPanelController( WordDocument.GetDocumentId( window.Document ) ).Panel;
		}

		// The choices of the question (or of the kind of text or label) shown.
		private static List<RadioButton> Answers( MeetlatPanel panel ) {

			return WordFixture.Find<Control>( panel, "pnlAnswers" ).Controls.OfType<RadioButton>( ).ToList( );
		}

		private static void Answer( MeetlatPanel panel, string value ) {

			Answers( panel ).Single( r => r.Name == value ).PerformClick( );
		}

		// Clicks the panel's button and lets the loop run until the condition holds (the server's answer).
		private void Click( MeetlatPanel panel, string button, Func<bool> until = null ) {

			WordFixture.Find<Button>( panel, button ).PerformClick( );
			Assert.True( fixture.Pump( until ?? ( ( ) => true ) ) );
			fixture.Settle( 300 );
		}

		private void ClickLink( LinkLabel link ) {

			WordFixture.Raise( link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs( link.Links[0] ) );
			fixture.Settle( 300 );
		}

		private static string Text( MeetlatPanel panel, string control ) {

			return WordFixture.Find<Control>( panel, control ).Text;
		}

		private static Word.WdUnderline Underline( DocumentWindow window ) {

			return window.Document.GetCharacterFormat( Hus ).Underline;
		}

		// A question marks the kinds of problem it names and lists them; the server's questions name
		// the spelling errors or nothing.
		private static void AssertMarkingsFollowTheQuestion( DocumentWindow window, MeetlatPanel panel ) {

			bool listed = WordFixture.Find<Control>( panel, "problemOverviewsPanel" ).Visible;
			Assert.Equal( listed ? Word.WdUnderline.wdUnderlineThick : Word.WdUnderline.wdUnderlineNone, Underline( window ) );
		}

		// Word refuses any change to a locked (protected) document.
		private static bool Locked( DocumentWindow window ) {

			try {
				window.Document.Range( 0, 0 ).Text = string.Empty;
				return false;
			}
			catch ( COMException ) {
				return true;
			}
		}
	}
}
