using BradaRel.diagnostics;
using BradaRel.model;
using System;
using System.Windows.Forms;

namespace BradaRel.eventhandlers
{
    /// <summary>
    /// This class is used as a target for a thread to clear the clicked annotations
    /// of the current document after a key press.
    /// </summary>
    public class ClearSelectedAnnotations : IThreadMethod
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ClearSelectedAnnotations));

        public AnnotatedDocument CurrentDocument { get; set; }

        /// <summary>
        /// The method called by a thread. It accepts the pressed key and clears the clicked
        /// annotations of the current document, telling it whether the key was a space.
        /// </summary>
        public void DoThis(Object data)
        {
            try
            {                
                // An unset document makes this a no-op. The data must be a boxed Keys value. A
                // wrong type makes the cast throw, and that exception is logged here rather than
                // escaping the thread.
                if (CurrentDocument != null)
                {
                    var key = (Keys) data;
                    CurrentDocument.ClearClickedAnnotations(key == Keys.Space);
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception in ClearSelectedAnnotations.DoThis", ex);
            }
        }
    }
}
