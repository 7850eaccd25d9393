// Stand-in of Word's document (Microsoft.Office.Interop.Word.Document): the mail text with per-character formatting and live ranges.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Microsoft.Office.Interop.Word {

	// The formatting of one character (stand-in only, for a host that draws the text).
	public struct CharacterFormat {

		public static readonly CharacterFormat Plain = new CharacterFormat( WdUnderline.wdUnderlineNone, WdColor.wdColorAutomatic, WdColorIndex.wdAuto );

		public CharacterFormat( WdUnderline underline, WdColor underlineColor, WdColorIndex highlight ) {
			Underline = underline;
			UnderlineColor = underlineColor;
			Highlight = highlight;
		}

		public WdUnderline Underline { get; internal set; }

		public WdColor UnderlineColor { get; internal set; }

		public WdColorIndex Highlight { get; internal set; }
	}

	public class Document {

		// What Word answers for a property whose value differs over the range.
		internal const int Undefined = 9999999;

		internal readonly object Sync = new object( );

		private readonly StringBuilder text = new StringBuilder( );

		private readonly List<CharacterFormat> formats = new List<CharacterFormat>( );

		private readonly List<global::System.WeakReference<Range>> ranges = new List<global::System.WeakReference<Range>>( );

		private int pruneAt = 256;

		private bool isProtected;

		// Stand-in: a document of the application holding the text; line ends become Word's "\r" and
		// the text ends with a paragraph mark, as Word's does.
		public Document( Application application, string fullName, string text ) {
			Application = application;
			FullName = fullName;
			string body = ( text ?? string.Empty ).Replace( "\r\n", "\r" ).Replace( '\n', '\r' );
			if ( !body.EndsWith( "\r" ) ) {
				body += "\r";
			}
			this.text.Append( body );
			for ( int i = 0; i < body.Length; i++ ) {
				formats.Add( CharacterFormat.Plain );
			}
			BuiltInDocumentProperties = new Microsoft.Office.Core.DocumentProperties( );
			CustomDocumentProperties = new Microsoft.Office.Core.DocumentProperties( );
			ActiveWindow = new Window( this );
			Saved = true;
			application.Documents.Add( this );
			application.Windows.Add( ActiveWindow );
		}

		// Stand-in: raised after any change of the text or its formatting (on the thread that made it).
		public event global::System.EventHandler Changed;

		public Application Application { get; private set; }

		public Window ActiveWindow { get; private set; }

		public string FullName { get; private set; }

		public string Name {
			get {
				int slash = FullName.LastIndexOfAny( new[] { '/', '\\' } );
				return FullName.Substring( slash + 1 );
			}
		}

		// The folder of the file, empty while the document was never saved.
		public string Path {
			get {
				int slash = FullName.LastIndexOfAny( new[] { '/', '\\' } );
				return slash < 0 ? string.Empty : FullName.Substring( 0, slash );
			}
		}

		public bool AutoSaveOn { get; set; }

		// False after any change.
		public bool Saved { get; set; }

		public Microsoft.Office.Core.DocumentProperties BuiltInDocumentProperties { get; private set; }

		public Microsoft.Office.Core.DocumentProperties CustomDocumentProperties { get; private set; }

		public Range Content {
			get { return new Range( this, 0, Length ); }
		}

		public Words Words {
			get { return Content.Words; }
		}

		internal int Length {
			get { lock ( Sync ) { return text.Length; } }
		}

		public Range Range( ) {
			return Content;
		}

		public Range Range( int Start, int End ) {
			if ( Start < 0 || End < 0 ) {
				throw new COMException( "The value is out of range." );
			}
			int length = Length;
			Start = global::System.Math.Min( Start, length );
			End = global::System.Math.Min( End, length );
			if ( Start > End ) {
				int swap = Start;
				Start = End;
				End = swap;
			}
			return new Range( this, Start, End );
		}

		public Range Range( ref object Start, ref object End ) {
			return Range( Start == null ? 0 : global::System.Convert.ToInt32( Start ), End == null ? Length : global::System.Convert.ToInt32( End ) );
		}

		public void Protect( WdProtectionType Type, ref object NoReset, ref object Password, ref object UseIRM, ref object EnforceStyleLock ) {
			if ( isProtected ) {
				throw new COMException( "The document is already protected." );
			}
			isProtected = true;
		}

		public void Unprotect( ref object Password ) {
			if ( !isProtected ) {
				throw new COMException( "The document is not protected." );
			}
			isProtected = false;
		}

		// A document never saved shows the Save As dialog; otherwise DocumentBeforeSave, then the
		// file is written (see WordFile) and the document counts as saved.
		public void Save( ) {
			if ( Path == string.Empty ) {
				Application.Dialogs[WdWordDialog.wdDialogFileSaveAs].Show( );
				return;
			}
			if ( Application.RaiseDocumentBeforeSave( this, false ) ) {
				WordFile.Write( this, FullName );
				Saved = true;
			}
		}

		// The document and its window are gone and the next window, if any, is active;
		// DocumentChange follows, as in Word. Unsaved changes are dropped.
		public void Close( object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null ) {
			bool wasActive = Application.ActiveWindowOrNull == ActiveWindow;
			Application.Closed( this );
			if ( wasActive ) {
				Window next = null;
				foreach ( Window window in Application.Windows ) {
					next = window;
				}
				if ( next != null ) {
					next.Activate( );
				}
				else {
					Application.Activated( null );
				}
			}
		}

		// Save As: DocumentBeforeSave with SaveAsUI, then the file is written and the document
		// takes its name.
		internal bool SaveAs( string fileName ) {
			if ( !Application.RaiseDocumentBeforeSave( this, true ) ) {
				return false;
			}
			WordFile.Write( this, fileName );
			FullName = fileName;
			Saved = true;
			return true;
		}

		// An AutoRecover copy: DocumentBeforeSave, then the copy is written; the document stays as
		// it is (unsaved).
		internal void SaveCopy( string fileName ) {
			if ( Application.RaiseDocumentBeforeSave( this, false ) ) {
				WordFile.Write( this, fileName );
			}
		}

		// Stand-in: the formatting of the character at a position.
		public CharacterFormat GetCharacterFormat( int position ) {
			lock ( Sync ) {
				return position >= 0 && position < formats.Count ? formats[position] : CharacterFormat.Plain;
			}
		}

		internal void Track( Range range ) {
			lock ( Sync ) {
				if ( ranges.Count >= pruneAt ) {
					Range alive;
					ranges.RemoveAll( r => !r.TryGetTarget( out alive ) );
					pruneAt = global::System.Math.Max( 256, ranges.Count * 2 );
				}
				ranges.Add( new global::System.WeakReference<Range>( range ) );
			}
		}

		internal string GetText( int start, int end ) {
			lock ( Sync ) {
				return text.ToString( start, end - start );
			}
		}

		internal void CheckWritable( ) {
			if ( isProtected ) {
				throw new COMException( "This method or property is not available because the document is locked for editing." );
			}
		}

		// Replaces [start, end) by the new text and moves every live range as Word does; the editing
		// range (if any) then spans the new text. The final paragraph mark stays.
		internal void Replace( Range editing, int start, int end, string newText ) {
			CheckWritable( );
			newText = ( newText ?? string.Empty ).Replace( "\r\n", "\r" ).Replace( '\n', '\r' );
			lock ( Sync ) {
				int last = text.Length - 1;
				end = global::System.Math.Min( end, last );
				start = global::System.Math.Min( start, end );
				int count = newText.Length;
				CharacterFormat format = start < end ? formats[start] : ( start > 0 ? formats[start - 1] : formats[0] );
				text.Remove( start, end - start );
				text.Insert( start, newText );
				formats.RemoveRange( start, end - start );
				for ( int i = 0; i < count; i++ ) {
					formats.Insert( start, format );
				}
				int delta = count - ( end - start );
				foreach ( var reference in ranges ) {
					Range range;
					if ( !reference.TryGetTarget( out range ) || range == editing ) {
						continue;
					}
					if ( start == end ) {
						// An insertion: text typed at a range's end stays outside it, text at its
						// start pushes it along.
						bool collapsed = range.start == range.end;
						if ( range.start >= start && !( collapsed && range.start == start ) ) {
							range.start += delta;
						}
						if ( range.end > start ) {
							range.end += delta;
						}
					}
					else {
						range.start = MovePosition( range.start, start, end, count );
						range.end = MovePosition( range.end, start, end, count );
					}
				}
				if ( editing != null ) {
					editing.start = start;
					editing.end = start + count;
				}
			}
			OnChanged( );
		}

		private static int MovePosition( int position, int start, int end, int count ) {
			if ( position <= start ) {
				return position;
			}
			if ( position >= end ) {
				return position + count - ( end - start );
			}
			return start + global::System.Math.Min( position - start, count );
		}

		internal CharacterFormat FormatAt( int start, int end ) {
			lock ( Sync ) {
				if ( formats.Count == 0 ) {
					return CharacterFormat.Plain;
				}
				if ( start >= end ) {
					return formats[global::System.Math.Min( start, formats.Count - 1 )];
				}
				return formats[start];
			}
		}

		// The value of one format property over [start, end), or Undefined when it differs.
		internal int ReadFormat( int start, int end, global::System.Func<CharacterFormat, int> property ) {
			lock ( Sync ) {
				if ( start >= end ) {
					return property( FormatAt( start, end ) );
				}
				int value = property( formats[start] );
				for ( int i = start + 1; i < end; i++ ) {
					if ( property( formats[i] ) != value ) {
						return Undefined;
					}
				}
				return value;
			}
		}

		internal void WriteFormat( int start, int end, global::System.Func<CharacterFormat, CharacterFormat> change ) {
			CheckWritable( );
			lock ( Sync ) {
				for ( int i = start; i < end && i < formats.Count; i++ ) {
					formats[i] = change( formats[i] );
				}
			}
			OnChanged( );
		}

		internal bool MatchesAt( int position, global::System.Func<CharacterFormat, bool> condition ) {
			lock ( Sync ) {
				return condition( formats[position] );
			}
		}

		// Word's words over the whole text: a run of letters (with apostrophes) or one punctuation
		// mark, each with its trailing spaces; a run of leading spaces and each paragraph mark apart.
		internal List<int[]> SplitWords( ) {
			lock ( Sync ) {
				var words = new List<int[]>( );
				int length = text.Length;
				int i = 0;
				while ( i < length ) {
					int start = i;
					char c = text[i];
					if ( IsBreak( c ) ) {
						i++;
						words.Add( new[] { start, i } );
						continue;
					}
					if ( IsSpace( c ) ) {
						while ( i < length && IsSpace( text[i] ) ) {
							i++;
						}
						words.Add( new[] { start, i } );
						continue;
					}
					if ( IsWordChar( c ) ) {
						while ( i < length && IsWordChar( text[i] ) ) {
							i++;
						}
					}
					else {
						i++;
					}
					while ( i < length && IsSpace( text[i] ) ) {
						i++;
					}
					words.Add( new[] { start, i } );
				}
				return words;
			}
		}

		private static bool IsBreak( char c ) {
			return c == '\r' || c == '\n' || c == '\v' || c == '\f' || c == '\a';
		}

		private static bool IsSpace( char c ) {
			return c == ' ' || c == '\t' || c == '\u00A0';
		}

		private static bool IsWordChar( char c ) {
			return char.IsLetterOrDigit( c ) || c == '\'' || c == '\u2019' || c == '_'
				|| char.GetUnicodeCategory( c ) == global::System.Globalization.UnicodeCategory.NonSpacingMark;
		}

		private void OnChanged( ) {
			Saved = false;
			var changed = Changed;
			if ( changed != null ) {
				changed( this, global::System.EventArgs.Empty );
			}
		}
	}
}
