// Stand-in of Word's built-in dialogs (Microsoft.Office.Interop.Word): the Save As dialog, shown as a small form with the file name.
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Word {

	public class Dialogs {

		private readonly Application application;

		internal Dialogs( Application application ) {
			this.application = application;
		}

		// As in Word, each access gives the dialog set up afresh for the active document.
		public Dialog this[WdWordDialog Index] {
			get { return new Dialog( application ); }
		}
	}

	// The Save As dialog. Name starts as the active document's name (".rtf" added when it has no
	// extension); Show lets the user change it and saves the document under it, like Word's Save
	// As: -1 when saved, 0 when cancelled.
	public class Dialog {

		private readonly Application application;

		internal Dialog( Application application ) {
			this.application = application;
			string name = application.ActiveDocument.Name;
			Name = global::System.IO.Path.HasExtension( name ) ? name : name + ".rtf";
		}

		// Read and set by reflection.
		public string Name { get; set; }

		public int Show( object TimeOut = null ) {
			Document document = application.ActiveDocument;
			using ( var form = new SaveAsForm( Name ) ) {
				if ( form.ShowDialog( ) != DialogResult.OK ) {
					return 0;
				}
				Name = form.FileName.Text.Trim( );
			}
			string fileName = Name;
			if ( !global::System.IO.Path.IsPathRooted( fileName ) ) {
				string folder = document.Path != string.Empty ? document.Path : global::System.Environment.CurrentDirectory;
				fileName = global::System.IO.Path.Combine( folder, fileName );
			}
			if ( !global::System.IO.Path.HasExtension( fileName ) ) {
				fileName += ".rtf";
			}
			return document.SaveAs( fileName ) ? -1 : 0;
		}
	}

	// The Save As dialog's window: the file name, Save and Cancel.
	public class SaveAsForm : Form {

		public SaveAsForm( string name ) {
			Text = "Save As";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new global::System.Drawing.Size( 420, 90 );
			var label = new Label { Text = "File name:", Left = 10, Top = 14, Width = 80 };
			FileName = new TextBox { Text = name, Left = 90, Top = 10, Width = 320 };
			SaveButton = new Button { Text = "Save", Left = 240, Top = 50, Width = 80, DialogResult = DialogResult.OK };
			var cancel = new Button { Text = "Cancel", Left = 330, Top = 50, Width = 80, DialogResult = DialogResult.Cancel };
			Controls.AddRange( new Control[] { label, FileName, SaveButton, cancel } );
			AcceptButton = SaveButton;
			CancelButton = cancel;
		}

		public TextBox FileName { get; private set; }

		public Button SaveButton { get; private set; }
	}
}
