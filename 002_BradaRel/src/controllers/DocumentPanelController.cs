/*
 * Holds one document, its panel and two per-document flags, both false at construction, and
 * registers itself as the panel's parent so each document-panel pair is handled through one
 * object.
 */
using BradaRel.config;
using BradaRel.diagnostics;
using BradaRel.model;
using BradaRel.panels;
using Microsoft.Office.Interop.Word;
using System.Collections.Concurrent;

namespace BradaRel.controllers
{
    public class DocumentPanelController : IDocumentPanelController
    {
        public DocumentPanelController(IDocument document, IPanel panel)
        {
            Document = document;
            Panel = panel;
            // SetParent is called only after Document and Panel are assigned, so both are already
            // set when the panel receives its parent.
            Panel.SetParent(this);
            SkipRemarking = false;
            KeepMarkingsOnSave = false;
        }

        public IDocument Document { get; set; }

        public IPanel Panel { get; set; }

        public bool SkipRemarking { get; set; }

        public bool KeepMarkingsOnSave { get; set; }
    }
}
