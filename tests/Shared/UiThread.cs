using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace Tests {

	// One STA thread that does all the tests' UI work, as Office runs its add-ins on one thread.
	public sealed class UiThread : IDisposable {

		private readonly BlockingCollection<Action> work = new BlockingCollection<Action>( );

		private readonly Thread thread;

		public UiThread( ) {

			thread = new Thread( ( ) => {
				foreach ( Action action in work.GetConsumingEnumerable( ) ) {
					action( );
				}
			} );
			thread.SetApartmentState( ApartmentState.STA );
			thread.IsBackground = true;
			thread.Start( );
		}

		public void Run( Action action ) {

			Run<object>( ( ) => { action( ); return null; } );
		}

		public T Run<T>( Func<T> function ) {

			T result = default( T );
			Exception error = null;
			using ( var done = new ManualResetEventSlim( ) ) {

				work.Add( ( ) => {
					try {
						result = function( );
					}
					catch ( Exception e ) {
						error = e;
					}
					done.Set( );
				} );
				done.Wait( );
			}
			if ( error != null ) {

				ExceptionDispatchInfo.Capture( error ).Throw( );
			}
			return result;
		}

		// Once a form of this type is open (a modal dialog runs its own loop), acts on it from that loop.
		public static void WhenOpen<T>( Action<T> action ) where T : Form {

			var timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += ( sender, e ) => {
				T form = Application.OpenForms.OfType<T>( ).FirstOrDefault( f => f.Visible );
				if ( form != null ) {
					timer.Dispose( );
					action( form );
				}
			};
			timer.Start( );
		}

		public void Dispose( ) {

			work.CompleteAdding( );
		}
	}
}
