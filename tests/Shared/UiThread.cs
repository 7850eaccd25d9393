using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace Tests {

	// One STA thread that does all the tests' UI work in a Windows Forms message loop, as Office runs
	// its add-ins on one thread; between calls the loop goes on.
	public sealed class UiThread : IDisposable {

		private readonly Thread thread;

		private Control marshal;

		// Start runs on the thread before its loop, as a program starts before Application.Run.
		public UiThread( Action start = null ) {

			using ( var ready = new ManualResetEventSlim( ) ) {

				thread = new Thread( ( ) => {
					marshal = new Control( );
					marshal.CreateControl( );
					start?.Invoke( );
					ready.Set( );
					Application.Run( );
				} );
				thread.SetApartmentState( ApartmentState.STA );
				thread.IsBackground = true;
				thread.Start( );
				ready.Wait( );
			}
		}

		public void Run( Action action ) {

			Run<object>( ( ) => { action( ); return null; } );
		}

		public T Run<T>( Func<T> function ) {

			T result = default( T );
			Exception error = null;
			marshal.Invoke( new Action( ( ) => {
				try {
					result = function( );
				}
				catch ( Exception e ) {
					error = e;
				}
			} ) );
			if ( error != null ) {

				ExceptionDispatchInfo.Capture( error ).Throw( );
			}
			return result;
		}

		// Asks the condition on the UI thread until it holds, leaving the loop to run in between.
		public bool Eventually( Func<bool> condition, int timeoutMs = 15000 ) {

			DateTime end = DateTime.Now.AddMilliseconds( timeoutMs );
			while ( !Run( condition ) ) {
				if ( DateTime.Now > end ) {
					return false;
				}
				Thread.Sleep( 50 );
			}
			return true;
		}

		// Once a form of this type (and kind) is open (a modal dialog runs its own loop), acts on it from that loop.
		public static void WhenOpen<T>( Action<T> action, Func<T, bool> which = null ) where T : Form {

			var timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += ( sender, e ) => {
				T form = Application.OpenForms.OfType<T>( ).FirstOrDefault( f => f.Visible && ( which == null || which( f ) ) );
				if ( form != null ) {
					timer.Dispose( );
					action( form );
				}
			};
			timer.Start( );
		}

		public void Dispose( ) {

			marshal.BeginInvoke( new Action( Application.ExitThread ) );
		}
	}
}
