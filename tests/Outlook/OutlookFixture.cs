using System;
using System.IO;
using System.Linq;

using BradaRel.controllers;
using BradaRel.panels;

using OutlookHost;

using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace Tests {

	// Outlook as the example plays it, with the add-in loaded, and the spell-check server on 127.0.0.1.
	// The user's configuration lives in a folder of its own.
	public sealed class OutlookFixture : IDisposable {

		public const string User = "skriuwer";

		public const string Password = "wachtwurd";

		public readonly UiThread Ui;

		public readonly string BrowserLog;

		public SpellServerProcess Server;

		public Host Host;

		public OutlookFixture( ) {

			string folder = Path.Combine( Path.GetTempPath( ), "staveringshifker-tests-" + Guid.NewGuid( ).ToString( "N" ) );
			Directory.CreateDirectory( folder );
			Environment.SetEnvironmentVariable( "XDG_CONFIG_HOME", folder );
			BrowserLog = Browser.Install( folder );

			// The shipped configuration has no credentials; the server takes the empty ones.
			Server = new SpellServerProcess( "", "" );
			// The add-in starts before the loop runs, as OutlookHost's Main starts it.
			Ui = new UiThread( ( ) => {
				Host = new Host( );
				Host.Start( );
			} );
		}

		public IPanel Panel( ComposeWindow window ) {

			return KTOutlookAddInController.Instance.GetPanelForInspector( window.Inspector );
		}

		public bool Pump( Func<bool> until ) {

			return Host.Pump( until, 15000 );
		}

		// The tab's check, until its results are in the panel.
		public void Check( ComposeWindow window ) {

			window.Buttons["btnCheckDocument"].Click( );
			Assert.True( Pump( ( ) => KTOutlookAddInController.Instance.GetDocument( window.Inspector ).HasEvaluation && !Panel( window ).EvaluationInProgress ) );
		}

		public void Dispose( ) {

			try {
				Ui.Run( ( ) => Host.Shutdown( ) );
			}
			finally {
				Ui.Dispose( );
				Server.Dispose( );
			}
		}
	}

	[CollectionDefinition( "Outlook" )]
	public class OutlookCollection : ICollectionFixture<OutlookFixture> {
	}
}
