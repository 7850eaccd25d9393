// Stand-in of Word's document view (part of the Word stand-in, drawn by a host): a RichTextBox kept equal to the Word document with its markings.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Word {

	// Shows the document's text ("\r" as "\n", without the final paragraph mark, so positions are
	// the same) and formatting; typing goes to the document through Range.Text, caret moves through
	// Selection.SetRange.
	public class WordEditor : RichTextBox {

		private readonly Document document;

		private readonly global::System.Drawing.Font underlined;

		// The text shown, as last synchronised with the document.
		private string shown = string.Empty;

		// The formatting shown per character; null where not known.
		private List<CharacterFormat?> applied = new List<CharacterFormat?>( );

		// Set while the editor is changed from the document, so that it is not written back.
		private bool syncing;

		private volatile bool dirty = true;

		public WordEditor( Document document ) {

			this.document = document;
			HideSelection = false;
			DetectUrls = false;
			// Mono (libgdiplus) drew no underline at 11 points.
			Font = new global::System.Drawing.Font( FontFamily.GenericSansSerif, 12f );
			underlined = new global::System.Drawing.Font( Font, FontStyle.Underline );
			// May come from any thread: the next turn of the loop redraws.
			document.Changed += ( sender, e ) => dirty = true;
		}

		// Sets Word's selection to the editor's.
		public void PushSelection( ) {

			try {

				document.ActiveWindow.Selection.SetRange( SelectionStart, SelectionStart + SelectionLength );
			}
			catch ( Exception e ) {

				// Office ignores what an add-in's event handler throws.
				Console.Error.WriteLine( "Word: WindowSelectionChange failed: " + e );
			}
		}

		// Redraws from the document when it changed (not while Word's screen updating is off), and
		// shows Word's selection.
		public void RefreshIfDirty( ) {

			if ( IsDisposed || !document.Application.ScreenUpdating ) {

				return;
			}
			syncing = true;
			try {

				if ( dirty ) {

					dirty = false;
					string text = DocumentText( );
					if ( text != shown || text != Text ) {

						Text = text;
						shown = text;
						applied = new List<CharacterFormat?>( new CharacterFormat?[text.Length] );
					}
					ApplyFormats( );
				}
				Selection selection = document.ActiveWindow.Selection;
				int start = Math.Min( selection.Start, shown.Length );
				int end = Math.Min( selection.End, shown.Length );
				if ( SelectionStart != start || SelectionLength != end - start ) {

					Select( start, end - start );
				}
			}
			finally {

				syncing = false;
			}
		}

		// The user's edit goes to the document: the changed span is found by comparing with the text
		// shown before (the text after the caret counts as unchanged).
		protected override void OnTextChanged( EventArgs e ) {

			base.OnTextChanged( e );
			string now = Text;
			if ( syncing || now == shown ) {

				return;
			}
			string before = shown;
			int common = Math.Min( before.Length, now.Length );
			int suffix = 0;
			int limit = Math.Min( common, now.Length - SelectionStart );
			while ( suffix < limit && before[before.Length - 1 - suffix] == now[now.Length - 1 - suffix] ) {

				suffix++;
			}
			int prefix = 0;
			while ( prefix < common - suffix && before[prefix] == now[prefix] ) {

				prefix++;
			}
			while ( suffix < common - prefix && before[before.Length - 1 - suffix] == now[now.Length - 1 - suffix] ) {

				suffix++;
			}
			int end = before.Length - suffix;
			string inserted = now.Substring( prefix, now.Length - suffix - prefix );
			shown = now;
			applied.RemoveRange( prefix, end - prefix );
			applied.InsertRange( prefix, new CharacterFormat?[inserted.Length] );
			try {

				document.Range( prefix, end ).Text = inserted;
			}
			catch ( COMException ) {

				// Protected: the next redraw puts the document's text back.
				shown = before;
				applied = new List<CharacterFormat?>( new CharacterFormat?[before.Length] );
				dirty = true;
			}
			PushSelection( );
		}

		protected override void OnSelectionChanged( EventArgs e ) {

			base.OnSelectionChanged( e );
			if ( !syncing && Text == shown ) {

				PushSelection( );
			}
		}

		protected override void OnMouseUp( MouseEventArgs mevent ) {

			base.OnMouseUp( mevent );
			if ( !syncing && Text == shown ) {

				PushSelection( );
			}
		}

		protected override void OnKeyUp( KeyEventArgs e ) {

			base.OnKeyUp( e );
			if ( !syncing && Text == shown ) {

				PushSelection( );
			}
		}

		private string DocumentText( ) {

			string text = document.Content.Text ?? string.Empty;
			if ( text.EndsWith( "\r" ) ) {

				text = text.Substring( 0, text.Length - 1 );
			}
			return text.Replace( '\r', '\n' ).Replace( '\v', '\n' );
		}

		// Draws each run of characters whose formatting changed: underline in the underline colour,
		// the font colour, the highlight as background.
		private void ApplyFormats( ) {

			int length = shown.Length;
			int i = 0;
			while ( i < length ) {

				CharacterFormat format = document.GetCharacterFormat( i );
				if ( format.Equals( applied[i] ) ) {

					i++;
					continue;
				}
				int j = i + 1;
				while ( j < length && document.GetCharacterFormat( j ).Equals( format ) && !format.Equals( applied[j] ) ) {

					j++;
				}
				Select( i, j - i );
				bool underline = format.Underline != WdUnderline.wdUnderlineNone;
				SelectionFont = underline ? underlined : Font;
				SelectionColor = underline && format.UnderlineColor != WdColor.wdColorAutomatic ? ToColor( format.UnderlineColor ) : ForeColor;
				SetSelectionBackColor( format.Highlight == WdColorIndex.wdAuto ? Color.Empty : HighlightColor( format.Highlight ) );
				for ( int k = i; k < j; k++ ) {

					applied[k] = format;
				}
				i = j;
			}
		}

		// Mono's SelectionBackColor only keeps the value; there its document's FormatText draws it.
		private void SetSelectionBackColor( Color color ) {

			SelectionBackColor = color.IsEmpty ? BackColor : color;
			if ( Type.GetType( "Mono.Runtime" ) == null ) {

				return;
			}
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
			object text = typeof( TextBoxBase ).GetField( "document", flags ).GetValue( this );
			Type type = text.GetType( );
			object start = type.GetField( "selection_start", flags ).GetValue( text );
			object end = type.GetField( "selection_end", flags ).GetValue( text );
			Type marker = start.GetType( );
			FieldInfo line = marker.GetField( "line", flags );
			FieldInfo pos = marker.GetField( "pos", flags );
			Type specified = type.Assembly.GetType( "System.Windows.Forms.FormatSpecified" );
			MethodInfo format = type.GetMethod( "FormatText", flags, null,
				new[] { line.FieldType, typeof( int ), line.FieldType, typeof( int ), typeof( global::System.Drawing.Font ), typeof( Color ), typeof( Color ), specified }, null );
			format.Invoke( text, new object[] {
				line.GetValue( start ), (int)pos.GetValue( start ) + 1, line.GetValue( end ), (int)pos.GetValue( end ) + 1,
				null, Color.Empty, color, Enum.Parse( specified, "BackColor" ) } );
		}

		// WdColor is R + G*256 + B*65536.
		private static Color ToColor( WdColor color ) {

			int value = (int)color;
			return Color.FromArgb( value & 0xFF, ( value >> 8 ) & 0xFF, ( value >> 16 ) & 0xFF );
		}

		private static Color HighlightColor( WdColorIndex index ) {

			WdColor color;
			if ( WordFile.TryGetColor( index, out color ) ) {

				return ToColor( color );
			}
			return Color.Yellow;
		}
	}
}
