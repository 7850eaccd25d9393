using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using BradaRel.controllers.meetlat;
using BradaRel.model;
using BradaRel.panels;

using WordHost;

using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace Tests {

	// Word as the example plays it, with the library loaded as a Word add-in loads it, and the
	// spell-check server on 127.0.0.1. The user's configuration and the documents live in a folder
	// of their own.
	public sealed class WordFixture : IDisposable {

		public readonly UiThread Ui = new UiThread( );

		public readonly string Folder;

		public readonly string BrowserLog;

		public SpellServerProcess Server;

		public Host Host;

		public WordFixture( ) {

			Folder = Path.Combine( Path.GetTempPath( ), "staveringshifker-word-tests-" + Guid.NewGuid( ).ToString( "N" ) );
			Directory.CreateDirectory( Folder );
			Environment.SetEnvironmentVariable( "XDG_CONFIG_HOME", Folder );
			BrowserLog = Browser.Install( Folder );

			// The shipped configuration has no credentials; the server takes the empty ones.
			Server = new SpellServerProcess( "", "" );
			Ui.Run( ( ) => {
				Host = new Host( );
				Host.Start( );
			} );
		}

		// A text file with this body, opened in Word (on the UI thread).
		public DocumentWindow Open( string name, string body ) {

			string file = Path.Combine( Folder, name );
			File.WriteAllText( file, body );
			return Host.Open( file );
		}

		// The panel the library keeps for the window's document.
		public IPanel Panel( DocumentWindow window ) {

			return KTMeetlatWordAddInController.KTInstance.GetDocumentPanelController( WordDocument.GetDocumentId( window.Document ) )?.Panel;
		}

		// Clicks the add-in's check button and waits for the check.
		public void Check( DocumentWindow window ) {

			window.Buttons["btnCheck"].PerformClick( );
			WaitForCheck( window );
		}

		// Pumps until the document has its check and the panel is free again.
		public void WaitForCheck( DocumentWindow window ) {

			Assert.True( Pump( ( ) => {
				var controller = KTMeetlatWordAddInController.KTInstance.GetDocumentPanelController( WordDocument.GetDocumentId( window.Document ) );
				return controller != null && controller.Document.HasEvaluation && !controller.Panel.EvaluationInProgress;
			} ) );
			// The panel is enabled again after a delay.
			Settle( );
		}

		public bool Pump( Func<bool> until ) {

			return Host.Pump( until, 15000 );
		}

		// Lets the loop run a while (queued work, delayed enabling).
		public void Settle( int milliseconds = 700 ) {

			DateTime end = DateTime.Now.AddMilliseconds( milliseconds );
			Host.Pump( ( ) => DateTime.Now > end, milliseconds + 1000 );
		}

		public static T Find<T>( Control parent, string name ) where T : Control {

			return parent.Controls.Find( name, true ).OfType<T>( ).First( );
		}

		// The first control of this type in the parent, at any depth.
		public static T Find<T>( Control parent ) where T : Control {

			foreach ( Control child in parent.Controls ) {
				T found = child as T ?? Find<T>( child );
				if ( found != null ) {
					return found;
				}
			}
			return null;
		}

		// Calls a control's protected event method, as the user's click or key would.
		public static void Raise( Control control, string method, EventArgs args ) {

			MethodInfo raise = control.GetType( ).GetMethod( method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { args.GetType( ) }, null );
			raise.Invoke( control, new object[] { args } );
		}

		// Types into the box as the keyboard does: a character message per character.
		public static void Type( TextBox box, string text ) {

			const int WM_CHAR = 0x0102;
			MethodInfo wndProc = typeof( TextBoxBase ).GetMethod( "WndProc", BindingFlags.Instance | BindingFlags.NonPublic );
			foreach ( char c in text ) {
				object message = Message.Create( box.Handle, WM_CHAR, (IntPtr)c, IntPtr.Zero );
				wndProc.Invoke( box, new[] { message } );
			}
		}

		// Answers the next file dialog (on whatever thread it shows) with this file name, from a
		// thread of its own, as the user would.
		public static void AnswerFileDialog( string fileName ) {

			var thread = new Thread( ( ) => {
				DateTime end = DateTime.Now.AddSeconds( 20 );
				while ( DateTime.Now < end ) {
					Form form = null;
					try {
						form = Application.OpenForms.Cast<Form>( ).FirstOrDefault( f => f.GetType( ).Name == "DialogForm" && f.Visible );
					}
					catch ( InvalidOperationException ) {
						// The list changed while it was read.
					}
					if ( form != null ) {
						form.BeginInvoke( new Action( ( ) => {
							const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
							var dialog = (FileDialog)form.GetType( ).GetField( "owner", flags ).GetValue( form );
							( (ComboBox)typeof( FileDialog ).GetField( "fileNameComboBox", flags ).GetValue( dialog ) ).Text = fileName;
							( (Button)typeof( FileDialog ).GetField( "openSaveButton", flags ).GetValue( dialog ) ).PerformClick( );
						} ) );
						return;
					}
					Thread.Sleep( 100 );
				}
			} );
			thread.IsBackground = true;
			thread.Start( );
		}

		public void Dispose( ) {

			try {
				Ui.Run( ( ) => Host.Shutdown( ) );
			}
			finally {
				Ui.Dispose( );
				Server.Dispose( );
				try {
					Directory.Delete( Folder, true );
				}
				catch ( IOException ) {
				}
			}
		}
	}

	[CollectionDefinition( "Word" )]
	public class WordCollection : ICollectionFixture<WordFixture> {
	}
}
