// The example that plays Word for the library: Word's application with a window per document, the add-in loaded at start, the message loop with AutoRecover.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Office.Tools;

using Word = Microsoft.Office.Interop.Word;

namespace WordHost {

	// Word with the add-in loaded. All calls on the thread that called Start.
	public class Host {

		private readonly List<DocumentWindow> windows = new List<DocumentWindow>( );

		private System.Windows.Forms.Timer timer;

		private bool ticking;

		private volatile bool invalidated;

		// When AutoRecover is next due, and the interval it was set for.
		private DateTime nextAutoRecover;

		private int autoRecoverInterval;

		public Word.Application Word { get; private set; }

		public CustomTaskPaneCollection CustomTaskPanes { get; private set; }

		public WordAddIn AddIn { get; private set; }

		// The installer session the connection check writes its results to (here: Word's own).
		public Session InstallSession { get; private set; }

		public IList<DocumentWindow> Windows {
			get { return windows.AsReadOnly( ); }
		}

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

			timer = new System.Windows.Forms.Timer( );
			timer.Interval = 50;
			timer.Tick += ( sender, e ) => Tick( );
			timer.Start( );

			if ( !Pump( ( ) => startup.IsCompleted, 30000 ) ) {

				Console.Error.WriteLine( "WordHost: the add-in's Startup did not finish" );
			}
		}

		// Opens a text file as a document in its own window.
		public DocumentWindow Open( string fileName ) {

			Word.Document document = Word.Documents.Open( fileName );
			return windows.First( w => w.Document == document );
		}

		// A new empty document in its own window.
		public DocumentWindow New( ) {

			Word.Document document = Word.Documents.Add( );
			return windows.First( w => w.Document == document );
		}

		// Runs the message loop, the Dispatcher's queued work and AutoRecover until the condition
		// holds or the time is up; true when it holds.
		public bool Pump( Func<bool> until, int timeoutMs ) {

			return MessageLoop.Pump( until, timeoutMs, Tick );
		}

		// Closes the windows, then the add-in's Shutdown.
		public void Shutdown( ) {

			foreach ( DocumentWindow window in windows.ToArray( ) ) {

				window.Form.Close( );
			}
			if ( timer != null ) {

				timer.Dispose( );
				timer = null;
			}
			AddIn.Shutdown( );
		}

		// The add-in's buttons ask their state again at the next turn of the loop.
		internal void InvalidateRibbon( ) {

			invalidated = true;
		}

		internal void RefreshIfInvalidated( ) {

			if ( invalidated ) {

				invalidated = false;
				foreach ( DocumentWindow window in windows.ToArray( ) ) {

					window.RefreshRibbon( );
				}
			}
		}

		// Word shows each new window before its events.
		private void Word_WindowCreated( Word.Window wordWindow ) {

			var window = new DocumentWindow( this, wordWindow );
			windows.Add( window );
			window.Form.FormClosed += ( sender, e ) => windows.Remove( window );
			window.Form.Show( );
		}

		// One turn of Word's loop: the WPF Dispatcher's queued work (Mono's does not run it under
		// Application.Run), AutoRecover when due, then button and editor redraws.
		private void Tick( ) {

			if ( ticking ) {

				return;
			}
			ticking = true;
			try {

				MessageLoop.RunDispatcherQueue( );
				AutoRecoverWhenDue( );
				RefreshIfInvalidated( );
				foreach ( DocumentWindow window in windows.ToArray( ) ) {

					window.RefreshIfDirty( );
				}
			}
			finally {

				ticking = false;
			}
		}

		// Every Options.SaveInterval minutes (never while it is 0).
		private void AutoRecoverWhenDue( ) {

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
