// The example that plays Outlook for the add-in: a compose window with the add-in's tab, the Word editor, its right-click menu, the task panes.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using Microsoft.Office.Core;
using Microsoft.Office.Tools;

using Outlook = Microsoft.Office.Interop.Outlook;
using Word = Microsoft.Office.Interop.Word;

namespace OutlookHost {

	public class ComposeWindow : EditorWindow {

		private readonly Dictionary<string, RibbonButton> buttons = new Dictionary<string, RibbonButton>( );

		// Tabs and groups with the control that shows their label.
		private readonly List<KeyValuePair<XmlElement, Control>> labelled = new List<KeyValuePair<XmlElement, Control>>( );

		private readonly XmlNamespaceManager names;

		internal ComposeWindow( Host host, Outlook.Inspector inspector ) : base( (Word.Document)inspector.WordEditor ) {

			Host = host;
			Inspector = inspector;
			MailItem = (Outlook.MailItem)inspector.CurrentItem;
			names = new XmlNamespaceManager( host.CustomUI.NameTable );
			names.AddNamespace( "c", Host.CustomUINamespace );

			Form.Text = "Untitled - Message";
			// Docked from the last: the mail bar on top, the tab below it, the panes at the right
			// of the editor.
			Form.Controls.Add( Editor );
			Form.Controls.Add( BuildTab( ) );
			Form.Controls.Add( BuildMailBar( ) );
			Form.Activated += ( sender, e ) => Inspector.Activate( );
			Form.FormClosing += ( sender, e ) => Inspector.Close( );
			RefreshRibbon( );
			Inspector.Form = Form;
		}

		public Host Host { get; private set; }

		public Outlook.Inspector Inspector { get; private set; }

		public Outlook.MailItem MailItem { get; private set; }

		// The tab's buttons by id.
		public IDictionary<string, RibbonButton> Buttons {
			get { return buttons; }
		}

		// Send: ItemSend, then the window closes; false when cancelled.
		public bool Send( ) {

			if ( MailItem.Send( ) ) {

				Form.Close( );
				return true;
			}
			return false;
		}

		public bool Save( ) {

			return MailItem.Save( );
		}

		public bool AutoSave( ) {

			return MailItem.AutoSave( );
		}

		// Close: the inspector's Close, then the window closes.
		public void Close( ) {

			Inspector.Close( );
			Form.Close( );
		}

		internal IRibbonControl Control( XmlElement element ) {

			return new RibbonControl( element.GetAttribute( "id" ), element.GetAttribute( "tag" ), Inspector );
		}

		// The static label or the getLabel callback's.
		internal string AskLabel( XmlElement element ) {

			if ( element.HasAttribute( "getLabel" ) ) {

				return Host.Call( element.GetAttribute( "getLabel" ), Control( element ) ) as string ?? string.Empty;
			}
			return element.GetAttribute( "label" );
		}

		// The callback's answer, else the static attribute; true without both.
		internal bool AskBool( XmlElement element, string callback, string attribute ) {

			if ( element.HasAttribute( callback ) ) {

				object answer = Host.Call( element.GetAttribute( callback ), Control( element ) );
				return answer is bool && (bool)answer;
			}
			return element.GetAttribute( attribute ) != "false";
		}

		// Asks all callbacks of the tab again.
		public override void RefreshRibbon( ) {

			foreach ( var pair in labelled ) {

				pair.Value.Text = AskLabel( pair.Key );
			}
			foreach ( RibbonButton button in buttons.Values ) {

				button.Refresh( );
			}
			// A group is as wide as its buttons or its label.
			foreach ( var pair in labelled ) {

				if ( pair.Value is GroupBox ) {

					int buttonsWidth = pair.Value.Controls[0].GetPreferredSize( Size.Empty ).Width;
					pair.Value.Width = System.Math.Max( buttonsWidth, TextRenderer.MeasureText( pair.Value.Text, pair.Value.Font ).Width ) + 16;
				}
			}
		}

		// The tab from the customUI: a group box with a tool strip per group.
		private Control BuildTab( ) {

			var tabs = new TabControl( );
			tabs.Dock = DockStyle.Top;
			tabs.Height = 120;
			foreach ( XmlElement tab in Host.CustomUI.SelectNodes( "/c:customUI/c:ribbon/c:tabs/c:tab", names ) ) {

				var page = new TabPage( );
				labelled.Add( new KeyValuePair<XmlElement, Control>( tab, page ) );
				var groups = new FlowLayoutPanel( );
				groups.Dock = DockStyle.Fill;
				groups.WrapContents = false;
				page.Controls.Add( groups );
				foreach ( XmlElement group in tab.SelectNodes( "c:group", names ) ) {

					var box = new GroupBox( );
					box.Height = 88;
					labelled.Add( new KeyValuePair<XmlElement, Control>( group, box ) );
					var strip = new ToolStrip( );
					strip.GripStyle = ToolStripGripStyle.Hidden;
					strip.CanOverflow = false;
					strip.Dock = DockStyle.Fill;
					strip.ImageScalingSize = new Size( 32, 32 );
					box.Controls.Add( strip );
					foreach ( XmlElement control in group.SelectNodes( "c:button|c:toggleButton", names ) ) {

						var button = new RibbonButton( this, control );
						buttons[button.Id] = button;
						strip.Items.Add( button.Item );
					}
					groups.Controls.Add( box );
				}
				tabs.TabPages.Add( page );
			}
			return tabs;
		}

		private Control BuildMailBar( ) {

			var bar = new ToolStrip( );
			bar.GripStyle = ToolStripGripStyle.Hidden;
			bar.Dock = DockStyle.Top;
			bar.Items.Add( "Send", null, ( sender, e ) => Send( ) );
			bar.Items.Add( "Save", null, ( sender, e ) => Save( ) );
			bar.Items.Add( "AutoSave", null, ( sender, e ) => AutoSave( ) );
			bar.Items.Add( "Close", null, ( sender, e ) => Close( ) );
			return bar;
		}

		// The add-in's dynamic menus (getVisible, getLabel, getContent); their entries are the add-in's.
		protected override void AddAddInEntries( ToolStripItemCollection items, List<ToolStripItem> entries ) {

			foreach ( XmlElement dynamicMenu in Host.CustomUI.SelectNodes( "//c:contextMenu[@idMso='ContextMenuText']/c:dynamicMenu", names ) ) {

				if ( !AskBool( dynamicMenu, "getVisible", "visible" ) ) {

					continue;
				}
				var item = new ToolStripMenuItem( AskLabel( dynamicMenu ) );
				var content = Host.Call( dynamicMenu.GetAttribute( "getContent" ), Control( dynamicMenu ) ) as string;
				if ( content != null ) {

					var xml = new XmlDocument( );
					xml.LoadXml( content );
					CustomUIMenu.AddItems( item.DropDownItems, xml.DocumentElement, element => {
						Host.Call( element.GetAttribute( "onAction" ), Control( element ) );
						Host.RefreshIfInvalidated( );
					} );
				}
				foreach ( ToolStripItem entry in item.DropDownItems ) {

					entries.Add( entry );
				}
				items.Add( item );
			}
		}
	}
}
