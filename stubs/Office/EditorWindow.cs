// Stand-in of what both hosts play alike: the window they show a Word document in (the Word editor filling the form, with Word's right-click menu) and their windows' turn of the message loop.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Word = Microsoft.Office.Interop.Word;

namespace Microsoft.Office.Tools {

	// The host adds its bars to the Form; the task panes dock at the right of the editor.
	public abstract class EditorWindow {

		private readonly List<ToolStripItem> contextMenuItems = new List<ToolStripItem>( );

		protected EditorWindow( Word.Document document ) {

			Document = document;
			Form = new Form( );
			Form.Size = new Size( 1200, 800 );
			Editor = new Word.WordEditor( document );
			Editor.Dock = DockStyle.Fill;
			Editor.MouseDown += Editor_MouseDown;
		}

		public Word.Document Document { get; private set; }

		public Form Form { get; private set; }

		public Word.WordEditor Editor { get; private set; }

		// A right-click on the character at this position: the caret moves there unless it is inside
		// the selection, as in Word; then the menu is built (not shown): the add-in's entries before
		// Cut, Copy and Paste.
		public ContextMenuStrip RightClick( int position ) {

			if ( position < Editor.SelectionStart || position >= Editor.SelectionStart + Editor.SelectionLength ) {

				Editor.Select( position, 0 );
				Editor.PushSelection( );
			}
			var menu = new ContextMenuStrip( );
			contextMenuItems.Clear( );
			AddAddInEntries( menu.Items, contextMenuItems );
			menu.Items.Add( "Cut", null, ( sender, e ) => Editor.Cut( ) );
			menu.Items.Add( "Copy", null, ( sender, e ) => Editor.Copy( ) );
			menu.Items.Add( "Paste", null, ( sender, e ) => Editor.Paste( ) );
			return menu;
		}

		// The add-in's entries in the last right-click menu (empty when it had none).
		public List<ToolStripItem> ContextMenuItems( ) {

			return new List<ToolStripItem>( contextMenuItems );
		}

		// Asks the add-in's buttons their state again.
		public abstract void RefreshRibbon( );

		public virtual void RefreshIfDirty( ) {

			Editor.RefreshIfDirty( );
		}

		// Adds the add-in's part of the right-click menu to items, and its entries to entries.
		protected abstract void AddAddInEntries( ToolStripItemCollection items, List<ToolStripItem> entries );

		private void Editor_MouseDown( object sender, MouseEventArgs e ) {

			if ( e.Button == MouseButtons.Right ) {

				RightClick( Editor.GetCharIndexFromPosition( e.Location ) ).Show( Editor, e.Location );
			}
		}
	}

	// A host's windows and its part of the loop: a turn every 50 ms, the windows' buttons asked again
	// after Invalidate. All calls on the thread that started it.
	public abstract class HostLoop<TWindow> where TWindow : EditorWindow {

		private readonly List<TWindow> windows = new List<TWindow>( );

		private Timer timer;

		private bool ticking;

		private volatile bool invalidated;

		// Runs the message loop and the host's turn until the condition holds or the time is up;
		// true when it holds.
		public bool Pump( Func<bool> until, int timeoutMs ) {

			return MessageLoop.Pump( until, timeoutMs, Tick );
		}

		// Closes the windows, then the add-in's Shutdown.
		public void Shutdown( ) {

			foreach ( TWindow window in windows.ToArray( ) ) {

				window.Form.Close( );
			}
			if ( timer != null ) {

				timer.Dispose( );
				timer = null;
			}
			ShutdownAddIn( );
		}

		// The add-in's buttons are asked again at the next turn of the loop (or after a click).
		public void Invalidate( ) {

			invalidated = true;
		}

		public void RefreshIfInvalidated( ) {

			if ( invalidated ) {

				invalidated = false;
				foreach ( TWindow window in windows.ToArray( ) ) {

					window.RefreshRibbon( );
				}
			}
		}

		// Takes a turn every 50 ms from now on.
		protected void StartTimer( ) {

			timer = new Timer( );
			timer.Interval = 50;
			timer.Tick += ( sender, e ) => Tick( );
			timer.Start( );
		}

		// Shows a new window; it leaves the host's windows when it is closed.
		protected void Show( TWindow window ) {

			windows.Add( window );
			window.Form.FormClosed += ( sender, e ) => windows.Remove( window );
			window.Form.Show( );
		}

		// The window that shows this document.
		protected TWindow WindowOf( Word.Document document ) {

			return windows.First( w => w.Document == document );
		}

		protected abstract void ShutdownAddIn( );

		// The host's own work in a turn, before the redraws.
		protected virtual void Turn( ) {
		}

		// One turn of Office's loop: the WPF Dispatcher's queued work (Mono's does not run it under
		// Application.Run), the host's own work, then button and editor redraws.
		private void Tick( ) {

			if ( ticking ) {

				return;
			}
			ticking = true;
			try {

				MessageLoop.RunDispatcherQueue( );
				Turn( );
				RefreshIfInvalidated( );
				foreach ( TWindow window in windows.ToArray( ) ) {

					window.RefreshIfDirty( );
				}
			}
			finally {

				ticking = false;
			}
		}
	}
}
