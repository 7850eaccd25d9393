// The example that plays Word for the library: a document window with the add-in's buttons, Word's own (save, AutoRecover, close), the document view, its right-click menu and the task panes.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

using BradaRel.forms;

using Microsoft.Office.Core;
using Microsoft.Office.Tools;

using Word = Microsoft.Office.Interop.Word;

namespace WordHost {

	public class DocumentWindow : EditorWindow {


		private readonly Host host;

		private readonly Dictionary<string, ToolStripButton> buttons = new Dictionary<string, ToolStripButton>( );

		// The add-in's buttons that ask whether they are enabled.
		private readonly Dictionary<ToolStripButton, Func<bool>> enabledWhen = new Dictionary<ToolStripButton, Func<bool>>( );

		private bool closed;

		internal DocumentWindow( Host host, Word.Window window ) : base( window.Document ) {

			this.host = host;
			Window = window;

			// Docked from the last: Word's bar on top, the add-in's below it, the panes at the right
			// of the document.
			Form.Controls.Add( Editor );
			Form.Controls.Add( BuildAddInBar( ) );
			Form.Controls.Add( BuildWordBar( ) );
			Form.HandleCreated += ( sender, e ) => Window.Hwnd = Form.Handle.ToInt32( );
			Form.Activated += ( sender, e ) => Window.Activate( );
			Form.FormClosing += ( sender, e ) => CloseDocument( );
			Window.Form = Form;
			RefreshRibbon( );
			RefreshIfDirty( );
		}

		public Word.Window Window { get; private set; }

		// The buttons by id: the add-in's (btnCheck, btnClear, btnSaveWithMarkings, btnPanel,
		// btnStartMeetlat, btnStopMeetlat, btnMeetlatResults, btnWordList, btnAbout, btnDiagnostics, btnConnection)
		// and Word's (Save, SaveAs, AutoRecover, Close).
		public IDictionary<string, ToolStripButton> Buttons {
			get { return buttons; }
		}

		// Word's AutoRecover interval in minutes (Options.SaveInterval).
		public NumericTextBox AutoRecoverMinutes { get; private set; }

		// Asks the add-in's buttons their state again.
		public override void RefreshRibbon( ) {

			foreach ( var pair in enabledWhen ) {

				pair.Key.Enabled = Ask( pair.Value );
			}
			buttons["btnPanel"].Checked = Ask( host.AddIn.PanelPressed );
		}

		// Redraws the document and the title (the name changes with Save As).
		public override void RefreshIfDirty( ) {

			base.RefreshIfDirty( );
			if ( !closed && Form.Text != Document.Name + " - Word" ) {

				Form.Text = Document.Name + " - Word";
			}
		}

		private ToolStrip BuildAddInBar( ) {

			var bar = new ToolStrip( );
			bar.GripStyle = ToolStripGripStyle.Hidden;
			bar.Dock = DockStyle.Top;
			WordAddIn addIn = host.AddIn;
			AddButton( bar, "btnCheck", "Check", control => addIn.Check( control ), addIn.CheckEnabled );
			AddButton( bar, "btnClear", "Clear markings", addIn.ClearMarkings, null );
			AddButton( bar, "btnSaveWithMarkings", "Save with markings", addIn.SaveWithMarkings, null );
			AddButton( bar, "btnPanel", "Panel", control => addIn.TogglePanel( control, !buttons["btnPanel"].Checked ), null );
			AddButton( bar, "btnStartMeetlat", "Start questionnaire", addIn.StartQuestionnaire, addIn.QuestionnaireEnabled );
			AddButton( bar, "btnStopMeetlat", "Stop questionnaire", addIn.StopQuestionnaire, addIn.QuestionnaireEnabled );
			AddButton( bar, "btnMeetlatResults", "Questionnaire results", addIn.ShowQuestionnaireResults, addIn.QuestionnaireEnabled );
			AddButton( bar, "btnWordList", "My word list", control => addIn.ShowMyWordList( control ), null );
			AddButton( bar, "btnAbout", "About", control => addIn.ShowAbout( control, false ), null );
			AddButton( bar, "btnDiagnostics", "Diagnostics", control => addIn.ShowAbout( control, true ), null );
			AddButton( bar, "btnConnection", "Connection check", addIn.ShowConnectionCheck, null );
			return bar;
		}

