using BradaRel.model;
using BradaRel.panels;

namespace BradaRel.controllers
{
    /// <summary>
    /// Couples one open document with its panel.
    /// </summary>
    public interface IDocumentPanelController
    {
        IDocument Document { get; set; }

        IPanel Panel { get; set; }

        bool SkipRemarking { get; set; }

        bool KeepMarkingsOnSave { get; set; }
    }
}
