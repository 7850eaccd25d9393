using System;

using Microsoft.Office.Tools.Outlook;

namespace StaveringshifkerOutlook {

	public sealed partial class ThisAddIn : OutlookAddInBase {

		public ThisAddIn( Factory factory, IServiceProvider serviceProvider ) : base( factory, serviceProvider ) {

			Globals.Factory = factory;
		}

		protected override void Initialize( ) {

			base.Initialize( );

			Globals.ThisAddIn = this;
		}

		protected override void FinishInitialization( ) {

			InternalStartup( );
		}
	}

	internal sealed partial class Globals {

		private static ThisAddIn _ThisAddIn;
	}
}
