// Stand-in of Word's application objects (Microsoft.Office.Interop.Word): Application, windows, Selection, undo record, dialogs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using Microsoft.Office.Tools;

namespace Microsoft.Office.Interop.Word {

	public delegate void ApplicationEvents4_WindowSelectionChangeEventHandler( Selection Sel );

	public delegate void ApplicationEvents4_DocumentBeforeSaveEventHandler( Document Doc, ref bool SaveAsUI, ref bool Cancel );

	public delegate void ApplicationEvents4_DocumentChangeEventHandler( );

	public delegate void ApplicationEvents4_WindowActivateEventHandler( Document Doc, Window Wn );

	public class Application {

		private Window activeWindow;

		public Application( ) {
			Documents = new Documents( this );
			Windows = new Windows( );
			System = new System( );
			UndoRecord = new UndoRecord( );
			Options = new Options( );
			Dialogs = new Dialogs( this );
			ScreenUpdating = true;
		}

		public event ApplicationEvents4_WindowSelectionChangeEventHandler WindowSelectionChange;

		public event ApplicationEvents4_DocumentBeforeSaveEventHandler DocumentBeforeSave;

		public event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;

		public event ApplicationEvents4_WindowActivateEventHandler WindowActivate;

		// Stand-in: raised when Documents.Add or Open made a window, before Word's events, so that
		// a host can show it (set Window.Form) first, as Word's windows exist before any event.
		public event global::System.Action<Window> WindowCreated;

		public string Name {
			get { return "Microsoft Word"; }
		}

		public string Version {
			get { return "16.0"; }
		}

		public string BuildFull {
			get { return "16.0.0.0"; }
		}

		public Documents Documents { get; private set; }

		// Stand-in: Documents.Add names new documents Document1, Document2, ...
		internal int NewDocumentCount { get; set; }

		public Windows Windows { get; private set; }

		public System System { get; private set; }

		public UndoRecord UndoRecord { get; private set; }

		public Options Options { get; private set; }

		public Dialogs Dialogs { get; private set; }

		public bool ScreenUpdating { get; set; }

		public Document ActiveDocument {
			get { return ActiveWindow.Document; }
		}

		public Window ActiveWindow {
			get {
				if ( activeWindow == null ) {
					throw new COMException( "This command is not available because no document is open." );
				}
				return activeWindow;
			}
			internal set {
				activeWindow = value;
			}
		}

		internal Window ActiveWindowOrNull {
			get { return activeWindow; }
		}

		// The selection in the active window, or null when no document is open.
		public Selection Selection {
			get { return activeWindow != null ? activeWindow.Selection : null; }
		}

		public void ScreenRefresh( ) {
		}

		// Stand-in: raises WindowSelectionChange with the current selection (the host calls it when
		// the caret or the selection moves).
		public void RaiseWindowSelectionChange( ) {
			var handler = WindowSelectionChange;
			Selection selection = Selection;
			if ( handler != null && selection != null ) {
				handler( selection );
			}
		}

		// Stand-in: Word's AutoRecover timer went off: unless AutoRecover is off (SaveInterval 0),
		// every changed document that has been saved before gets a recovery copy beside it
		// ("AutoRecovery save of <name>.asd"), announced by DocumentBeforeSave; the document stays
		// unsaved.
		public void AutoRecover( ) {
			if ( Options.SaveInterval <= 0 ) {
				return;
			}
			foreach ( Document document in Documents ) {
				if ( !document.Saved && document.Path != string.Empty ) {
					string name = global::System.IO.Path.GetFileNameWithoutExtension( document.Name );
					document.SaveCopy( global::System.IO.Path.Combine( document.Path, "AutoRecovery save of " + name + ".asd" ) );
				}
			}
		}

		// False when a handler cancelled.
		internal bool RaiseDocumentBeforeSave( Document document, bool saveAsUI ) {
			bool cancel = false;
			var handler = DocumentBeforeSave;
			if ( handler != null ) {
				handler( document, ref saveAsUI, ref cancel );
			}
			return !cancel;
		}

		// A document of Documents.Add or Open: its window is shown, then it is activated.
		internal void Opened( Document document ) {
			var created = WindowCreated;
			if ( created != null ) {
				created( document.ActiveWindow );
			}
			document.ActiveWindow.Activate( );
		}

		// The active window changed (or its document closed): WindowActivate, then DocumentChange.
		internal void Activated( Window window ) {
			if ( window != null ) {
				var activate = WindowActivate;
				if ( activate != null ) {
					activate( window.Document, window );
				}
			}
			var change = DocumentChange;
			if ( change != null ) {
				change( );
			}
		}

		internal void Closed( Document document ) {
			Documents.Remove( document );
			Windows.Remove( document.ActiveWindow );
			if ( activeWindow == document.ActiveWindow ) {
				activeWindow = null;
			}
		}
	}

	public class Documents : IEnumerable {

