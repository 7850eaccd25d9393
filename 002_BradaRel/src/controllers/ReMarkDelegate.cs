using BradaRel.model;
using BradaRel.panels;

namespace BradaRel.controllers
{
    /// <summary>
    /// Restores the markings of a document after a save.
    /// </summary>
    public delegate void ReMarkDelegate(IDocument document, IPanel panel);
}
