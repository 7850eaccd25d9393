using System;

namespace BradaRel.eventhandlers {
    /// <summary>
    /// Event args for selection change event with the name of the clicked annotation
    /// and whether it has been checked or not.
    /// </summary>
    public class ProblemOverviewSelectionChangeEventArgs : EventArgs {
        /// <summary>
        /// Immutable after construction: the name is the clicked annotation, and value becomes
        /// Checked.
        /// </summary>
        public ProblemOverviewSelectionChangeEventArgs(string name, bool value) {
            AnnotationName = name;
            Checked = value;
        }
        public bool Checked { get; private set; }

        public string AnnotationName { get; private set; }
    }
}