		private readonly List<Document> documents = new List<Document>( );

		private readonly Application application;

		internal Documents( Application application ) {
			this.application = application;
		}

		public int Count {
			get { return documents.Count; }
		}

		public IEnumerator GetEnumerator( ) {
			return documents.ToList( ).GetEnumerator( );
		}

		// A new empty document "DocumentN", not saved anywhere yet.
		public Document Add( object Template = null, object NewTemplate = null, object DocumentType = null, object Visible = null ) {
			application.NewDocumentCount++;
			var document = new Document( application, "Document" + application.NewDocumentCount, string.Empty );
			application.Opened( document );
			return document;
		}

		// Opens a text file (the stand-in reads only plain text) as a document.
		public Document Open( object FileName ) {
			string path = global::System.IO.Path.GetFullPath( (string)FileName );
			var document = new Document( application, path, global::System.IO.File.ReadAllText( path ) );
			application.Opened( document );
			return document;
		}

		internal void Add( Document document ) {
			documents.Add( document );
		}

		internal void Remove( Document document ) {
			documents.Remove( document );
		}
	}

	public class Windows : IEnumerable {

		private readonly List<Window> windows = new List<Window>( );

		public IEnumerator GetEnumerator( ) {
			return windows.ToList( ).GetEnumerator( );
		}

		internal void Add( Window window ) {
			windows.Add( window );
		}

		internal void Remove( Window window ) {
			windows.Remove( window );
		}
	}

	public class Window : PaneHost {

		internal Window( Document document ) {
			Document = document;
			Selection = new Selection( document );
			WindowState = WdWindowState.wdWindowStateNormal;
		}

		public Document Document { get; private set; }

		public Selection Selection { get; private set; }

		public string Caption {
			get { return Document.Name; }
		}

		// Read by reflection; a host with a real window may set it.
		public int Hwnd { get; set; }

		public WdWindowState WindowState { get; set; }

		// Makes this the active window; a change raises WindowActivate and DocumentChange.
		public void Activate( ) {
			Application application = Document.Application;
			if ( application.ActiveWindowOrNull == this ) {
				return;
			}
			application.ActiveWindow = this;
			application.Activated( this );
		}

		public void ScrollIntoView( object obj, object Start = null ) {
		}
	}

	public class Selection {

		// Tracked by the document, so the caret follows edits.
		private readonly Range range;

		internal Selection( Document document ) {
			range = new Range( document, 0, 0 );
		}

		public int Start {
			get { return range.Start; }
		}

		public int End {
			get { return range.End; }
		}

		public Range Range {
			get { return range.Duplicate; }
		}

		// An empty selection gives the character after the caret, as Word does.
		public string Text {
			get {
				Document document = range.Document;
				lock ( document.Sync ) {
					if ( range.start == range.end ) {
						return range.start < document.Length ? document.GetText( range.start, range.start + 1 ) : string.Empty;
					}
					return range.Text;
				}
			}
		}

		public Words Words {
			get { return range.Words; }
		}

		public void Collapse( ref object Direction ) {
			Range collapsed = range.Duplicate;
			collapsed.Collapse( Direction );
			SetRange( collapsed.start, collapsed.end );
		}

		// Selects [Start, End); a change raises the application's WindowSelectionChange.
		public void SetRange( int Start, int End ) {
			Document document = range.Document;
			bool changed;
			lock ( document.Sync ) {
				int length = document.Length;
				Start = global::System.Math.Max( 0, global::System.Math.Min( Start, length ) );
				End = global::System.Math.Max( Start, global::System.Math.Min( End, length ) );
				changed = Start != range.start || End != range.end;
				range.start = Start;
				range.end = End;
			}
			if ( changed ) {
				document.Application.RaiseWindowSelectionChange( );
			}
		}
	}

	// Word's System object (only the cursor is used).
	public class System {

		public WdCursorType Cursor { get; set; }
	}

	public class Options {

		// Word's default: AutoRecover every 10 minutes.
		public Options( ) {
			SaveInterval = 10;
		}

		// Minutes between AutoRecover saves; 0 is off.
		public int SaveInterval { get; set; }
	}

	// Keeps the names of the custom undo records (stand-in: Names); nothing is undone.
	public class UndoRecord {

		private int depth;

		public UndoRecord( ) {
			Names = new List<string>( );
		}

		// Stand-in: every name given to StartCustomRecord, in order.
		public List<string> Names { get; private set; }

		public bool IsRecordingCustomRecord {
			get { return depth > 0; }
		}

		public string CustomRecordName { get; private set; }

		public void StartCustomRecord( string Name = null ) {
			if ( depth == 0 ) {
				CustomRecordName = Name;
				Names.Add( Name );
			}
			depth++;
		}

		public void EndCustomRecord( ) {
			if ( depth > 0 ) {
				depth--;
			}
			if ( depth == 0 ) {
				CustomRecordName = null;
			}
		}
	}
}
