// The example's add-in part: what a Word add-in hands the library (logging, its assembly, the ribbon delegates, the controllers with their panel factories, Word's events) and the calls of its buttons and right-click menu.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

using BradaRel.config;
using BradaRel.controllers;
using BradaRel.controllers.meetlat;
using BradaRel.diagnostics;
using BradaRel.eventhandlers;
using BradaRel.forms;
using BradaRel.model;
using BradaRel.model.meetlat;

using Microsoft.Office.Core;

using Word = Microsoft.Office.Interop.Word;

namespace WordHost {

	public class WordAddIn {

		private readonly Host host;

		private readonly Dictionary<string, Func<string, Task>> contextMenuActions;

		private MyWordList myWordList;

		public WordAddIn( Host host, bool sonaling ) {

			this.host = host;
			Sonaling = sonaling;
			contextMenuActions = new Dictionary<string, Func<string, Task>> {
				{ "AlternativeClick", tag => Run( ( ) => WordContextMenuEventHandlers.alternative_Click( tag ) ) },
				{ "SubmitUnmarkedWord", tag => WordContextMenuEventHandlers.submitUnmarkedWord_Click( tag ) },
				{ "SubmitMarkedWord", tag => WordContextMenuEventHandlers.submitMarkedWord_Click( tag ) },
				{ "IgnoreOnce", tag => Run( WordContextMenuEventHandlers.ignoreOnce_Click ) },
				{ "IgnoreAll", tag => Run( WordContextMenuEventHandlers.ignoreAll_Click ) },
				{ "RemoveWord", tag => Run( WordContextMenuEventHandlers.removeWord_Click ) },
				{ "ReplaceAll", tag => Run( ( ) => WordContextMenuEventHandlers.replaceAll_Click( tag ) ) },
			};
		}

		// New panels are SonalingPanels instead of KTPanels.
		public bool Sonaling { get; set; }

		// False while a check runs (ToggleRibbonCheckButtonEnabled).
		public bool CheckButtonEnabled { get; private set; } = true;

		// As a Word add-in's Startup: logging, the delegates, the controllers, the configuration, then
		// Word's events.
		public async Task StartupAsync( ) {

			LogManager.InitializeLogger( LogManager.FallbackRegPathStaveringWord );

			KTAddInController.GetAddInAssembly = ( ) => Assembly.GetExecutingAssembly( );
			KTAddInController.InvalidateRibbons = host.Invalidate;
			// The panel button's pressed state is read from ShowPanelButtonChecked.
			KTAddInController.TogglePanelVisibleButton = pressed => host.Invalidate( );
			KTAddInController.ToggleRibbonCheckButtonEnabled = enabled => {
				CheckButtonEnabled = enabled;
				host.Invalidate( );
			};
			KTAddInController.EnteredFailedState = ( ) => host.Invalidate( );

			Word.Application word = host.Word;
			KTMeetlatWordAddInController.Initialize( word,
				new KTPanelFactory( host.CustomTaskPanes, word, ( ) => Sonaling ),
				new MeetlatPanelFactory( host.CustomTaskPanes, word ) );

			// Panels read the user's configuration, so it is loaded before any document is hooked.
			await KTAddInController.Instance.LoadConfigAsync( );

			word.DocumentChange += ( ) => Handle( SwitchToCurrentDocument );
			word.WindowActivate += ( document, window ) => Handle( SwitchToCurrentDocument );
			word.WindowSelectionChange += selection => Handle( KTAddInController.Instance.DoSelectionChange );
			word.DocumentBeforeSave += Word_DocumentBeforeSave;
		}

		public void Shutdown( ) {

			KTAddInController.Instance.Shutdown( );
		}

		// The ribbon's state for a window.
		public bool CheckEnabled( ) {

			return CheckButtonEnabled && !KTAddInController.InFailedState( ) && KTMeetlatWordAddInController.Instance.CurrentDocumentIsAllowedToDoKT( );
		}

		public bool PanelPressed( ) {

			return KTAddInController.Instance.ShowPanelButtonChecked;
		}

		public bool QuestionnaireEnabled( ) {

			return KTMeetlatWordAddInController.HasMeetlat( );
		}

		// The ribbon's buttons. Each gets the ribbon control, whose Context is the Word window.

		public async void Check( IRibbonControl control ) {

			await KTEventHandlers.CheckCurrentDocument( control, new DocCheckEventArgs( DocCheckEventArgs.CheckTypes.readability ) );
		}

		public void ClearMarkings( IRibbonControl control ) {

			KTEventHandlers.RemoveAnalysisCurrentDocument( control );
		}

