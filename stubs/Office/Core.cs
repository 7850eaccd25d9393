// Stand-in of Office's shared library (Microsoft.Office.Core): ribbon interfaces, document properties, task pane docking enums.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Core {

	public interface IRibbonExtensibility {

		string GetCustomUI( string RibbonID );
	}

	public interface IRibbonUI {

		void Invalidate( );
	}

	public interface IRibbonControl {

		string Id { get; }

		string Tag { get; }

		// The window the control is in: an Outlook Inspector, a Word Window.
		dynamic Context { get; }
	}

	// Stand-in: a ribbon control a host creates for a callback.
	public class RibbonControl : IRibbonControl {

		public RibbonControl( string id, string tag, object context ) {
			Id = id;
			Tag = tag;
			Context = context;
		}

		public string Id { get; private set; }

		public string Tag { get; private set; }

		public dynamic Context { get; private set; }
	}

	public enum MsoDocProperties {
		msoPropertyTypeNumber = 1,
		msoPropertyTypeBoolean,
		msoPropertyTypeDate,
		msoPropertyTypeString,
		msoPropertyTypeFloat
	}

	public class DocumentProperty {

		public DocumentProperty( string name, MsoDocProperties type, object value ) {
			Name = name;
			Type = type;
			Value = value;
		}

		public string Name { get; private set; }

		public MsoDocProperties Type { get; private set; }

		public object Value { get; set; }
	}

	// Properties by name; a missing one throws, as Office's do (the stand-in's built-in ones are all
	// missing).
	public class DocumentProperties {

		private readonly Dictionary<object, DocumentProperty> properties = new Dictionary<object, DocumentProperty>( );

		public DocumentProperty this[object Index] {
			get {
				DocumentProperty property;
				if ( Index == null || !properties.TryGetValue( Index, out property ) ) {
					throw new ArgumentException( "Value does not fall within the expected range." );
				}
				return property;
			}
		}

		public DocumentProperty Add( string Name, bool LinkToContent, MsoDocProperties Type, object Value ) {
			var property = new DocumentProperty( Name, Type, Value );
			properties[Name] = property;
			return property;
		}
	}

	public enum MsoCTPDockPosition {
		msoCTPDockPositionRight = 2
	}

	public enum MsoCTPDockPositionRestrict {
		msoCTPDockPositionRestrictNoHorizontal = 2
	}
}
