// Stand-in of the VSTO runtime (Microsoft.Office.Tools, .Tools.Outlook, .Tools.Ribbon): task panes, the add-in base class and generated-code bases.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Office.Core;

namespace Microsoft.Office.Tools {

	// A window that task panes dock into (an Outlook Inspector, a Word Window).
	public abstract class PaneHost {

		private Form form;

		internal readonly List<CustomTaskPane> Panes = new List<CustomTaskPane>( );

		// Stand-in: the window a host shows this in (null without UI). Task panes added before it
		// is set are docked into it when it is set.
		public Form Form {
			get {
				return form;
			}
			set {
				form = value;
				foreach ( var pane in Panes ) {
					pane.Dock( form );
				}
			}
		}
	}

	// A pane at the right of its window: a header with the title and a close button, the control below.
	// Without a Form it only keeps its state.
	public class CustomTaskPane {

		private readonly Panel panel;

		private bool visible;

		internal CustomTaskPane( UserControl control, string title, object window ) {
			Control = control;
			Title = title;
			Window = window;
			panel = new Panel( );
			panel.Dock = DockStyle.Right;
			// As wide as the control, so that filling the pane leaves the control's width as it is.
			panel.Width = control.Width;
			panel.Visible = false;
			var header = new Panel( );
			header.Dock = DockStyle.Top;
			header.Height = 24;
			var close = new Button( );
			close.Text = "\u00D7";
			close.Dock = DockStyle.Right;
			close.Width = 24;
			close.FlatStyle = FlatStyle.Flat;
			close.Click += ( sender, e ) => Visible = false;
			var label = new Label( );
			label.Text = title;
			label.Dock = DockStyle.Fill;
			label.TextAlign = ContentAlignment.MiddleLeft;
			header.Controls.Add( label );
			header.Controls.Add( close );
			control.Dock = DockStyle.Fill;
			panel.Controls.Add( control );
			panel.Controls.Add( header );
		}

		public event EventHandler VisibleChanged;

		public UserControl Control { get; private set; }

		public string Title { get; private set; }

		public object Window { get; private set; }

		public MsoCTPDockPosition DockPosition { get; set; }

		public MsoCTPDockPositionRestrict DockPositionRestrict { get; set; }

		public bool Visible {
			get {
				return visible;
			}
			set {
				if ( visible == value ) {
					return;
				}
				visible = value;
				panel.Visible = value;
				var handler = VisibleChanged;
				if ( handler != null ) {
					handler( this, EventArgs.Empty );
				}
			}
		}

		public int Width {
			get { return panel.Width; }
			set { panel.Width = value; }
		}

		// Puts the pane into the form, docked just before its filling control, so that it takes the
		// right side beside it.
		internal void Dock( Form form ) {
			if ( form == null || panel.Parent == form ) {
				return;
			}
			int fill = -1;
			foreach ( System.Windows.Forms.Control child in form.Controls ) {
				if ( child.Dock == DockStyle.Fill ) {
					fill = form.Controls.GetChildIndex( child );
					break;
				}
			}
			form.Controls.Add( panel );
			if ( fill >= 0 ) {
				form.Controls.SetChildIndex( panel, fill + 1 );
			}
			// Office gives the pane's control its window at once, shown or not.
			if ( form.IsHandleCreated ) {
				IntPtr handle = panel.Handle;
				handle = Control.Handle;
			}
		}

		internal void Undock( ) {
			if ( panel.Parent != null ) {
				panel.Parent.Controls.Remove( panel );
			}
			panel.Controls.Remove( Control );
		}
	}

	public class CustomTaskPaneCollection {

		private readonly List<CustomTaskPane> panes = new List<CustomTaskPane>( );

		public CustomTaskPane Add( UserControl control, string title, object window ) {
			var pane = new CustomTaskPane( control, title, window );
			panes.Add( pane );
			var host = window as PaneHost;
			if ( host != null ) {
				host.Panes.Add( pane );
				pane.Dock( host.Form );
			}
			return pane;
		}

		public bool Remove( CustomTaskPane customTaskPane ) {
			var host = customTaskPane.Window as PaneHost;
			if ( host != null ) {
				host.Panes.Remove( customTaskPane );
			}
			customTaskPane.Undock( );
			return panes.Remove( customTaskPane );
		}
	}
}

namespace Microsoft.Office.Tools.Ribbon {

	public class RibbonFactory {
	}

	public abstract class RibbonCollectionBase {

		protected RibbonCollectionBase( RibbonFactory factory ) {
		}

		// The ribbons of one window: the stand-in has one set for all windows.
		protected TRibbonCollection GetRibbonContextCollection<TRibbonCollection>( object contextWindow ) {
			return this is TRibbonCollection ? (TRibbonCollection)(object)this : default( TRibbonCollection );
		}
	}
}

namespace Microsoft.Office.Tools.Outlook {

	using Microsoft.Office.Tools.Ribbon;

	using Outlook = Microsoft.Office.Interop.Outlook;

	public class Factory {

		private readonly RibbonFactory ribbonFactory = new RibbonFactory( );

		public RibbonFactory GetRibbonFactory( ) {
			return ribbonFactory;
		}
	}

	public interface IFormRegion {
	}

	public abstract class FormRegionCollectionBase : Collection<IFormRegion> {

		protected FormRegionCollectionBase( IList<IFormRegion> list ) : base( list ) {
		}
	}

	// The base of the add-in class. A host creates the add-in, sets Application (and CustomTaskPanes
	// if it keeps its own), then calls HostInitialize, HostCreateRibbonExtensibilityObject and
	// HostStartup, as Office and VSTO do; HostShutdown at the end.
	public abstract class OutlookAddInBase {

		protected OutlookAddInBase( Factory factory, IServiceProvider serviceProvider ) {
			CustomTaskPanes = new CustomTaskPaneCollection( );
		}

		public event EventHandler Startup;

		public event EventHandler Shutdown;

		public Outlook.Application Application { get; set; }

		public CustomTaskPaneCollection CustomTaskPanes { get; set; }

		// No form regions.
		public IList<IFormRegion> GetFormRegions( ) {
			return new List<IFormRegion>( );
		}

		// An empty collection of the asked type (its constructor takes the list).
		public IList<IFormRegion> GetFormRegions( object window, Type formRegionCollectionType ) {
			return (IList<IFormRegion>)Activator.CreateInstance( formRegionCollectionType, new object[] { new List<IFormRegion>( ) } );
		}

		protected virtual void Initialize( ) {
		}

		protected virtual void FinishInitialization( ) {
		}

		protected virtual IRibbonExtensibility CreateRibbonExtensibilityObject( ) {
			return null;
		}

		// Stand-in: the host's first call after setting Application (the generated code sets Globals here).
		public void HostInitialize( ) {
			Initialize( );
		}

		// Stand-in: the ribbon object, asked before Startup.
		public IRibbonExtensibility HostCreateRibbonExtensibilityObject( ) {
			return CreateRibbonExtensibilityObject( );
		}

		// Stand-in: FinishInitialization, then the Startup event.
		public void HostStartup( ) {
			FinishInitialization( );
			var handler = Startup;
			if ( handler != null ) {
				handler( this, EventArgs.Empty );
			}
		}

		// Stand-in: the Shutdown event.
		public void HostShutdown( ) {
			var handler = Shutdown;
			if ( handler != null ) {
				handler( this, EventArgs.Empty );
			}
		}
	}
}
