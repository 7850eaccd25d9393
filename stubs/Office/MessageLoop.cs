// Stand-in of Office's message loop (for the hosts): Windows Forms messages and the WPF Dispatcher's queued work, which Mono's Dispatcher does not run under Application.Run.
using System;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;

namespace Microsoft.Office.Tools {

	public static class MessageLoop {

		// Runs the Dispatcher work queued on this thread so far.
		public static void RunDispatcherQueue( ) {
			var frame = new DispatcherFrame( );
			Dispatcher.CurrentDispatcher.BeginInvoke( DispatcherPriority.Background, new Action( ( ) => frame.Continue = false ) );
			Dispatcher.PushFrame( frame );
		}

		// Pumps the messages, then the host's turn (which runs the Dispatcher queue), until the
		// condition holds or the time is up; true when it holds.
		public static bool Pump( Func<bool> until, int timeoutMs, Action turn ) {
			DateTime end = DateTime.Now.AddMilliseconds( timeoutMs );
			while ( true ) {
				Application.DoEvents( );
				turn( );
				if ( until( ) ) {
					return true;
				}
				if ( DateTime.Now > end ) {
					return false;
				}
				Thread.Sleep( 10 );
			}
		}
	}
}
