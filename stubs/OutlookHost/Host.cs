// The example that plays Outlook for the add-in: loads it as Office and VSTO do, asks its ribbon callbacks, runs the message loop.
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Outlook;

using StaveringshifkerOutlook;

using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookHost {

	// Outlook with the add-in loaded. All calls on the thread that called Start.
	public class Host : HostLoop<ComposeWindow>, IRibbonUI {

		public const string ComposeRibbonId = "Microsoft.Outlook.Mail.Compose";

		public const string CustomUINamespace = "http://schemas.microsoft.com/office/2009/07/customui";

		public Outlook.Application Outlook { get; private set; }

		public ThisAddIn AddIn { get; private set; }

		public Ribbon Ribbon { get; private set; }

		// The customUI the ribbon gave for the compose window.
		public XmlDocument CustomUI { get; private set; }

		// Loads the add-in: ThisAddIn with the stand-in Application, its ribbon, Ribbon_Load, then
		// Startup, pumping until Startup has hooked the new mail windows (at most 30 s). The
		// configuration must already be the add-in's.
		public void Start( ) {

			// The add-in's awaits come back to this thread, as in Office.
			if ( !( SynchronizationContext.Current is WindowsFormsSynchronizationContext ) ) {

				SynchronizationContext.SetSynchronizationContext( new WindowsFormsSynchronizationContext( ) );
			}
			Application.ThreadException += ( sender, e ) => Console.Error.WriteLine( "OutlookHost: " + e.Exception );

			Outlook = new Outlook.Application( );

			AddIn = new ThisAddIn( new Factory( ), null );
			AddIn.Application = Outlook;
			AddIn.HostInitialize( );

			Ribbon = (Ribbon)AddIn.HostCreateRibbonExtensibilityObject( );
			CustomUI = new XmlDocument( );
			CustomUI.LoadXml( Ribbon.GetCustomUI( ComposeRibbonId ) );
			string onLoad = CustomUI.DocumentElement.GetAttribute( "onLoad" );
			if ( onLoad != string.Empty ) {

				Call( onLoad, this );
			}

			AddIn.HostStartup( );

			StartTimer( );

			if ( !Pump( StartupDone, 30000 ) ) {

				Console.Error.WriteLine( "OutlookHost: the add-in's Startup did not finish" );
			}
		}

		// Opens a compose window for a new mail with this body and shows it.
		public ComposeWindow OpenMail( string body ) {

			Outlook.Inspector inspector = Outlook.NewMailInspector( body );
			var window = new ComposeWindow( this, inspector );
			Show( window );
			return window;
		}

		// Calls a ribbon callback by name, as Office does; a callback that throws is reported and
		// gives null, as Office ignores it.
		internal object Call( string name, params object[] args ) {

			MethodInfo method = Ribbon.GetType( ).GetMethod( name );
			if ( method == null ) {

				Console.Error.WriteLine( "OutlookHost: no ribbon callback " + name );
				return null;
			}
			try {

				return method.Invoke( Ribbon, args );
			}
			catch ( TargetInvocationException e ) {

				Console.Error.WriteLine( "OutlookHost: ribbon callback " + name + " failed: " + e.InnerException );
				return null;
			}
		}

		protected override void ShutdownAddIn( ) {

			AddIn.HostShutdown( );
		}

		// Startup is done when it has hooked NewInspector.
		private bool StartupDone( ) {

			FieldInfo field = typeof( Outlook.Inspectors ).GetField( "NewInspector", BindingFlags.Instance | BindingFlags.NonPublic );
			return field.GetValue( Outlook.Inspectors ) != null;
		}
	}
}
