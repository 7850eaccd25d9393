// Stand-in of Word's Range, Find, Font and Words (Microsoft.Office.Interop.Word): live spans of the document text.
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word {

	public class Range {

		// Moved by the document on every edit.
		internal int start;

		internal int end;

		private Find find;

		internal Range( Document document, int start, int end ) {
			Document = document;
			this.start = start;
			this.end = end;
			document.Track( this );
		}

		public Document Document { get; private set; }

		public int Start {
			get { return start; }
		}

		public int End {
			get { return end; }
		}

		// Null for an empty range, as Word gives.
		public string Text {
			get {
				lock ( Document.Sync ) {
					return start == end ? null : Document.GetText( start, end );
				}
			}
			set {
				Document.Replace( this, start, end, value );
			}
		}

		public Range Duplicate {
			get { return new Range( Document, start, end ); }
		}

		public Font Font {
			get { return new Font( this ); }
		}

		public Find Find {
			get {
				if ( find == null ) {
					find = new Find( this );
				}
				return find;
			}
		}

		public WdColorIndex HighlightColorIndex {
			get { return (WdColorIndex)Document.ReadFormat( start, end, f => (int)f.Highlight ); }
			set { Document.WriteFormat( start, end, f => { f.Highlight = value; return f; } ); }
		}

		public WdUnderline Underline {
			get { return (WdUnderline)Document.ReadFormat( start, end, f => (int)f.Underline ); }
			set { Document.WriteFormat( start, end, f => { f.Underline = value; return f; } ); }
		}

		// The words the range touches, cut at its ends; an empty range gives the word it stands in.
		public Words Words {
			get {
				var spans = new List<int[]>( );
				List<int[]> all = Document.SplitWords( );
				lock ( Document.Sync ) {
					if ( start == end ) {
						int[] word = all.Find( w => w[0] <= start && start < w[1] ) ?? ( all.Count > 0 ? all[all.Count - 1] : null );
						if ( word != null ) {
							spans.Add( word );
						}
					}
					else {
						foreach ( int[] w in all ) {
							if ( w[0] < end && w[1] > start ) {
								spans.Add( new[] { global::System.Math.Max( w[0], start ), global::System.Math.Min( w[1], end ) } );
							}
						}
					}
				}
				return new Words( Document, spans );
			}
		}

		public Hyperlinks Hyperlinks {
			get { return new Hyperlinks( ); }
		}

		public Tables Tables {
			get { return new Tables( ); }
		}

		public Revisions Revisions {
			get { return new Revisions( ); }
		}

		public Comments Comments {
			get { return new Comments( ); }
		}

		public ListFormat ListFormat {
			get { return new ListFormat( ); }
		}

		public void Collapse( object Direction = null ) {
			lock ( Document.Sync ) {
				if ( Direction != null && global::System.Convert.ToInt32( Direction ) == (int)WdCollapseDirection.wdCollapseEnd ) {
					start = end;
				}
				else {
					end = start;
				}
			}
		}

		/// <summary>
		/// Unit is read only as wdWord or, for anything else, one character, and a Count below one
		/// moves nothing; Word moves the end backwards for a negative Count and also steps by
		/// sentences, paragraphs and other units.
		/// </summary>
		public int MoveEnd( object Unit = null, object Count = null ) {
			int count = Count == null ? 1 : global::System.Convert.ToInt32( Count );
			lock ( Document.Sync ) {
				int moved = 0;
				for ( ; moved < count; moved++ ) {
					Range next = Next( Unit );
					if ( next == null ) {
						break;
					}
					end = next.end;
				}
				return moved;
			}
		}

		// The unit after the range, or null at the end of the document.
		public Range Next( object Unit = null, object Count = null ) {
			int count = Count == null ? 1 : global::System.Convert.ToInt32( Count );
			lock ( Document.Sync ) {
				int[] span = new[] { start, end };
				for ( int i = 0; i < count && span != null; i++ ) {
					// Any unit other than wdWord steps one character, where Word would step a
					// whole sentence, paragraph or other unit.
					span = IsWord( Unit ) ? NextWord( span ) : ( span[1] < Document.Length ? new[] { span[1], span[1] + 1 } : null );
				}
				return span == null ? null : new Range( Document, span[0], span[1] );
			}
		}

		// The unit before the range, or null at the start of the document.
		public Range Previous( object Unit = null, object Count = null ) {
			int count = Count == null ? 1 : global::System.Convert.ToInt32( Count );
			lock ( Document.Sync ) {
				int[] span = new[] { start, end };
				for ( int i = 0; i < count && span != null; i++ ) {
					span = IsWord( Unit ) ? PreviousWord( span ) : ( span[0] > 0 ? new[] { span[0] - 1, span[0] } : null );
				}
				return span == null ? null : new Range( Document, span[0], span[1] );
			}
		}

		public bool InRange( Range Range ) {
			return Range != null && Range.Document == Document && start >= Range.start && end <= Range.end;
		}

		public bool IsEqual( Range Range ) {
			return Range != null && Range.Document == Document && start == Range.start && end == Range.end;
		}

		public void Select( ) {
			Document.ActiveWindow.Selection.SetRange( start, end );
		}

		/// <summary>
		/// Unit and Count are ignored and an empty range deletes nothing, whereas Word deletes
		/// units next to a collapsed range.
		/// </summary>
		public int Delete( object Unit = null, object Count = null ) {
			if ( start == end ) {
				return 0;
			}
			Document.Replace( this, start, end, string.Empty );
			return 1;
		}

		private static bool IsWord( object unit ) {
			return unit != null && global::System.Convert.ToInt32( unit ) == (int)WdUnits.wdWord;
		}

		private int[] NextWord( int[] span ) {
			List<int[]> words = Document.SplitWords( );
			int from = span[1];
			if ( span[0] == span[1] ) {
				int[] current = words.Find( w => w[0] <= from && from < w[1] );
				if ( current != null ) {
					from = current[1];
				}
			}
			return words.Find( w => w[0] >= from );
		}

		private int[] PreviousWord( int[] span ) {
			List<int[]> words = Document.SplitWords( );
			int to = span[0];
			if ( span[0] == span[1] ) {
				int[] current = words.Find( w => w[0] <= to && to < w[1] );
				if ( current != null ) {
					to = current[0];
				}
			}
			return words.FindLast( w => w[1] <= to );
		}
	}

	public class Font {

		// The range the font formats, or null for the font of a Find.
		private readonly Range range;

		internal WdUnderline? underline;

		internal Font( Range range ) {
			this.range = range;
		}

		public WdUnderline Underline {
			get {
				return range == null ? underline.GetValueOrDefault( ) : range.Underline;
			}
			set {
				if ( range == null ) {
					underline = value;
				}
				else {
					range.Underline = value;
				}
			}
		}

		/// <summary>
		/// This reads and writes through the range, so it works only for a range's font; the font
		/// of a Find has no range here, unlike Word, where Find.Font.UnderlineColor can be set.
		/// </summary>
		public WdColor UnderlineColor {
			get { return (WdColor)range.Document.ReadFormat( range.start, range.end, f => (int)f.UnderlineColor ); }
			set { range.Document.WriteFormat( range.start, range.end, f => { f.UnderlineColor = value; return f; } ); }
		}
	}

	// Searches the text or the formatting of its range; a hit moves the range onto it, and the next
	// Execute goes on after it up to the end of the range first searched.
	public class Find {

		private readonly Range range;

		private int scopeEnd;

		internal Find( Range range ) {
			this.range = range;
			Font = new Font( null );
			Highlight = Document.Undefined;
			Text = string.Empty;
		}

		public string Text { get; set; }

		public bool Format { get; set; }

		// 1 finds highlighted text, 0 text without highlight.
		public int Highlight { get; set; }

		public Font Font { get; private set; }

		public bool Found { get; private set; }

		/// <summary>
		/// Takes no arguments, unlike Word's Execute with its optional FindText, ReplaceWith,
		/// MatchCase and others, so nothing is replaced here.
		/// </summary>
		public bool Execute( ) {
			Document document = range.Document;
			bool byFormat = Format && ( Highlight == 0 || Highlight == 1 || Font.underline.HasValue );
			if ( byFormat ) {
				document.CheckWritable( );
			}
			lock ( document.Sync ) {
				int from;
				if ( Found ) {
					from = range.end;
				}
				else {
					from = range.start;
					scopeEnd = range.start == range.end ? document.Length : range.end;
				}
				int[] match = null;
				if ( !string.IsNullOrEmpty( Text ) ) {
					match = FindText( document, from, byFormat );
				}
				else if ( byFormat ) {
					match = FindFormat( document, from );
				}
				Found = match != null;
				if ( Found ) {
					range.start = match[0];
					range.end = match[1];
				}
				return Found;
			}
		}

		private int[] FindText( Document document, int from, bool byFormat ) {
			string text = document.GetText( 0, document.Length );
			int at = from;
			while ( at < scopeEnd ) {
				// Case is always ignored: there is no MatchCase here, while Word ignores case only
				// while MatchCase is false.
				int found = text.IndexOf( Text, at, scopeEnd - at, global::System.StringComparison.OrdinalIgnoreCase );
				if ( found < 0 ) {
					return null;
				}
				bool matches = true;
				for ( int i = found; byFormat && i < found + Text.Length; i++ ) {
					matches = matches && document.MatchesAt( i, Matches );
				}
				if ( matches ) {
					return new[] { found, found + Text.Length };
				}
				at = found + 1;
			}
			return null;
		}

		// The first run of characters that match and share the same formatting.
		private int[] FindFormat( Document document, int from ) {
			for ( int i = from; i < scopeEnd; i++ ) {
				CharacterFormat first = document.GetCharacterFormat( i );
				if ( !Matches( first ) ) {
					continue;
				}
				int j = i + 1;
				while ( j < scopeEnd ) {
					CharacterFormat next = document.GetCharacterFormat( j );
					if ( !Matches( next ) || next.Highlight != first.Highlight || next.Underline != first.Underline || next.UnderlineColor != first.UnderlineColor ) {
						break;
					}
					j++;
				}
				return new[] { i, j };
			}
			return null;
		}

		private bool Matches( CharacterFormat format ) {
			if ( Highlight == 1 && format.Highlight == WdColorIndex.wdAuto ) {
				return false;
			}
			if ( Highlight == 0 && format.Highlight != WdColorIndex.wdAuto ) {
				return false;
			}
			return !Font.underline.HasValue || format.Underline == Font.underline.Value;
		}
	}

	// Word's words of a range, 1-based.
	public class Words : IEnumerable<Range> {

		private readonly Document document;

		private readonly List<int[]> spans;

		internal Words( Document document, List<int[]> spans ) {
			this.document = document;
			this.spans = spans;
		}

		public int Count {
			get { return spans.Count; }
		}

		public Range First {
			get { return spans.Count > 0 ? this[1] : null; }
		}

		public Range Last {
			get { return spans.Count > 0 ? this[spans.Count] : null; }
		}

		public Range this[int index] {
			get {
				if ( index < 1 || index > spans.Count ) {
					throw new COMException( "The requested member of the collection does not exist." );
				}
				int[] span = spans[index - 1];
				return new Range( document, span[0], span[1] );
			}
		}

		public IEnumerator<Range> GetEnumerator( ) {
			for ( int i = 1; i <= spans.Count; i++ ) {
				yield return this[i];
			}
		}

		IEnumerator IEnumerable.GetEnumerator( ) {
			return GetEnumerator( );
		}
	}

	// The mail text has no hyperlinks, tables, revisions, comments or lists: these are empty.
	public class Hyperlinks : IEnumerable {

		public int Count {
			get { return 0; }
		}

		public IEnumerator GetEnumerator( ) {
			return new List<Hyperlink>( ).GetEnumerator( );
		}
	}

	public class Hyperlink {

		public Range Range { get; internal set; }

		public string TextToDisplay { get; set; }
	}

	public class Tables {

		public int Count {
			get { return 0; }
		}
	}

	public class Revisions {

		public int Count {
			get { return 0; }
		}
	}

	public class Comments {

		public int Count {
			get { return 0; }
		}
	}

	public class ListFormat {

		public List List {
			get { return null; }
		}
	}

	public class List {
	}
}
