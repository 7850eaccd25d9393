using System.Threading.Tasks;

namespace BradaRel.eventhandlers
{
    /// <summary>
    /// The panel asks for a check of its document. The handler runs the check asynchronously.
    /// </summary>
    public delegate Task DocumentCheckEventHandler(object sender, DocCheckEventArgs e);
}
