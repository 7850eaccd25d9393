// Stand-in of Outlook's object model (Microsoft.Office.Interop.Outlook): compose windows (inspectors) with a Word editor, mail items, their events.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Microsoft.Office.Tools;

using Word = Microsoft.Office.Interop.Word;

namespace Microsoft.Office.Interop.Outlook {

	public delegate void InspectorsEvents_NewInspectorEventHandler( Inspector Inspector );

	public delegate void ApplicationEvents_11_ItemSendEventHandler( object Item, ref bool Cancel );

	public delegate void InspectorEvents_ActivateEventHandler( );

	public delegate void InspectorEvents_10_ActivateEventHandler( );

	public delegate void InspectorEvents_10_DeactivateEventHandler( );

	public delegate void InspectorEvents_10_CloseEventHandler( );

	public delegate void ItemEvents_10_BeforeAutoSaveEventHandler( ref bool Cancel );

	public delegate void ItemEvents_10_WriteEventHandler( ref bool Cancel );

	public delegate void ItemEvents_10_AfterWriteEventHandler( );

	public enum OlDefaultFolders {
		olFolderDrafts = 16
	}

	public enum OlEditorType {
		olEditorWord = 4
	}

	public enum OlWindowState {
		olMinimized = 1,
		olNormalWindow = 2
	}

	public class Application {

		private int mailCount;

		public Application( ) {
			Inspectors = new Inspectors( );
			Explorers = new Explorers( );
			WordApplication = new Word.Application( );
			Drafts = new Folder( "Drafts" );
		}

		public event ApplicationEvents_11_ItemSendEventHandler ItemSend;

		public string Name {
			get { return "Outlook"; }
		}

		public string Version {
			get { return "16.0"; }
		}

		public Inspectors Inspectors { get; private set; }

		public Explorers Explorers { get; private set; }

		// Stand-in: the Word application behind every mail editor.
		public Word.Application WordApplication { get; private set; }

		internal Folder Drafts { get; private set; }

		internal Inspector Active { get; set; }

		public Inspector ActiveInspector( ) {
			return Active;
		}

		public NameSpace GetNamespace( string Type ) {
			return new NameSpace( this );
		}

		// Stand-in: opens a compose window for a new mail with the body text: raises NewInspector,
		// then activates the inspector. The host may set its Form at any time (panes dock then).
		public Inspector NewMailInspector( string body ) {
			mailCount++;
			var document = new Word.Document( WordApplication, "Message" + mailCount, body );
			var mail = new MailItem( this );
			var inspector = new Inspector( this, mail, document );
			mail.Inspector = inspector;
			Inspectors.Add( inspector );
			inspector.Activate( );
			return inspector;
		}

		internal bool RaiseItemSend( MailItem item ) {
			bool cancel = false;
			var handler = ItemSend;
			if ( handler != null ) {
				handler( item, ref cancel );
			}
			return cancel;
		}
	}

	public class Inspectors : IEnumerable {

		private readonly List<Inspector> inspectors = new List<Inspector>( );

		public event InspectorsEvents_NewInspectorEventHandler NewInspector;

		public IEnumerator GetEnumerator( ) {
			return inspectors.ToList( ).GetEnumerator( );
		}

		internal void Add( Inspector inspector ) {
			inspectors.Add( inspector );
			var handler = NewInspector;
			if ( handler != null ) {
				handler( inspector );
			}
		}

		internal void Remove( Inspector inspector ) {
			inspectors.Remove( inspector );
		}
	}

	public class Explorers : IEnumerable {

		public IEnumerator GetEnumerator( ) {
			return Enumerable.Empty<Explorer>( ).GetEnumerator( );
		}
	}

	public class Explorer {

		public OlWindowState WindowState { get; set; }
	}

	public interface InspectorEvents_10_Event {

		event InspectorEvents_10_ActivateEventHandler Activate;

		event InspectorEvents_10_DeactivateEventHandler Deactivate;

		event InspectorEvents_10_CloseEventHandler Close;
	}

	// A compose window. Its events are reached by casting to InspectorEvents_10_Event.
	public class Inspector : PaneHost, InspectorEvents_10_Event {

		private readonly Application application;

		private bool closed;


		private InspectorEvents_10_ActivateEventHandler activate10;

		private InspectorEvents_10_DeactivateEventHandler deactivate;

		private InspectorEvents_10_CloseEventHandler close;

		internal Inspector( Application application, MailItem item, Word.Document document ) {
			this.application = application;
			CurrentItem = item;
			WordEditor = document;
			WindowState = OlWindowState.olNormalWindow;
		}

		event InspectorEvents_10_ActivateEventHandler InspectorEvents_10_Event.Activate {
			add { activate10 += value; }
			remove { activate10 -= value; }
		}

		event InspectorEvents_10_DeactivateEventHandler InspectorEvents_10_Event.Deactivate {
			add { deactivate += value; }
			remove { deactivate -= value; }
		}

