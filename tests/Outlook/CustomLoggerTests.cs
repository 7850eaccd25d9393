using System;
using System.IO;

using BradaRel.diagnostics;

using Xunit;

namespace Tests {

	// The add-in's own log (the CustomLogging switch in the registry) in TorbeRel under the user's application
	// data, a folder that a new user does not have yet.
	[Collection( "Outlook" )]
	public class CustomLoggerTests {

		public CustomLoggerTests( OutlookFixture fixture ) {
		}

		[Fact]
		public void TheLogMakesItsFolderAndKeepsTheLines( ) {

			string folder = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ), "TorbeRel" );
			Assert.False( Directory.Exists( folder ) );
			try {
				new CustomLogger( ).Error( "Gjin ferbining" );

				Assert.Contains( "[ERROR]:Gjin ferbining", File.ReadAllText( Path.Combine( folder, "KTSession.log" ) ) );
			}
			finally {
				CustomLogger.LogFilePath = null;
				if ( Directory.Exists( folder ) ) {
					Directory.Delete( folder, true );
				}
			}
		}
	}
}
