// The example that plays Outlook for the add-in: Main gives the add-in its configuration, then opens one compose window.
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace OutlookHost {

	public static class Program {

		// The add-in's configuration, as Office gives it to the add-in's app domain.
		public const string AddInConfigFile = "StaveringshifkerOutlook.dll.config";

		// OutlookHost.exe [file with the body of the new mail]
		[STAThread]
		public static int Main( string[] args ) {

			string folder = AppDomain.CurrentDomain.BaseDirectory;
			string config = Path.Combine( folder, AddInConfigFile );

			// Main runs again in an app domain whose configuration is the add-in's.
			if ( !string.Equals( AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, config, StringComparison.OrdinalIgnoreCase ) ) {

				var setup = new AppDomainSetup( );
				setup.ApplicationBase = folder;
				setup.ConfigurationFile = config;
				AppDomain domain = AppDomain.CreateDomain( "StaveringshifkerOutlook", null, setup );
				return domain.ExecuteAssembly( Assembly.GetExecutingAssembly( ).Location, args );
			}

			string body = args.Length > 0 ? File.ReadAllText( args[0] ) : string.Empty;

			Application.EnableVisualStyles( );
			Application.SetUnhandledExceptionMode( UnhandledExceptionMode.CatchException );

			var host = new Host( );
			host.Start( );
			ComposeWindow window = host.OpenMail( body );
			Application.Run( window.Form );
			host.Shutdown( );
			return 0;
		}
	}
}
