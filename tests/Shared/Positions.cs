using System;

using Microsoft.Office.Tools;

namespace Tests {

	public static class Positions {

		// Where the text stands in the window's document: its first occurrence, or a later one; -1 when
		// there is none.
		public static int At( EditorWindow window, string text, int occurrence = 0 ) {

			int index = -1;
			for ( int i = 0; i <= occurrence; i++ ) {
				index = window.Document.Content.Text.IndexOf( text, index + 1, StringComparison.Ordinal );
			}
			return index;
		}
	}
}
