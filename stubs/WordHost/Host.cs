// The example that plays Word for the library: Word's application with a window per document, the add-in loaded at start, the message loop with AutoRecover.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Office.Tools;

using Word = Microsoft.Office.Interop.Word;

namespace WordHost {

	// Word with the add-in loaded. All calls on the thread that called Start.
	public class Host : HostLoop<DocumentWindow> {

		// When AutoRecover is next due, and the interval it was set for.
		private DateTime nextAutoRecover;

		private int autoRecoverInterval;

		public Word.Application Word { get; private set; }

		public CustomTaskPaneCollection CustomTaskPanes { get; private set; }

		public WordAddIn AddIn { get; private set; }

		// The installer session the connection check writes its results to (here: Word's own).
		public Session InstallSession { get; private set; }

		// Starts Word and the add-in's Startup, pumping until Startup is done (at most 30 s).
		public void Start( bool sonaling = false ) {

			// The add-in's awaits come back to this thread, as in Office.
			if ( !( SynchronizationContext.Current is WindowsFormsSynchronizationContext ) ) {

				SynchronizationContext.SetSynchronizationContext( new WindowsFormsSynchronizationContext( ) );
			}
			Application.ThreadException += ( sender, e ) => Console.Error.WriteLine( "WordHost: " + e.Exception );

			Word = new Word.Application( );
			Word.WindowCreated += Word_WindowCreated;
			CustomTaskPanes = new CustomTaskPaneCollection( );
			InstallSession = new Session( );

			AddIn = new WordAddIn( this, sonaling );
			Task startup = AddIn.StartupAsync( );

			StartTimer( );

			if ( !Pump( ( ) => startup.IsCompleted, 30000 ) ) {

				Console.Error.WriteLine( "WordHost: the add-in's Startup did not finish" );
			}
		}

		// Opens a text file as a document in its own window.
		public DocumentWindow Open( string fileName ) {

			return WindowOf( Word.Documents.Open( fileName ) );
		}

		// A new empty document in its own window.
		public DocumentWindow New( ) {

			return WindowOf( Word.Documents.Add( ) );
		}

		protected override void ShutdownAddIn( ) {

			AddIn.Shutdown( );
		}

		// Word shows each new window before its events.
		private void Word_WindowCreated( Word.Window wordWindow ) {

			Show( new DocumentWindow( this, wordWindow ) );
		}

		// Word's own turn: AutoRecover every Options.SaveInterval minutes (never while it is 0).
		protected override void Turn( ) {

			int interval = Word.Options.SaveInterval;
			if ( interval != autoRecoverInterval ) {

				autoRecoverInterval = interval;
				nextAutoRecover = DateTime.Now.AddMinutes( interval );
			}
			if ( interval > 0 && DateTime.Now >= nextAutoRecover ) {

				nextAutoRecover = DateTime.Now.AddMinutes( interval );
				Word.AutoRecover( );
			}
		}
	}
}
