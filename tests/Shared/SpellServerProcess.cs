using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;

namespace Tests {

	// The spell-check server replacement, started as its own program on 127.0.0.1 at the port of the
	// configured webserviceURL.
	public sealed class SpellServerProcess : IDisposable {

		public static readonly int Port = new Uri( BradaRel.controllers.KTConfigController.GetDefaultConfiguration( ).WebserviceURL ).Port;

		private readonly Process process;

		// With meetlat the server hands out the questionnaire as well.
		public SpellServerProcess( string user, string password, bool meetlat = false ) {

			string exe = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "SpellServer.exe" );
			process = Process.Start( new ProcessStartInfo( "mono", string.Format( "\"{0}\" --port {1} --user \"{2}\" --password \"{3}\"{4}", exe, Port, user, password, meetlat ? " --meetlat" : "" ) ) {
				UseShellExecute = false,
				RedirectStandardOutput = true,
			} );
			process.OutputDataReceived += ( sender, e ) => { };
			process.BeginOutputReadLine( );
			for ( int i = 0; i < 100; i++ ) {
				// A server that is already listening on the port would answer instead of this one.
				if ( process.HasExited ) {
					break;
				}
				try {
					new WebClient( ).DownloadString( string.Format( "http://127.0.0.1:{0}/api/connection-check", Port ) );
					return;
				}
				catch ( WebException ) {
					Thread.Sleep( 100 );
				}
			}
			throw new InvalidOperationException( "The spell-check server did not start on port " + Port + "." );
		}

		public void Dispose( ) {

			if ( !process.HasExited ) {

				process.Kill( );
				process.WaitForExit( );
			}
		}
	}
}
