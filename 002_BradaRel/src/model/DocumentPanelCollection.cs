using System.Collections.Generic;
using BradaRel.config;
using BradaRel.controllers;
using BradaRel.panels;

namespace BradaRel.model
{
    /// <summary>
    /// Links each open document to its panel controller, keyed by DocId; this version is not
    /// thread-safe.
    /// </summary>
    public class DocumentPanelCollection: Dictionary<string, DocumentPanelController> {
        public DocumentPanelCollection() {

        }
        public DocumentPanelController AddItem(IDocument document, IPanel panel) {
            string id = document.DocId;
                var collectionItem = new DocumentPanelController(document, panel);
                // Add throws ArgumentException if the id is already present.
                Add(id, collectionItem);
                return collectionItem;
        }
        public void RemoveItem(string id) {
            Remove(id);
        }
        public bool ContainsItem(string id) {
            return !string.IsNullOrEmpty(id) && ContainsKey(id);
        }
        public DocumentPanelController GetItem(string id) {
            if(!string.IsNullOrEmpty (id) && ContainsKey(id)) {
                return this[id];
            }
            return null;
        }
        /// <summary>
        /// Re-keys the entry and updates the document's own DocId to match; returns null if oldId
        /// is unknown or newId is already in use, leaving the entry as it was.
        /// </summary>
        public DocumentPanelController UpdateItemId(string oldId, string newId) {
            DocumentPanelController cItem = GetItem(oldId);
            if (cItem != null && !ContainsKey(newId)) {
                RemoveItem(oldId);
                cItem.Document.DocId = newId;
                Add(newId, cItem);
                return cItem;
            }
            return null;
        }
    }
}
