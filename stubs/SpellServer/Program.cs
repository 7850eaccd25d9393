// Replacement of the spell-check web service: a console program, started as SpellServer.exe --port 8750 --user U --password P [--meetlat].
using System;
using System.IO;
using System.Xml.Serialization;
using BradaRel.OfficeConfigurationResponse;

namespace SpellServer {

	public static class Program {

		public static int Main( string[] args ) {

			// Without --user and --password the server expects the empty credentials an add-in without settings sends.
			int port = 8750;
			string user = "";
			string password = "";
			bool meetlat = false;
			for ( int i = 0; i < args.Length; i += 2 ) {

				string value = i + 1 < args.Length ? args[i + 1] : null;
				if ( args[i] == "--meetlat" ) {

					// A switch without a value.
					meetlat = true;
					i--;
				}
				else if ( args[i] == "--port" && int.TryParse( value, out int number ) ) {

					port = number;
				}
				else if ( args[i] == "--user" && value != null ) {

					user = value;
				}
				else if ( args[i] == "--password" && value != null ) {

					password = value;
				}
				else {

					Console.Error.WriteLine( "usage: SpellServer.exe [--port 8750] [--user name] [--password secret] [--meetlat]" );
					return 2;
				}
			}

			string directory = AppDomain.CurrentDomain.BaseDirectory;
			var checker = new Checker( Path.Combine( directory, "wurdlist.txt" ) );
			configuration configuration;
			using ( var reader = File.OpenRead( Path.Combine( directory, "configuration.xml" ) ) ) {

				configuration = (configuration)new XmlSerializer( typeof( configuration ) ).Deserialize( reader );
			}
			configuration.wordlistURL = configuration.wordlistURL?.Replace( "{port}", port.ToString( ) );
			// The questionnaire only with --meetlat: with it the add-in's check panels show only the questionnaire's
			// standard types (AbstractPanel.InitializeProblemOverviews), none of which this server checks.
			if ( meetlat ) {

				configuration.meetlatURL.Value = configuration.meetlatURL.Value.Replace( "{port}", port.ToString( ) );
			}
			else {

				configuration.meetlatURL = null;
			}

			new Server( port, user, password, checker, configuration ).Run( );
			return 0;
		}
	}
}
