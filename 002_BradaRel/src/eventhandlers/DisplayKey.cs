using System;
using System.Windows.Forms;

namespace BradaRel.eventhandlers
{
    /// <summary>
    /// This class is used as a target for a thread that shows the given data in a message box.
    /// </summary>
    public class DisplayKey : IThreadMethod
    {
        /// <summary>
        /// The method called by a thread. Shows the data in a message box.
        /// </summary>
        public void DoThis(Object data)
        {
            // The box blocks the calling thread until it is dismissed. Null data throws.
            MessageBox.Show(data.ToString());
        }
    }
}
