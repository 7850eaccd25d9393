// Stand-in of Word's file formats: a document is written as plain text (".txt") or as RTF (any other name), with its character formatting.
using System.Collections.Generic;
using System.Text;

namespace Microsoft.Office.Interop.Word {

	internal static class WordFile {

		// Plain text loses the formatting, as Word's text format does; RTF keeps underline (kind and
		// colour) and highlight.
		internal static void Write( Document document, string fileName ) {
			string text;
			lock ( document.Sync ) {
				text = document.GetText( 0, document.Length );
			}
			if ( fileName.EndsWith( ".txt", global::System.StringComparison.OrdinalIgnoreCase ) ) {
				global::System.IO.File.WriteAllText( fileName, text.TrimEnd( '\r' ).Replace( "\r", global::System.Environment.NewLine ) );
				return;
			}
			global::System.IO.File.WriteAllText( fileName, Rtf( document, text ), Encoding.ASCII );
		}

		/// <summary>
		/// Only underline, its colour and highlight reach the codes, and every run is set in the
		/// one font Calibri; Word's own RTF carries all of a run's formatting.
		/// </summary>
		private static string Rtf( Document document, string text ) {
			var colors = new List<WdColor>( );
			var body = new StringBuilder( );
			int i = 0;
			while ( i < text.Length ) {
				CharacterFormat format = document.GetCharacterFormat( i );
				int j = i + 1;
				while ( j < text.Length && document.GetCharacterFormat( j ).Equals( format ) ) {
					j++;
				}
				body.Append( '{' ).Append( Codes( format, colors ) ).Append( ' ' );
				for ( int k = i; k < j; k++ ) {
					Escape( text[k], body );
				}
				body.Append( '}' );
				i = j;
			}
			var rtf = new StringBuilder( @"{\rtf1\ansi\deff0{\fonttbl{\f0 Calibri;}}{\colortbl ;" );
			foreach ( WdColor color in colors ) {
				int value = (int)color;
				rtf.AppendFormat( @"\red{0}\green{1}\blue{2};", value & 0xFF, ( value >> 8 ) & 0xFF, ( value >> 16 ) & 0xFF );
			}
			rtf.Append( "}\r\n" ).Append( body ).Append( "}\r\n" );
			return rtf.ToString( );
		}

		private static string Codes( CharacterFormat format, List<WdColor> colors ) {
			var codes = new StringBuilder( );
			switch ( format.Underline ) {
				case WdUnderline.wdUnderlineNone:
					break;
				case WdUnderline.wdUnderlineDouble:
					codes.Append( @"\uldb" );
					break;
				case WdUnderline.wdUnderlineDotted:
					codes.Append( @"\uld" );
					break;
				case WdUnderline.wdUnderlineThick:
					codes.Append( @"\ulth" );
					break;
				case WdUnderline.wdUnderlineWavy:
					codes.Append( @"\ulwave" );
					break;
				default:
					codes.Append( @"\ul" );
					break;
			}
			if ( format.Underline != WdUnderline.wdUnderlineNone && format.UnderlineColor != WdColor.wdColorAutomatic ) {
				codes.Append( @"\ulc" ).Append( ColorNumber( format.UnderlineColor, colors ) );
			}
			WdColor highlight;
			if ( format.Highlight != WdColorIndex.wdAuto && TryGetColor( format.Highlight, out highlight ) ) {
				codes.Append( @"\highlight" ).Append( ColorNumber( highlight, colors ) );
			}
			return codes.ToString( );
		}

		// "wdColor" + the index's name without its "wd" is its colour.
		internal static bool TryGetColor( WdColorIndex index, out WdColor color ) {
			return global::System.Enum.TryParse( "wdColor" + index.ToString( ).Substring( 2 ), out color );
		}

		// The colour's entry in the colour table (1-based: entry 0 is "automatic").
		private static int ColorNumber( WdColor color, List<WdColor> colors ) {
			int index = colors.IndexOf( color );
			if ( index < 0 ) {
				colors.Add( color );
				index = colors.Count - 1;
			}
			return index + 1;
		}

		private static void Escape( char c, StringBuilder rtf ) {
			if ( c == '\r' || c == '\n' ) {
				rtf.Append( @"\par " );
			}
			else if ( c == '\\' || c == '{' || c == '}' ) {
				rtf.Append( '\\' ).Append( c );
			}
			else if ( c > 127 ) {
				rtf.Append( @"\u" ).Append( (short)c ).Append( '?' );
			}
			else {
				rtf.Append( c );
			}
		}
	}
}
