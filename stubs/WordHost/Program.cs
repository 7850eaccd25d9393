// The example that plays Word for the library: Main opens the document named on the command line in Word with the add-in loaded.
using System;
using System.Linq;
using System.Windows.Forms;

namespace WordHost {

	public static class Program {

		// WordHost.exe [--sonaling] [text file with the document's body]
		// --sonaling: the add-in's panel is a SonalingPanel instead of a KTPanel.
		[STAThread]
		public static int Main( string[] args ) {

			bool sonaling = args.Contains( "--sonaling" );
			string file = args.FirstOrDefault( a => !a.StartsWith( "--" ) );

			Application.EnableVisualStyles( );
			Application.SetUnhandledExceptionMode( UnhandledExceptionMode.CatchException );

			var host = new Host( );
			host.Start( sonaling );
			DocumentWindow window = file != null ? host.Open( file ) : host.New( );
			Application.Run( window.Form );
			host.Shutdown( );
			return 0;
		}
	}
}
