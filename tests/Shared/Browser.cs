using System;
using System.IO;

namespace Tests {

	// The browser stand-in (stubs/Browser/xdg-open) first on the PATH; what it is asked to open goes to the log in the folder.
	public static class Browser {

		public static string Install( string folder ) {

			string log = Path.Combine( folder, "xdg-open.log" );
			Environment.SetEnvironmentVariable( "XDG_OPEN_LOG", log );
			string root = AppDomain.CurrentDomain.BaseDirectory;
			while ( !File.Exists( Path.Combine( root, "Staveringshifker.sln" ) ) ) {
				root = Path.GetDirectoryName( root.TrimEnd( Path.DirectorySeparatorChar ) );
			}
			Environment.SetEnvironmentVariable( "PATH", Path.Combine( root, "stubs", "Browser" ) + Path.PathSeparator + Environment.GetEnvironmentVariable( "PATH" ) );
			return log;
		}
	}
}
