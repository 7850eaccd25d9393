using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;

using Microsoft.Office.Tools.Outlook;
using Microsoft.Office.Tools.Ribbon;

using Outlook = Microsoft.Office.Interop.Outlook;

namespace StaveringshifkerOutlook {

	[DebuggerNonUserCode]
	[GeneratedCode( "Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "16.0.0.0" )]
	internal sealed partial class Globals {

		private static Factory _factory;

		private static ThisRibbonCollection _ThisRibbonCollection;

		private static ThisFormRegionCollection _ThisFormRegionCollection;

		private Globals( ) {
		}

		internal static ThisAddIn ThisAddIn {
			get {
				return _ThisAddIn;
			}
			set {
				if ( _ThisAddIn == null ) {
					_ThisAddIn = value;
				}
				else {
					throw new NotSupportedException( );
				}
			}
		}

		internal static Factory Factory {
			get {
				return _factory;
			}
			set {
				if ( _factory == null ) {
					_factory = value;
				}
				else {
					throw new NotSupportedException( );
				}
			}
		}

		internal static ThisRibbonCollection Ribbons {
			get {
				if ( _ThisRibbonCollection == null ) {
					_ThisRibbonCollection = new ThisRibbonCollection( _factory.GetRibbonFactory( ) );
				}
				return _ThisRibbonCollection;
			}
		}

		internal static ThisFormRegionCollection FormRegions {
			get {
				if ( _ThisFormRegionCollection == null ) {
					_ThisFormRegionCollection = new ThisFormRegionCollection( ThisAddIn.GetFormRegions( ) );
				}
				return _ThisFormRegionCollection;
			}
		}
	}

	[DebuggerNonUserCode]
	[GeneratedCode( "Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "16.0.0.0" )]
	internal sealed class ThisRibbonCollection : RibbonCollectionBase {

		internal ThisRibbonCollection( RibbonFactory factory ) : base( factory ) {
		}

		internal ThisRibbonCollection this[Outlook.Inspector inspector] {
			get {
				return GetRibbonContextCollection<ThisRibbonCollection>( inspector );
			}
		}

		internal ThisRibbonCollection this[Outlook.Explorer explorer] {
			get {
				return GetRibbonContextCollection<ThisRibbonCollection>( explorer );
			}
		}
	}

	[DebuggerNonUserCode]
	internal sealed class ThisFormRegionCollection : FormRegionCollectionBase {

		public ThisFormRegionCollection( IList<IFormRegion> list ) : base( list ) {
		}

		internal WindowFormRegionCollection this[Outlook.Explorer explorer] {
			get {
				return (WindowFormRegionCollection)Globals.ThisAddIn.GetFormRegions( explorer, typeof( WindowFormRegionCollection ) );
			}
		}

		internal WindowFormRegionCollection this[Outlook.Inspector inspector] {
			get {
				return (WindowFormRegionCollection)Globals.ThisAddIn.GetFormRegions( inspector, typeof( WindowFormRegionCollection ) );
			}
		}
	}

	[DebuggerNonUserCode]
	internal sealed class WindowFormRegionCollection : FormRegionCollectionBase {

		public WindowFormRegionCollection( IList<IFormRegion> list ) : base( list ) {
		}
	}
}
