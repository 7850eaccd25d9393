using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using BradaRel.controllers;
using BradaRel.forms;
using BradaRel.model.wordlist;

using WordHost;

using Xunit;

using Resources = BradaRel.Properties.Resources;
using Word = Microsoft.Office.Interop.Word;

namespace Tests {

	// The library's dialogs a Word add-in or its installer opens: the personal word list, the about
	// box with its diagnostics, the connection check, and the digits-only text box.
	[Collection( "Word" )]
	public class DialogTests {

		private readonly WordFixture fixture;

		public DialogTests( WordFixture fixture ) {

			this.fixture = fixture;
		}

		[Fact]
		public void MyWordListListsAndDeletesTheServersWordsAndRechecks( ) {

			fixture.Ui.Run( ( ) => {
				const string Body = "Ik skriuw in tekst oer snypsnaps.";
				int word = Body.IndexOf( "snypsnaps" );
				Task<bool> added = KTAddInController.Instance.AddWordRemovedToMyWordListAsync( "snypsnaps", "snypsnaps", "STAVERING" );
				Assert.True( fixture.Pump( ( ) => added.IsCompleted ) && added.Result );
				DocumentWindow window = fixture.Open( "wurdlist.txt", Body );
				fixture.Check( window );
				// The word the user reported as correct is not marked.
				Assert.Equal( Word.WdUnderline.wdUnderlineNone, window.Document.GetCharacterFormat( word ).Underline );

				window.Buttons["btnWordList"].PerformClick( );
				MyWordList form = Application.OpenForms.OfType<MyWordList>( ).Single( );
				DataGridView grid = WordFixture.Find<DataGridView>( form );
				Assert.True( fixture.Pump( ( ) => grid.Rows.Count == 1 ) );
				Assert.Equal( "snypsnaps", grid.Rows[0].Cells["Word"].Value );

				// The delete icon of the row.
				int icon = grid.Columns.OfType<DataGridViewImageColumn>( ).Single( ).Index;
				WordFixture.Raise( grid, "OnCellClick", new DataGridViewCellEventArgs( icon, 0 ) );
				Assert.True( fixture.Pump( ( ) => grid.Rows.Count == 0 ) );
				Task<WordList> list = KTAddInController.Instance.GetMyWordListAsync( );
				Assert.True( fixture.Pump( ( ) => list.IsCompleted ) );
				Assert.Empty( list.Result.Words );

				// Closing rechecks the document: the word is marked now.
				WordFixture.Find<Button>( form, "btnClose" ).PerformClick( );
				Assert.True( fixture.Pump( ( ) => window.Document.GetCharacterFormat( word ).Underline == Word.WdUnderline.wdUnderlineThick ) );

				window.Form.Close( );
			} );
		}

		[Fact]
		public void AboutShowsTheVersionAndItsLinksOpenTheLogAndWriteTheDiagnosticsZip( ) {

			fixture.Ui.Run( ( ) => {
				DocumentWindow window = fixture.Open( "oer.txt", PanelTests.Body );
				string buildDate = File.GetLastWriteTime( typeof( AboutTorbeRel ).Assembly.Location ).ToString( "d" );

				window.Buttons["btnAbout"].PerformClick( );
				AboutTorbeRel about = Application.OpenForms.OfType<AboutTorbeRel>( ).Single( f => f.Visible );
				Assert.Equal( "Over Fryske Staveringshifker", about.Text );
				Assert.Equal( "Versie 1.0.0\nBuilddatum: " + buildDate, WordFixture.Find<Label>( about, "labelVersion" ).Text.Replace( "\r", "" ) );
				// Its logs link opens the log file.
				LinkLabel logs = WordFixture.Find<LinkLabel>( about, "linkLogs" );
				WordFixture.Raise( logs, "OnLinkClicked", new LinkLabelLinkClickedEventArgs( logs.Links[0] ) );
				string log = Path.Combine( fixture.Folder, "FryskeStaveringshifker", "word.log" );
				Assert.True( fixture.Pump( ( ) => File.Exists( fixture.BrowserLog ) && File.ReadAllText( fixture.BrowserLog ).Contains( log ) ) );
				about.Close( );

				// With the zip link: the log gets the environment and the connection tests, then the zip
				// is saved where the user says.
				window.Buttons["btnDiagnostics"].PerformClick( );
				about = Application.OpenForms.OfType<AboutTorbeRel>( ).Single( f => f.Visible );
				string zip = Path.Combine( fixture.Folder, "KTBestanden.zip" );
				WordFixture.AnswerFileDialog( zip );
				logs = WordFixture.Find<LinkLabel>( about, "linkLogs" );
				WordFixture.Raise( logs, "OnLinkClicked", new LinkLabelLinkClickedEventArgs( logs.Links[0] ) );
				Assert.True( fixture.Pump( ( ) => File.Exists( zip ) && Readable( zip ) ) );
				using ( ZipArchive archive = ZipFile.OpenRead( zip ) ) {
					// The add-in's configuration is the app domain's (here the tests').
					string config = Path.GetFileName( AppDomain.CurrentDomain.SetupInformation.ConfigurationFile );
					Assert.Equal( new[] { config, "user.config", "word.log" }.OrderBy( n => n ), archive.Entries.Select( e => e.FullName ).OrderBy( n => n ) );
					string logged = new StreamReader( archive.Entries.Single( e => e.FullName.EndsWith( "word.log" ) ).Open( ) ).ReadToEnd( );
					Assert.Contains( "Start Info dump", logged );
					Assert.Contains( "KT Word version 1.0.0.0 in Microsoft Word 16.0.0.0", logged );
					Assert.Contains( "!End Info dump", logged );
				}
				// Then the desktop's opener shows the zip's folder.
				Assert.True( fixture.Pump( ( ) => File.ReadAllLines( fixture.BrowserLog ).Last( ) == new Uri( fixture.Folder ).AbsoluteUri ) );
				about.Close( );

				window.Form.Close( );
			} );
		}

