// Stand-in of Office's rendering of a customUI menu (a dynamicMenu's content) for the hosts: menus become submenus, buttons call back.
using System;
using System.Windows.Forms;
using System.Xml;

namespace Microsoft.Office.Core {

	public static class CustomUIMenu {

		// Buttons keep their id in Name and their tag in Tag; a click on one with an onAction calls back with its element.
		public static void AddItems( ToolStripItemCollection items, XmlElement menu, Action<XmlElement> onAction ) {

			foreach ( XmlNode node in menu.ChildNodes ) {

				var element = node as XmlElement;
				if ( element == null ) {

					continue;
				}
				switch ( element.LocalName ) {

					case "menuSeparator":
						items.Add( new ToolStripSeparator( ) );
						break;

					case "menu":
						var submenu = new ToolStripMenuItem( element.GetAttribute( "label" ) );
						AddItems( submenu.DropDownItems, element, onAction );
						items.Add( submenu );
						break;

					case "button":
						var button = new ToolStripMenuItem( element.GetAttribute( "label" ) );
						button.Name = element.GetAttribute( "id" );
						button.Tag = element.GetAttribute( "tag" );
						button.Enabled = element.GetAttribute( "enabled" ) != "false";
						if ( element.GetAttribute( "onAction" ) != string.Empty ) {

							button.Click += ( sender, e ) => onAction( element );
						}
						items.Add( button );
						break;
				}
			}
		}
	}
}
