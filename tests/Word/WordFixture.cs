using System;
using System.IO;
using System.Linq;
using System.Reflection;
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
			BrowserLog = Path.Combine( Folder, "xdg-open.log" );
			Environment.SetEnvironmentVariable( "XDG_OPEN_LOG", BrowserLog );
			Environment.SetEnvironmentVariable( "PATH", Path.Combine( RepositoryRoot( ), "stubs", "bin" ) + Path.PathSeparator + Environment.GetEnvironmentVariable( "PATH" ) );

			// The shipped configuration has no credentials; the server takes the empty ones.
			Server = new SpellServerProcess( "", "" );
			Ui.Run( ( ) => {
				Host = new Host( );
				Host.Start( );
			} );
		}

		public static string RepositoryRoot( ) {

			string folder = AppDomain.CurrentDomain.BaseDirectory;
			while ( !File.Exists( Path.Combine( folder, "Staveringshifker.sln" ) ) ) {
				folder = Path.GetDirectoryName( folder.TrimEnd( Path.DirectorySeparatorChar ) );
			}
			return folder;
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

		// Clicks the button and pumps until the document has its check and the panel is free again.
		public void Check( DocumentWindow window ) {

			window.Buttons["btnCheck"].PerformClick( );
			Assert.True( Pump( ( ) => {
				var controller = KTMeetlatWordAddInController.KTInstance.GetDocumentPanelController( WordDocument.GetDocumentId( window.Document ) );
				return controller.Document.HasEvaluation && !controller.Panel.EvaluationInProgress;
			} ) );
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

		// Calls a control's protected event method, as the user's click or key would.
		public static void Raise( Control control, string method, EventArgs args ) {

			MethodInfo raise = control.GetType( ).GetMethod( method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { args.GetType( ) }, null );
			raise.Invoke( control, new object[] { args } );
		}

		public void Dispose( ) {

			Ui.Run( ( ) => Host.Shutdown( ) );
			Ui.Dispose( );
			Server.Dispose( );
		}
	}

	[CollectionDefinition( "Word" )]
	public class WordCollection : ICollectionFixture<WordFixture> {
	}
}
