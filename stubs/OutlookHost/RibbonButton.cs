// The example that plays Outlook for the add-in: a button or toggleButton of the add-in's tab, its state asked from the ribbon callbacks.
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace OutlookHost {

	public class RibbonButton {

		private readonly ComposeWindow window;

		private readonly XmlElement element;

		internal RibbonButton( ComposeWindow window, XmlElement element ) {

			this.window = window;
			this.element = element;
			Id = element.GetAttribute( "id" );
			IsToggle = element.LocalName == "toggleButton";
			Item = new ToolStripButton( );
			Item.TextImageRelation = TextImageRelation.ImageAboveText;
			Item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			Item.Click += ( sender, e ) => Click( );
		}

		public string Id { get; private set; }

		public bool IsToggle { get; private set; }

		// The button shown in the tab.
		public ToolStripButton Item { get; private set; }

		public string Label {
			get { return Item.Text; }
		}

		public Image Image {
			get { return Item.Image; }
		}

		public bool Enabled {
			get { return Item.Enabled; }
		}

		public bool Pressed {
			get { return Item.Checked; }
		}

		// As a click: onAction with the control (a toggleButton also with its new state); nothing
		// when disabled.
		public void Click( ) {

			string onAction = element.GetAttribute( "onAction" );
			if ( !Item.Enabled || onAction == string.Empty ) {

				return;
			}
			if ( IsToggle ) {

				Item.Checked = !Item.Checked;
				window.Host.Call( onAction, window.Control( element ), Item.Checked );
			}
			else {

				window.Host.Call( onAction, window.Control( element ) );
			}
			window.Host.RefreshIfInvalidated( );
		}

		// Asks label, image, enabled and pressed again.
		internal void Refresh( ) {

			Item.Text = window.AskLabel( element );
			if ( element.HasAttribute( "getImage" ) ) {

				Item.Image = window.Host.Call( element.GetAttribute( "getImage" ), window.Control( element ) ) as Image;
			}
			Item.Enabled = window.AskBool( element, "getEnabled", "enabled" );
			if ( IsToggle ) {

				Item.Checked = element.HasAttribute( "getPressed" ) && window.AskBool( element, "getPressed", "pressed" );
			}
		}
	}
}
