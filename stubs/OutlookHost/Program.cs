// The example that plays Outlook for the add-in: Main gives the add-in its configuration, then opens one compose window.
using System;
using System.IO;
using System.Linq;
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

			Console.Error.WriteLine( "DEBUG config=" + AppDomain.CurrentDomain.SetupInformation.ConfigurationFile );
			Console.Error.WriteLine( "DEBUG kt-default=" + System.Configuration.ConfigurationManager.GetSection( "kt-default" ) );
			Console.Error.WriteLine( "DEBUG kt-user=" + System.Configuration.ConfigurationManager.GetSection( "kt-user" ) );
			var c = System.Configuration.ConfigurationManager.OpenExeConfiguration( System.Configuration.ConfigurationUserLevel.PerUserRoaming );
			Console.Error.WriteLine( "DEBUG roaming=" + c.FilePath );
			var sec = c.Sections[ "kt-user" ];
			Console.Error.WriteLine( "DEBUG roaming kt-user=" + ( sec == null ? "null" : sec.GetType( ) + " present=" + sec.ElementInformation.IsPresent + " declared=" + sec.SectionInformation.IsDeclared ) );
			string body = args.Length > 0 ? File.ReadAllText( args[0] ) : string.Empty;

			Application.EnableVisualStyles( );
			Application.SetUnhandledExceptionMode( UnhandledExceptionMode.CatchException );

			var host = new Host( );
			host.Start( );
			ComposeWindow window = host.OpenMail( body );
			host.Pump( ( ) => false, 2000 );
			var f = typeof( Microsoft.Office.Interop.Outlook.Inspectors ).GetField( "NewInspector", BindingFlags.Instance | BindingFlags.NonPublic );
			Console.Error.WriteLine( "DEBUG newinspector=" + f.GetValue( host.Outlook.Inspectors ) );
			Console.Error.WriteLine( "DEBUG doc=" + BradaRel.controllers.KTOutlookAddInController.Instance.GetDocument( window.Inspector ) );
			Console.Error.WriteLine( "DEBUG sect=" + System.Configuration.ConfigurationManager.GetSection( "kt-user" ) );
			try { new BradaRel.panels.StaveringPanel( ); } catch ( Exception ex ) { Console.Error.WriteLine( "DEBUG createPanel: " + ex ); }
			Console.Error.WriteLine( "DEBUG cfg=" + BradaRel.controllers.KTConfigController.GetConfiguration( ).SidePanelName + "|" + BradaRel.controllers.KTConfigController.GetConfiguration( ).WebserviceURL );
			Console.Error.WriteLine( "DEBUG controls=" + string.Join( ",", window.Form.Controls.Cast<Control>( ).Select( c => c.GetType( ).Name + ":" + c.Visible + ":" + c.Bounds ) ) );
			Application.Run( window.Form );
			host.Shutdown( );
			return 0;
		}
	}
}