		public void SaveWithMarkings( IRibbonControl control ) {

			KTEventHandlers.SaveWithMarkingsCurrentDocument( control );
		}

		public void TogglePanel( IRibbonControl control, bool pressed ) {

			KTAddInController.Instance.ShowPanelButtonChecked = pressed;
		}

		public void StartQuestionnaire( IRibbonControl control ) {

			KTEventHandlers.startMeetlatButton_Click( );
		}

		public void StopQuestionnaire( IRibbonControl control ) {

			KTEventHandlers.goKTFromMeetlat( );
		}

		// The questionnaire's saved results of the document.
		public async void ShowQuestionnaireResults( IRibbonControl control ) {

			KTMeetlatWordAddInController.Instance.ChangeToMeetlatCurrentDocument( );
			await KTMeetlatWordAddInController.MeetlatInstance.StartMeetlatResultSessionCurrentDocument( control );
		}

		// The personal word list, kept between clicks as Word keeps its dialogs.
		public async void ShowMyWordList( IRibbonControl control ) {

			if ( myWordList == null || myWordList.IsDisposed ) {

				myWordList = new MyWordList( );
			}
			myWordList.Show( );
			await myWordList.RefreshContentAsync( );
		}

		// The about box; with zipFile its logs link writes the diagnostics zip, without it opens
		// the log file.
		public void ShowAbout( IRibbonControl control, bool zipFile ) {

			new AboutTorbeRel( zipFile ).Show( );
		}

		// The installer's connection check with the configured server, user and proxy, writing to
		// the installer session.
		public void ShowConnectionCheck( IRibbonControl control ) {

			KTConfiguration config = KTConfigController.GetConfiguration( );
			ProxyConfiguration proxy = KTConfigController.GetProxyConfiguration( );
			var form = new CheckServerConnectionForm( );
			form.SetWebserviceData( config.WebserviceURL, proxy.ProxyType, proxy.UseDefaultCredentials, config.Username, config.GetPassword( ) );
			form.SetInstallSession( host.InstallSession );
			form.Show( );
		}

		// The right-click menu's content (customUI menu XML), or null when the document has no check.
		public string ContextMenuContent( ) {

			IDocument document = KTAddInController.Instance.GetCurrentDocument( );
			return document != null && document.HasEvaluation ? CustomUIContextMenuController.BuildContextMenu( ) : null;
		}

		public async void ContextMenuAction( string onAction, string tag ) {

			Func<string, Task> action;
			if ( contextMenuActions.TryGetValue( onAction, out action ) ) {

				await action( tag );
			}
			else {

				Console.Error.WriteLine( "WordHost: no menu action " + onAction );
			}
		}

		// Word's document events: the plain-language controller keeps a panel per document, the
		// questionnaire controller too when configured, then the router follows the active one.
		private void SwitchToCurrentDocument( ) {

			KTMeetlatWordAddInController.KTInstance.SwitchToCurrentDocument<KTWordDocument>( );
			if ( KTMeetlatWordAddInController.HasMeetlat( ) ) {

				KTMeetlatWordAddInController.MeetlatInstance.SwitchToCurrentDocument<MeetlatDocument>( );
			}
			KTMeetlatWordAddInController.Instance.SwitchToCurrentDocument( );
		}

		// Before Word saves: the markings leave the text (unless saving with markings), then the
		// controller follows the save to its end.
		private void Word_DocumentBeforeSave( Word.Document document, ref bool saveAsUI, ref bool cancel ) {

			try {

				KTWordAddInController controller = KTMeetlatWordAddInController.Instance.CurrentDocumentIsUsingMeetlat( )
					? KTMeetlatWordAddInController.MeetlatInstance
					: KTMeetlatWordAddInController.KTInstance;
				string documentId = WordDocument.GetDocumentId( document );
				if ( !controller.SaveWithMarkings ) {

					controller.ClearCurrentMarkingsOnDocumentSave( documentId );
					controller.RestoreOriginalTextFormatting( documentId );
				}
				controller.TrackDocumentSave( document, ref saveAsUI, ref cancel );
			}
			catch ( Exception e ) {

				Console.Error.WriteLine( "WordHost: DocumentBeforeSave failed: " + e );
			}
		}

		// Word ignores what an add-in's event handler throws.
		private static void Handle( Action handler ) {

			try {

				handler( );
			}
			catch ( Exception e ) {

				Console.Error.WriteLine( "WordHost: event handler failed: " + e );
			}
		}

		private static Task Run( Action action ) {

			action( );
			return Task.CompletedTask;
		}
	}
}
