/*
 * Exercises a checked mail through typing, saving, autosaving and sending in the Outlook host, and
 * through checks that fail at the server. Most tests run wholly on the UI thread via
 * fixture.Ui.Run; the typing test only prepares the window there, then sends a real key from the
 * test thread and polls with Ui.Eventually. A marking is read as the underline style of an
 * occurrence of "hus" in Body: wdUnderlineThick is what a check leaves, and any other style is the
 * writer's own.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

using BradaRel.controllers;
using BradaRel.webservice.messages;

using Microsoft.Office.Interop.Word;

using OutlookHost;

using Xunit;

using static Tests.Positions;

using Outlook = Microsoft.Office.Interop.Outlook;

namespace Tests {

	// Typing, saving and sending a checked mail, and what the user sees when the server fails.
	[Collection( "Outlook" )]
	public class MailTests {

		/// <summary>
		/// "hus" occurs twice, so one occurrence can be changed while the other stays marked.
		/// </summary>
		private const string Body = "Ik wenje yn in hus. Dat is myn hus.";

		private readonly OutlookFixture fixture;

		public MailTests( OutlookFixture fixture ) {

			this.fixture = fixture;
		}

		private static WdUnderline Underline( ComposeWindow window, int occurrence = 0 ) {

			return window.Document.GetCharacterFormat( At( window, "hus", occurrence ) ).Underline;
		}

		[Fact]
		public void TypingInsideAMarkedWordClearsItsMarking( ) {

			// The window is returned out of Ui.Run because the key is sent from the test thread;
			// everything that touches the window goes back through Ui.Run or Ui.Eventually.
			ComposeWindow window = fixture.Ui.Run( ( ) => {
				ComposeWindow opened = fixture.Host.OpenMail( Body );
				fixture.Check( opened );
				opened.Form.Activate( );
				opened.Editor.Focus( );
				// The caret inside the word, as after a click there.
				opened.Editor.Select( At( opened, "hus" ) + 1, 0 );
				// Both the editor control's selection and the Word document's selection are set to
				// the same caret position, so the key lands where the document's selection says.
				opened.Editor.PushSelection( );
				opened.Document.ActiveWindow.Selection.SetRange( At( opened, "hus" ) + 1, At( opened, "hus" ) + 1 );
				return opened;
			} );
			try {
				// A real key press, through the X server, reaches the add-in's keyboard hook.
				Process.Start( "xdotool", "key x" ).WaitForExit( );

				// Typing x after the first letter gives "hxus" without a marking; occurrence 0 of
				// "hus" is now "myn hus", which must keep its thick underline.
				Assert.True( fixture.Ui.Eventually( ( ) => window.Document.Content.Text.Contains( "hxus" ) && window.Document.GetCharacterFormat( At( window, "hxus" ) ).Underline == WdUnderline.wdUnderlineNone ) );
				Assert.Equal( WdUnderline.wdUnderlineThick, fixture.Ui.Run( ( ) => Underline( window ) ) );
			}
			finally {
				fixture.Ui.Run( ( ) => window.Close( ) );
			}
		}

		[Fact]
		public void SavingAndSendingKeepTheMarkingsOutOfTheMail( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow window = fixture.Host.OpenMail( Body );
				// saved starts at the marking style, so reading wdUnderlineDouble afterwards
				// proves that a handler ran and saw the writer's formatting.
				WdUnderline saved = WdUnderline.wdUnderlineThick;
				( (Outlook.ItemEvents_10_Event)window.MailItem ).Write += ( ref bool cancel ) => saved = Underline( window );
				Outlook.ApplicationEvents_11_ItemSendEventHandler onSend = ( object item, ref bool cancel ) => saved = Underline( window );
				fixture.Host.Outlook.ItemSend += onSend;
				try {
					// The writer's own formatting comes back when the markings go.
					window.Document.Range( At( window, "hus" ), At( window, "hus" ) + 3 ).Underline = WdUnderline.wdUnderlineDouble;
					fixture.Check( window );
					Assert.True( window.Save( ) );
					Assert.Equal( WdUnderline.wdUnderlineDouble, saved );

					// An autosave (once the pause after a check is over) puts the markings back after.
					fixture.Check( window );
					KTOutlookAddInController.Instance.ToggleAutoRecover( true );
					// saved is reset before each step so that each assertion sees only that step's
					// handler.
					saved = WdUnderline.wdUnderlineThick;
					Assert.True( window.AutoSave( ) );
					Assert.Equal( WdUnderline.wdUnderlineDouble, saved );
					// After the autosave the marking is back in the open window.
					Assert.Equal( WdUnderline.wdUnderlineThick, Underline( window ) );

					saved = WdUnderline.wdUnderlineThick;
					Assert.True( window.Send( ) );
					Assert.Equal( WdUnderline.wdUnderlineDouble, saved );
				}
				finally {
					// The ItemSend handler is removed because the Outlook object is shared with
					// later tests; after Send the form may already be disposed, hence the
					// IsDisposed check.
					fixture.Host.Outlook.ItemSend -= onSend;
					if ( !window.Form.IsDisposed ) {
						window.Close( );
					}
				}
			} );
		}

		[Fact]
		public void AnEmojiInTheMailIsSentToTheServerWithTheText( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow window = fixture.Host.OpenMail( "Ik wenje yn in hus \U0001F600. Dat is myn hus." );
				try {
					// The request as the tab's check builds it.
					Task<KTEvaluateRequest> request = KTEvaluateRequest.BuildKTEvaluateRequest( KTOutlookAddInController.Instance.GetDocument( window.Inspector ),
						new KTEvaluateRequestOptions( "", "", "rest-client", "", "B1", "alles" ) );
					Assert.True( fixture.Pump( ( ) => request.IsCompleted ) );

					// The emoji must arrive unchanged between its neighbours in the content sent.
					Assert.Contains( "hus \U0001F600.", request.Result.GetContent( ).content );
				}
				finally {
					window.Close( );
				}
			} );
		}

		[Fact]
		public void AWrongPasswordOrAStoppedServerShowsTheErrorAndFreesThePanel( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow window = fixture.Host.OpenMail( Body );
				// The panel's own check button, found through its control tree, is a different
				// control from the ribbon button with the same name.
				Button panelCheck = (Button)( (Control)fixture.Panel( window ) ).Controls.Find( "btnCheckDocument", true ).Single( );
				try {
					// First a server started with another password, then no server at all: for
					// null the old one is only disposed.
					foreach ( string password in new[] { "oar-wachtwurd", null } ) {

						fixture.Server.Dispose( );
						if ( password != null ) {
							fixture.Server = new SpellServerProcess( "", password );
						}
						string shown = null;
						// The message box is recognised by its type name; its text is read from a
						// non-public field, then it is closed so that the failed check can finish.
						UiThread.WhenOpen<Form>( box => {
							shown = (string)box.GetType( ).GetField( "msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( box );
							box.Close( );
						}, f => f.GetType( ).Name == "MessageBoxForm" );
						window.Buttons["btnCheckDocument"].Click( );

						// The password, or "stopped", names the round that failed.
						Assert.True( fixture.Pump( ( ) => shown != null ), password ?? "stopped" );
						Assert.Equal( BradaRel.forms.UserFeedBack.WebServiceError, shown );
						// After the error, the panel's check button must be enabled again with no
						// evaluation running, the ribbon button enabled too, and no marking left.
						Assert.True( fixture.Pump( ( ) => panelCheck.Enabled && !fixture.Panel( window ).EvaluationInProgress ) );
						Assert.True( window.Buttons["btnCheckDocument"].Enabled );
						Assert.Equal( WdUnderline.wdUnderlineNone, Underline( window ) );
					}
				}
				finally {
					// A server is started again with the same arguments as the default for the
					// tests that follow.
					fixture.Server = new SpellServerProcess( "", "" );
					window.Close( );
				}
			} );
		}
	}
}