		// Word's own: save, Save As, AutoRecover now and its interval, close.
		private ToolStrip BuildWordBar( ) {

			var bar = new ToolStrip( );
			bar.GripStyle = ToolStripGripStyle.Hidden;
			bar.Dock = DockStyle.Top;
			AddButton( bar, "Save", "Save", control => Document.Save( ), null );
			AddButton( bar, "SaveAs", "Save as", control => host.Word.Dialogs[Word.WdWordDialog.wdDialogFileSaveAs].Show( ), null );
			AddButton( bar, "AutoRecover", "AutoRecover now", control => host.Word.AutoRecover( ), null );
			bar.Items.Add( new ToolStripLabel( "AutoRecover every" ) );
			AutoRecoverMinutes = new NumericTextBox( );
			AutoRecoverMinutes.Width = 40;
			AutoRecoverMinutes.Text = host.Word.Options.SaveInterval.ToString( );
			AutoRecoverMinutes.TextChanged += ( sender, e ) => {
				int minutes;
				if ( int.TryParse( AutoRecoverMinutes.Text, out minutes ) ) {
					host.Word.Options.SaveInterval = minutes;
				}
			};
			bar.Items.Add( new ToolStripControlHost( AutoRecoverMinutes ) );
			bar.Items.Add( new ToolStripLabel( "min" ) );
			AddButton( bar, "Close", "Close", control => Form.Close( ), null );
			return bar;
		}

		// A click acts on this window's document, so the window is made active first; what the
		// action throws is reported, as Office ignores it.
		private void AddButton( ToolStrip bar, string id, string label, Action<IRibbonControl> action, Func<bool> enabled ) {

			var button = new ToolStripButton( label );
			button.Name = id;
			button.Click += ( sender, e ) => {
				try {
					Window.Activate( );
					action( new RibbonControl( id, string.Empty, Window ) );
				}
				catch ( Exception ex ) {
					Console.Error.WriteLine( "WordHost: " + id + " failed: " + ex );
				}
				host.RefreshIfInvalidated( );
			};
			buttons[id] = button;
			if ( enabled != null ) {

				enabledWhen[button] = enabled;
			}
			bar.Items.Add( button );
		}

		// A state callback that throws counts as false, as Office takes it.
		private static bool Ask( Func<bool> callback ) {

			try {

				return callback( );
			}
			catch ( Exception e ) {

				Console.Error.WriteLine( "WordHost: " + e.Message );
				return false;
			}
		}

		private void CloseDocument( ) {

			if ( !closed ) {

				closed = true;
				Document.Close( );
			}
		}

		// The add-in's entries (customUI menu XML, none without a check), then a separator.
		protected override void AddAddInEntries( ToolStripItemCollection items, List<ToolStripItem> entries ) {

			string content = null;
			try {

				content = host.AddIn.ContextMenuContent( );
			}
			catch ( Exception e ) {

				Console.Error.WriteLine( "WordHost: the right-click menu failed: " + e );
			}
			if ( content != null ) {

				var xml = new XmlDocument( );
				xml.LoadXml( content );
				CustomUIMenu.AddItems( items, xml.DocumentElement, element => {
					host.AddIn.ContextMenuAction( element.GetAttribute( "onAction" ), element.GetAttribute( "tag" ) );
					host.RefreshIfInvalidated( );
				} );
				foreach ( ToolStripItem item in items ) {

					entries.Add( item );
				}
				items.Add( new ToolStripSeparator( ) );
			}
		}
	}
}