		event InspectorEvents_10_CloseEventHandler InspectorEvents_10_Event.Close {
			add { close += value; }
			remove { close -= value; }
		}

		// The MailItem.
		public object CurrentItem { get; private set; }

		// The Word document of the editor.
		public object WordEditor { get; private set; }

		public OlEditorType EditorType {
			get { return OlEditorType.olEditorWord; }
		}

		public OlWindowState WindowState { get; set; }

		// Read by reflection: the handle of the Form, 0 without one.
		public int Hwnd {
			get { return Form != null && Form.IsHandleCreated ? Form.Handle.ToInt32( ) : 0; }
		}

		public bool IsWordMail( ) {
			return true;
		}

		// Makes this the active inspector and its document Word's active one; raises Deactivate on
		// the inspector that was active, then Activate.
		public void Activate( ) {
			Inspector previous = application.Active;
			if ( previous == this ) {
				return;
			}
			if ( previous != null ) {
				previous.RaiseDeactivate( );
			}
			application.Active = this;
			( (Word.Document)WordEditor ).ActiveWindow.Activate( );
			if ( activate10 != null ) {
				activate10( );
			}
		}

		// Stand-in: closes the inspector: its Close event, then it leaves Inspectors and Word's
		// documents. The host closes its Form.
		public void Close( ) {
			if ( closed ) {
				return;
			}
			closed = true;
			if ( application.Active == this ) {
				RaiseDeactivate( );
				application.Active = null;
			}
			if ( close != null ) {
				close( );
			}
			application.Inspectors.Remove( this );
			var document = (Word.Document)WordEditor;
			document.Application.Closed( document );
		}

		private void RaiseDeactivate( ) {
			if ( deactivate != null ) {
				deactivate( );
			}
		}
	}

	public interface ItemEvents_10_Event {

		event ItemEvents_10_BeforeAutoSaveEventHandler BeforeAutoSave;

		event ItemEvents_10_WriteEventHandler Write;

		event ItemEvents_10_AfterWriteEventHandler AfterWrite;
	}

	// A new mail. Its events are reached by casting to ItemEvents_10_Event.
	public class MailItem : ItemEvents_10_Event {

		private readonly Application application;

		private ItemEvents_10_BeforeAutoSaveEventHandler beforeAutoSave;

		private ItemEvents_10_WriteEventHandler write;

		private ItemEvents_10_AfterWriteEventHandler afterWrite;

		internal MailItem( Application application ) {
			this.application = application;
		}

		event ItemEvents_10_BeforeAutoSaveEventHandler ItemEvents_10_Event.BeforeAutoSave {
			add { beforeAutoSave += value; }
			remove { beforeAutoSave -= value; }
		}

		event ItemEvents_10_WriteEventHandler ItemEvents_10_Event.Write {
			add { write += value; }
			remove { write -= value; }
		}

		event ItemEvents_10_AfterWriteEventHandler ItemEvents_10_Event.AfterWrite {
			add { afterWrite += value; }
			remove { afterWrite -= value; }
		}

		internal Inspector Inspector { get; set; }

		public Inspector GetInspector {
			get { return Inspector; }
		}

		// The folder the item is in: Drafts.
		public object Parent {
			get { return application.Drafts; }
		}

		// Null: a new mail was not received.
		public string ReceivedByEntryID {
			get { return null; }
		}

		// Stand-in: the user saves: Write, then AfterWrite unless a handler cancelled. False when cancelled.
		public bool Save( ) {
			bool cancel = false;
			if ( write != null ) {
				write( ref cancel );
			}
			if ( cancel ) {
				return false;
			}
			if ( afterWrite != null ) {
				afterWrite( );
			}
			return true;
		}

		// Stand-in: Outlook's timed save: BeforeAutoSave, then Save unless cancelled.
		public bool AutoSave( ) {
			bool cancel = false;
			if ( beforeAutoSave != null ) {
				beforeAutoSave( ref cancel );
			}
			return !cancel && Save( );
		}

		// Stand-in: the user sends: the application's ItemSend, then the inspector closes unless a
		// handler cancelled. False when cancelled (the host then keeps its Form).
		public bool Send( ) {
			if ( application.RaiseItemSend( this ) ) {
				return false;
			}
			Inspector.Close( );
			return true;
		}
	}

	public class NameSpace {

		private readonly Application application;

		internal NameSpace( Application application ) {
			this.application = application;
		}

		public MAPIFolder GetDefaultFolder( OlDefaultFolders FolderType ) {
			return application.Drafts;
		}
	}

	public class MAPIFolder {

		internal MAPIFolder( string name ) {
			Name = name;
		}

		public string Name { get; private set; }
	}

	public class Folder : MAPIFolder {

		internal Folder( string name ) : base( name ) {
		}
	}
}