		[Fact]
		public void ConnectionCheckWritesItsVerdictToTheInstallerSession( ) {

			fixture.Ui.Run( ( ) => {
				DocumentWindow window = fixture.Open( "ferbining.txt", PanelTests.Body );

				// The shipped settings have no credentials: the login step fails by the form's rule, the
				// server's IP check passes, which counts for the steps before it.
				window.Buttons["btnConnection"].PerformClick( );
				Assert.True( fixture.Pump( ( ) => fixture.Host.InstallSession["KT_CONNECTION_RESULTS"] != string.Empty ) );
				Assert.Equal( "Stap 1 - ok;Stap 2 - ok;Stap 3 - ok;Stap 4 - ok;Stap 5 - not ok;", fixture.Host.InstallSession["KT_CONNECTION_RESULTS"] );
				CheckServerConnectionForm form = Application.OpenForms.OfType<CheckServerConnectionForm>( ).Single( );
				Assert.Equal( "De verbinding met TorbeRel kon niet worden gemaakt. Controleer de invoer van de vorige stap.", WordFixture.Find<TextBox>( form, "tbResult" ).Text );

				form.Close( );

				// As the installer on a machine that cannot reach the server: the internet check
				// (step 1) runs, and its hosts cannot be reached here either.
				var session = new Microsoft.Deployment.WindowsInstaller.Session( );
				var unreachable = new CheckServerConnectionForm( );
				unreachable.SetWebserviceData( "http://127.0.0.1:1/api/", "noProxy", false, "", "" );
				unreachable.SetInstallSession( session );
				unreachable.Show( );
				Assert.True( fixture.Pump( ( ) => session["KT_CONNECTION_RESULTS"] != string.Empty ) );
				Assert.Equal( "Stap 1 - not ok;Stap 2 - not ok;Stap 3 - not ok;Stap 4 - not ok;Stap 5 - not ok;", session["KT_CONNECTION_RESULTS"] );
				unreachable.Close( );

				window.Form.Close( );
			} );
		}

		[Fact]
		public void AutoRecoverIntervalTakesDigitsOnly( ) {

			fixture.Ui.Run( ( ) => {
				DocumentWindow window = fixture.Open( "opsjes.txt", PanelTests.Body );
				NumericTextBox minutes = window.AutoRecoverMinutes;
				minutes.Text = string.Empty;

				WordFixture.Type( minutes, "1x5!" );
				Assert.Equal( "15", minutes.Text );
				Assert.Equal( 15, fixture.Host.Word.Options.SaveInterval );

				minutes.Text = "10";
				window.Form.Close( );
			} );
		}

		private static bool Readable( string file ) {

			try {
				using ( ZipFile.OpenRead( file ) ) {
					return true;
				}
			}
			catch ( IOException ) {
				return false;
			}
			catch ( InvalidDataException ) {
				return false;
			}
		}
	}
}
