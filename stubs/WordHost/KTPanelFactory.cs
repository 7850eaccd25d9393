// The example's add-in part: the panel factory of the plain-language controller, a KTPanel (or a SonalingPanel) in a task pane of the Word window.
using System;

using BradaRel;
using BradaRel.controllers;
using BradaRel.panels;

using Microsoft.Office.Tools;

using Word = Microsoft.Office.Interop.Word;

namespace WordHost {

	internal class KTPanelFactory : PanelFactory {

		// Asked for each new panel.
		private readonly Func<bool> sonaling;

		public KTPanelFactory( CustomTaskPaneCollection taskPanes, Word.Application application, Func<bool> sonaling ) : base( taskPanes, application ) {

			this.sonaling = sonaling;
		}

		public override IPanel CreatePanel( object target ) {

			return AddTaskPane( sonaling( ) ? (AbstractPanel)new SonalingPanel( ) : new KTPanel( ), KTAddInController.Instance.ShowPanelButtonChecked );
		}
	}
}
