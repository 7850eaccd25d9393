/*
 * Outlook loads this class as its ribbon extension and gets the compose-window ribbon XML from it,
 * then calls its public methods by name for labels, images, enabled and pressed states, dynamic
 * menu content and clicks. Most callbacks pass the request on to the shared add-in controllers and
 * event handlers, and the context-menu callbacks forward the control's Tag. Ribbon_Load must run
 * before InvalidateRibbon, because it stores the IRibbonUI that InvalidateRibbon uses. The about
 * box and the config form are created on first use and kept in fields for later clicks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

using BradaRel.config;
using BradaRel.controllers;
using BradaRel.diagnostics;
using BradaRel.eventhandlers;
using BradaRel.forms;
using BradaRel.model;

using CommonResources = BradaRel.Properties.Resources;
using Office = Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace StaveringshifkerOutlook {

	[ComVisible( true )]
	public class Ribbon : Office.IRibbonExtensibility {

		private ILog log;

		private Office.IRibbonUI ribbon;

		private AboutBox _AboutBox;

		private ConfigForm _ConfigForm;

		/// <summary>
		/// The logger is set up with the Outlook fallback registry path before this class asks for
		/// its own logger.
		/// </summary>
		public Ribbon( ) {

			LogManager.InitializeLogger( LogManager.FallbackRegPathStaveringOutlook );

			log = LogManager.GetLogger( typeof( Ribbon ) );

			log.Debug( "Created Ribbon" );
		}

		/// <summary>
		/// Invalidate makes Office call the get callbacks again, so labels, images and pressed
		/// states are read afresh from the controllers.
		/// </summary>
		public void InvalidateRibbon( ) {

			log.Debug( "InvalidateRibbon" );

			ribbon.Invalidate( );
		}

		/// <summary>
		/// Only the mail compose ribbon gets custom XML; every other ribbon ID gets an empty string
		/// and no custom UI.
		/// </summary>
		public string GetCustomUI( string ribbonID ) {

			if ( ribbonID == "Microsoft.Outlook.Mail.Compose" ) {

				return GetResourceText( "StaveringshifkerOutlook.Ribbon.xml" );
			}

			return string.Empty;
		}

		public string GetDynamicMenuLabel( Office.IRibbonControl control ) {

			return GetAppName( );
		}

		/// <summary>
		/// The dynamic menu's items come from the string that BuildContextMenu returns each time
		/// the menu opens.
		/// </summary>
		public string GetDynamicMenuContent( Office.IRibbonControl control ) {

			return CustomUIContextMenuController.BuildContextMenu( );
		}

		/// <summary>
		/// The menu shows only when the active inspector holds a mail item, edits it with Word, and
		/// the controller has a document for it that has an evaluation; every other case returns
		/// false.
		/// </summary>
		public bool GetDynamicMenuVisible( Office.IRibbonControl control ) {

			Outlook.Inspector inspector = Globals.ThisAddIn.Application.ActiveInspector( );

			Outlook.MailItem mailItem = inspector != null ? inspector.CurrentItem as Outlook.MailItem : null;

			bool visible = false;

			if ( inspector != null && mailItem != null && KTOutlookAddInController.IsInspectorUsingWord( inspector ) ) {

				KTOutlookDocument document = KTOutlookAddInController.Instance.GetDocument( inspector );

				if ( document != null ) {

					visible = document.HasEvaluation;
				}
			}

			// Both COM references taken above are handed to Cleanup on every path, whether or not
			// the menu is shown.
			if ( mailItem != null ) {

				ComObjectController.Cleanup<Outlook.MailItem>( mailItem );
			}

			if ( inspector != null ) {

				ComObjectController.Cleanup<Outlook.Inspector>( inspector );
			}

			return visible;
		}

		public void AlternativeClick( Office.IRibbonControl control ) {

			WordContextMenuEventHandlers.alternative_Click( control.Tag );
		}

		public async void SubmitUnmarkedWord( Office.IRibbonControl control ) {

			await WordContextMenuEventHandlers.submitUnmarkedWord_Click( control.Tag );
		}

		public async void SubmitMarkedWord( Office.IRibbonControl control ) {

			await WordContextMenuEventHandlers.submitMarkedWord_Click( control.Tag );
		}

		public void IgnoreOnce( Office.IRibbonControl control ) {

			WordContextMenuEventHandlers.ignoreOnce_Click( );
		}

		public void IgnoreAll( Office.IRibbonControl control ) {

			WordContextMenuEventHandlers.ignoreAll_Click( );
		}

		public void RemoveWord( Office.IRibbonControl control ) {

			WordContextMenuEventHandlers.removeWord_Click( );
		}

		public void ReplaceAll( Office.IRibbonControl control ) {

			WordContextMenuEventHandlers.replaceAll_Click( control.Tag );
		}

		/// <summary>
		/// Subscribing to the static InvalidateRibbons event lets the controllers refresh this
		/// ribbon without holding a reference to it.
		/// </summary>
		public void Ribbon_Load( Office.IRibbonUI ribbonUI ) {

			ribbon = ribbonUI;

			KTAddInController.InvalidateRibbons += new KTAddInController.InvalidateRibbonsDelegate( InvalidateRibbon );
		}

		public string GetRibbonLabel( Office.IRibbonControl control ) {

			switch ( control.Id ) {

				case "tabKT":
				case "btnLogo":
					return GetAppName( );

				case "btnCheckDocument":
					return CommonResources.RibbonBtnCheckDocument;

				// The label flips with the stored pressed state, reading "hide" while the panel
				// button is checked and "show" otherwise.
				case "btnShowHidePanel":
					if ( KTOutlookAddInController.Instance.ShowPanelButtonChecked ) {

						return CommonResources.RibbonBtnPanelHide;
					}
					return CommonResources.RibbonBtnPanelShow;

				case "btnAbout":
					return string.Format( CommonResources.RibbonBtnAbout, GetAppName( ) );

				// Ids not listed here get an empty label.
				default:
					return "";
			}
		}

		/// <summary>
		/// Controls not listed here get no image (null).
		/// </summary>
		public System.Drawing.Bitmap GetImage( Office.IRibbonControl control ) {

			switch ( control.Id ) {

				case "btnCheckDocument":
					return Properties.Resources.icon_evaluate_text;

				case "btnClearMarkings":
					return Properties.Resources.delete_icon;

				case "btnWordlist":
					return Properties.Resources.icon_view_ignoredlist;

				case "btnShowHidePanel":
					return Properties.Resources.icon_show_sidebar;

				case "btnConfig":
					return Properties.Resources.icon_options;

				case "btnFrysk":
					return Properties.Resources.Prirarel_Frysk_embleem_web_icon;

				default:
					return null;
			}
		}

		/// <summary>
		/// Nothing runs while a screen update is busy; otherwise the current analysis is removed
		/// first and then a full check of all types runs.
		/// </summary>
		public void btnCheckDocument_Click( Office.IRibbonControl control ) {

			if ( !KTOutlookAddInController.Instance.IsScreenUpdateBusy( ) ) {

				KTEventHandlers.RemoveAnalysisCurrentDocument( control );

				KTEventHandlers.CheckCurrentDocument( control, new DocCheckEventArgs( DocCheckEventArgs.CheckTypes.All ) );
			}
		}

		public void btnClearMarkings_Click( Office.IRibbonControl control ) {

			if ( !KTOutlookAddInController.Instance.IsScreenUpdateBusy( ) ) {

				KTEventHandlers.RemoveAnalysisCurrentDocument( control );
			}
		}

		public void btnWordlist_Click( Office.IRibbonControl control ) {

			KTConfiguration configuration = KTConfigController.GetConfiguration( );

			// Every "%USERNAME%" in the URL is replaced with the session id, not a user name; for
			// example "list/%USERNAME%" with session id "abc" opens "list/abc". A URL that is not
			// absolute makes the Uri constructor throw.
			if ( configuration.WordlistURL.Contains( "%USERNAME%" ) ) {

				KTAddInController.Instance.OpenURLInBrowser( new Uri( configuration.WordlistURL.Replace( "%USERNAME%", configuration.SessionId ) ) );
				return;
			}

			KTAddInController.Instance.OpenURLInBrowser( new Uri( configuration.WordlistURL ) );
		}

		/// <summary>
		/// Enabled only when the add-in is not in a failed state and personal word list options are
		/// to be shown.
		/// </summary>
		public bool btnWordlist_Enabled( Office.IRibbonControl control ) {

			return IsEnabled( control ) && KTAddInController.Instance.ShowPersonalWordListOptions( );
		}

		public void btnFrysk_Click( Office.IRibbonControl control ) {

			// A closed about box is disposed, so it is built again on the next click.
			if ( _AboutBox == null || _AboutBox.IsDisposed ) {

				Version version = KTAddInController.GetAssemblyVersion( );

				// With version 2.1.5 the text starts "Ferzje 2.1.5, ", followed by the BuildDate
				// text filled with the assembly file's last write time as a short date in the
				// current culture.
				string versionText = string.Format( "Ferzje {0}.{1}.{2}, {3}",
					version.Major, version.Minor, version.Build.ToString( ),
					string.Format( CommonResources.BuildDate, System.IO.File.GetLastWriteTime( typeof( CommonResources ).Assembly.Location ).ToString( "d" ) ) );

				_AboutBox = new AboutBox( CommonResources.AboutTitle, CommonResources.PluginNameOutlook, versionText );
			}

			_AboutBox.Show( );
			_AboutBox.Focus( );
		}

		public void btnConfig_Click( Office.IRibbonControl control ) {

			// The form is built once and limited to the "fy" language.
			if ( _ConfigForm == null ) {

				_ConfigForm = new ConfigForm( );
				_ConfigForm.ShowSpecificLanguage( "fy" );
			}

			// FillForm runs on every click, so the form shows the current settings each time it
			// opens.
			_ConfigForm.FillForm( );
			_ConfigForm.Show( );
		}

		/// <summary>
		/// Office passes the new pressed state; storing it here is also what
		/// btnShowHidePanel_GetPressed and the panel label read back.
		/// </summary>
		public void btnShowHidePanel_Click( Office.IRibbonControl control, bool buttonChecked ) {

			KTOutlookAddInController.Instance.ShowPanelButtonChecked = buttonChecked;
		}

		public bool btnShowHidePanel_GetPressed( Office.IRibbonControl control ) {

			return KTOutlookAddInController.Instance.ShowPanelButtonChecked;
		}

		public bool IsEnabled( Office.IRibbonControl control ) {

			return !KTAddInController.InFailedState( );
		}

		/// <summary>
		/// Looks through the manifest resource names for one that matches without regard to case
		/// and returns the text of the first match.
		/// </summary>
		private static string GetResourceText( string resourceName ) {

			Assembly assembly = Assembly.GetExecutingAssembly( );

			string[] resourceNames = assembly.GetManifestResourceNames( );

			for ( int i = 0; i < resourceNames.Length; i++ ) {

				if ( string.Compare( resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase ) == 0 ) {

					using ( StreamReader resourceReader = new StreamReader( assembly.GetManifestResourceStream( resourceNames[i] ) ) ) {

						if ( resourceReader != null ) {

							return resourceReader.ReadToEnd( );
						}
					}
				}
			}

			// With no match the result is null.
			return null;
		}

		/// <summary>
		/// Falls back to the fixed name when the configured name is null or empty.
		/// </summary>
		private string GetAppName( ) {

			string applicationName = KTConfigController.GetApplicationName( );

			if ( !string.IsNullOrEmpty( applicationName ) ) {

				return applicationName;
			}

			return "Fryske Staveringshifker";
		}
	}
}
