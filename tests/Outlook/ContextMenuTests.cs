/*
 * Drives the add-in's right-click menu in a compose window of the Outlook host after a check, and
 * asserts what each entry does to the text, the underline markings and the server's word list.
 * Each test runs its body on the fixture's UI thread through fixture.Ui.Run. It opens a mail, runs
 * fixture.Check so that words are marked, and closes the window in a finally block so that later
 * tests in the shared "Outlook" collection start without it. Menu flattens the opened menu into
 * one list, Choose clicks a top-level entry and lets its effects settle, and ServerWords reads the
 * server's word list so that an addition can be awaited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;

using BradaRel.controllers;
using BradaRel.forms;

using Microsoft.Office.Interop.Word;

using OutlookHost;

using Xunit;

using static Tests.Positions;

using Resources = BradaRel.Properties.Resources;

namespace Tests {

	// The right-click menu in the mail body, after a check.
	[Collection( "Outlook" )]
	public class ContextMenuTests {

		private readonly OutlookFixture fixture;

		public ContextMenuTests( OutlookFixture fixture ) {

			this.fixture = fixture;
		}

		/// <summary>
		/// True when the given occurrence of text has any underline at all; a cleared marking shows
		/// as wdUnderlineNone. Occurrence 0 is the first match found by At, 1 the second, and so
		/// on.
		/// </summary>
		private bool Marked( ComposeWindow window, string text, int occurrence = 0 ) {

			return window.Document.GetCharacterFormat( At( window, text, occurrence ) ).Underline != WdUnderline.wdUnderlineNone;
		}

		// Right-clicks at the position and gives the add-in's menu entries, submenus flattened.
		private List<ToolStripItem> Menu( ComposeWindow window, int position ) {

			// The selection is collapsed onto the position first, so the menu is built for the
			// word under the caret and not for an earlier selection.
			window.Document.ActiveWindow.Selection.SetRange( position, position );
			window.RightClick( position );
			var items = new List<ToolStripItem>( );
			// Depth-first walk with an explicit stack: each popped item is recorded and, if it is
			// a ToolStripMenuItem, its drop-down children are pushed, so entries of nested
			// submenus at any depth end up in the list. The result is not in menu order, so
			// callers only search or count it.
			var open = new Stack<ToolStripItem>( window.ContextMenuItems( ) );
			while ( open.Count > 0 ) {
				ToolStripItem item = open.Pop( );
				items.Add( item );
				// Items that are not menu items, such as separators, have no drop-down, and the
				// null-conditional falls back to an empty sequence.
				foreach ( ToolStripItem child in ( item as ToolStripMenuItem )?.DropDownItems.Cast<ToolStripItem>( ) ?? Enumerable.Empty<ToolStripItem>( ) ) {
					open.Push( child );
				}
			}
			return items;
		}

		// An entry of the menu itself (not of a submenu); the entries without a tag act on the marking.
		private void Choose( ComposeWindow window, int position, string label, bool tagged = false ) {

			// Called for its side effect of placing the caret and opening the menu; the flattened
			// list it returns is not used here.
			Menu( window, position );
			// Only top-level entries are searched, and the tagged flag must match whether Tag is a
			// non-empty string, so a suggestion and an action entry with the same label are never
			// confused; Single throws unless exactly one entry matches.
			window.ContextMenuItems( ).Single( i => i.Text == label && tagged == !string.IsNullOrEmpty( i.Tag as string ) ).PerformClick( );
			// The condition never becomes true, so the pump runs to its limit of 300 and lets the
			// click's queued work reach the document before the caller asserts.
			fixture.Host.Pump( ( ) => false, 300 );
		}

		private string ServerWords( ) {

			// Returns the word list as raw text; callers look for a <name> element holding the
			// word.
			var client = new WebClient( );
			client.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String( Encoding.UTF8.GetBytes( ":" ) );
			return client.DownloadString( "http://127.0.0.1:8750/api/words" );
		}

		[Fact]
		public void AMarkedWordsMenuOffersItsSuggestionsAndDoesWhatEachEntrySays( ) {

			fixture.Ui.Run( ( ) => {
				// The text has "hus" three times and "kaat" twice, so ignore-once and ignore-all
				// can be told apart by whether the other occurrences stay marked.
				ComposeWindow window = fixture.Host.OpenMail( "Ik wenje yn in hus. Dat hus is myn hus en kaat, ek dat kaat is tún." );
				try {
					fixture.Check( window );
					// The +1 puts the click inside the word rather than on its first boundary.
					List<string> labels = Menu( window, At( window, "hus" ) + 1 ).Select( i => i.Text ).ToList( );
					Assert.Contains( "hûs", labels );
					Assert.Contains( Resources.ReplaceAllLabel, labels );
					Assert.Contains( Resources.IgnoreOnceLabel, labels );

					Choose( window, At( window, "hus" ) + 1, "hûs", true );
					// "Ik wenje yn in hus." is 19 characters and the suggestion has the same
					// length, so the first 19 characters show the replaced sentence. After this
					// step the first "hus" is gone, so At(window, "hus") finds what was the second
					// occurrence.
					Assert.Equal( "Ik wenje yn in hûs.", window.Document.Content.Text.Substring( 0, 19 ) );

					// This ignores "Dat hus", now the first match; "myn hus", now occurrence 1,
					// must keep its marking.
					Choose( window, At( window, "hus" ) + 1, Resources.IgnoreOnceLabel );
					Assert.False( Marked( window, "hus" ) );
					Assert.True( Marked( window, "hus", 1 ) );

					// Ignore all must clear both occurrences of kaat, not only the clicked one.
					Choose( window, At( window, "kaat" ) + 1, Resources.IgnoreAllLabel );
					Assert.False( Marked( window, "kaat" ) );
					Assert.False( Marked( window, "kaat", 1 ) );

					// Occurrence 1 is "myn hus" here, because the first "hus" was replaced
					// earlier.
					Choose( window, At( window, "hus", 1 ) + 1, Resources.RemoveWordLabel );
					Assert.DoesNotContain( "myn hus", window.Document.Content.Text );
				}
				finally {
					window.Close( );
				}
			} );
		}

		[Fact]
		public void ReportingAMarkedWordAsCorrectReachesTheServersWordList( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow window = fixture.Host.OpenMail( "It is in grutte tún." );
				// The session id is set as a raw configuration property for this test and reset in
				// finally, because the configuration is shared with the other tests.
				var sessionId = KTConfigController.GetConfiguration( ).ElementInformation.Properties["sessionId"];
				sessionId.Value = "sesje-2";
				try {
					fixture.Check( window );
					// The label resource contains a placeholder; the part before the first '{' is
					// a fixed prefix that matches whatever word is filled in.
					ToolStripItem report = Menu( window, At( window, "tún" ) + 1 ).Single( i => i.Text.StartsWith( Resources.WordRemoveLabel.Split( '{' )[0] ) );
					report.PerformClick( );

					// The marking clears asynchronously, so it is awaited with Pump rather than
					// asserted at once.
					Assert.True( fixture.Pump( ( ) => !Marked( window, "tún" ) ) );
					Assert.Contains( "<name>tún</name>", ServerWords( ) );
					// A second check shows that the server now accepts the word, not only that the
					// local marking was removed.
					fixture.Check( window );
					Assert.False( Marked( window, "tún" ) );
				}
				finally {
					sessionId.Value = "";
					window.Close( );
				}
			} );
		}

		[Fact]
		public void AWordAddedThroughTheFormIsMarkedByTheNextCheckWithItsAlternative( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow window = fixture.Host.OpenMail( "Ik doch myn wurk." );
				try {
					fixture.Check( window );
					Assert.False( Marked( window, "wurk" ) );

					// The whole word is selected before the right-click, as AddEntry does too,
					// since the add-word entry works on the selected word.
					window.Document.ActiveWindow.Selection.SetRange( At( window, "wurk" ), At( window, "wurk" ) + 4 );
					window.RightClick( At( window, "wurk" ) + 1 );
					// Searches the top-level entries and one level of their submenus, unlike Menu,
					// which goes to any depth; Single requires exactly one add-word entry.
					ToolStripItem add = window.ContextMenuItems( ).SelectMany( i => new[] { i }.Concat( ( i as ToolStripMenuItem )?.DropDownItems.Cast<ToolStripItem>( ) ?? Enumerable.Empty<ToolStripItem>( ) ) )
						.Single( i => i.Text.StartsWith( Resources.WordAddLabel.Split( '{' )[0] ) );
					// The handler is registered before the click that opens the form: it fills in
					// the alternative and sends the word.
					UiThread.WhenOpen<AddWordForm>( form => {
						form.Controls.Find( "altTextBox", true ).First( ).Text = "wurkje";
						( (Button)form.Controls.Find( "btnSendWord", true ).Single( ) ).PerformClick( );
					} );
					add.PerformClick( );

					// Waits until the server lists the word; the next check must then mark it and
					// offer its alternative in the menu.
					Assert.True( fixture.Pump( ( ) => ServerWords( ).Contains( "<name>wurk</name>" ) ) );
					fixture.Check( window );
					Assert.True( Marked( window, "wurk" ) );
					Assert.Contains( "wurkje", Menu( window, At( window, "wurk" ) + 1 ).Select( i => i.Text ) );
				}
				finally {
					window.Close( );
				}
			} );
		}

		// The add-word entry of the menu on the selected word.
		private ToolStripItem AddEntry( ComposeWindow window, string word ) {

			// Selects the word from its start over its full length, then right-clicks one
			// character in.
			window.Document.ActiveWindow.Selection.SetRange( At( window, word ), At( window, word ) + word.Length );
			window.RightClick( At( window, word ) + 1 );
			return window.ContextMenuItems( ).SelectMany( i => new[] { i }.Concat( ( i as ToolStripMenuItem )?.DropDownItems.Cast<ToolStripItem>( ) ?? Enumerable.Empty<ToolStripItem>( ) ) )
				.Single( i => i.Text.StartsWith( Resources.WordAddLabel.Split( '{' )[0] ) );
		}

		[Fact]
		public void ASuggestionWithACurlyBraceIsOfferedAndInReplaceAll( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow window = fixture.Host.OpenMail( "Ik lês in boek." );
				try {
					fixture.Check( window );
					ToolStripItem add = AddEntry( window, "boek" );
					UiThread.WhenOpen<AddWordForm>( form => {
						// The alternative holds braces, the character at which the label prefixes
						// are cut; it must still appear verbatim in the menu.
						form.Controls.Find( "altTextBox", true ).First( ).Text = "boek{je}";
						( (Button)form.Controls.Find( "btnSendWord", true ).Single( ) ).PerformClick( );
					} );
					add.PerformClick( );

					Assert.True( fixture.Pump( ( ) => ServerWords( ).Contains( "<name>boek</name>" ) ) );
					fixture.Check( window );
					// Once as a suggestion, once in the replace-all submenu.
					Assert.Equal( 2, Menu( window, At( window, "boek" ) + 1 ).Count( i => i.Text == "boek{je}" ) );
				}
				finally {
					window.Close( );
				}
			} );
		}

		[Fact]
		public void TheAddWordFormKeepsItsHeightForEachTypeWhateverTheTypesBefore( ) {

			fixture.Ui.Run( ( ) => {
				ComposeWindow window = fixture.Host.OpenMail( "Ik doch myn wurk." );
				// DUBBEL is made addable so the form offers it as a type; both flags are restored
				// in finally because the configuration is shared.
				var dubbel = KTConfigController.GetConfiguration( ).AnnotationTypeElements["DUBBEL"];
				dubbel.AddableWordCategory = true;
				try {
					fixture.Check( window );
					// Runs once with a description for DUBBEL and once without.
					foreach ( bool description in new[] { true, false } ) {
						dubbel.HasDescription = description;
						var heights = new List<int>( );
						// Heights are recorded on opening and after each type choice: [0] initial,
						// [1] DUBBEL, [2] STAVERING, [3] DUBBEL again; the form is then cancelled.
						UiThread.WhenOpen<AddWordForm>( form => {
							heights.Add( form.Height );
							foreach ( string type in new[] { "DUBBEL", "STAVERING", "DUBBEL" } ) {
								( (RadioButton)form.Controls.Find( type, true ).Single( ) ).Checked = true;
								heights.Add( form.Height );
							}
							( (Button)form.Controls.Find( "btnCancel", true ).Single( ) ).PerformClick( );
						} );
						AddEntry( window, "myn" ).PerformClick( );

						// Four heights mean the handler has run to the end.
						Assert.True( fixture.Pump( ( ) => heights.Count == 4 ) );
						// STAVERING must give the opening height, and DUBBEL the same height both
						// times, whatever was chosen before it.
						Assert.Equal( heights[0], heights[2] );
						Assert.Equal( heights[1], heights[3] );
						if ( description ) {
							// With a description, DUBBEL makes the form taller than at opening;
							// without one, the height does not change.
							Assert.True( heights[1] > heights[0] );
						}
						else {
							Assert.Equal( heights[0], heights[1] );
						}
					}
				}
				finally {
					dubbel.AddableWordCategory = false;
					dubbel.HasDescription = false;
					window.Close( );
				}
			} );
		}
	}
}
