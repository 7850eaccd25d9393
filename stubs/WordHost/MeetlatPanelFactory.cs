// The example's add-in part: the panel factory of the questionnaire controller, a MeetlatPanel in a task pane of the Word window, hidden until the questionnaire starts.
using BradaRel.panels;
using BradaRel.panels.meetlat;

using Microsoft.Office.Tools;

using Word = Microsoft.Office.Interop.Word;

namespace WordHost {

	internal class MeetlatPanelFactory : PanelFactory {

		public MeetlatPanelFactory( CustomTaskPaneCollection taskPanes, Word.Application application ) : base( taskPanes, application ) {
		}

		public override IPanel CreatePanel( object target ) {

			return AddTaskPane( new MeetlatPanel( ), false );
		}
	}
}
