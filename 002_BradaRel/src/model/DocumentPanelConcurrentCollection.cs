/*
 * Keeps the document-panel controllers keyed by document id in a ConcurrentDictionary, wrapping
 * its Try methods so that additions, lookups and removals return the controller or null instead of
 * throwing. Re-keying removes the entry, writes the new id into the document and adds it back, so
 * the key and the document's DocId stay equal.
 */
using System.Collections.Concurrent;
using BradaRel.config;
using BradaRel.controllers;
using BradaRel.panels;

namespace BradaRel.model
{
    public class DocumentPanelConcurrentCollection: ConcurrentDictionary<string, DocumentPanelController> {
        protected readonly object syncLock = new object();
        public DocumentPanelController AddItem(IDocument document, IPanel panel) {
            string id = document.DocId;
			// The check and TryAdd are separate steps; if another thread adds the same id between
			// them, TryAdd fails and null is returned.
			if (!ContainsItem(id)) {
                var collectionItem = new DocumentPanelController(document, panel);
                return TryAdd(id, collectionItem) ? collectionItem :  null; //Or null if the add fails
				
			}
            return null;
        }
        public DocumentPanelController RemoveItem(string id) {
            // Returns null when the id is absent.
            TryRemove(id, out var dItem);
            return dItem;
        }
        public bool ContainsItem(string id) {
            return !string.IsNullOrEmpty(id) && ContainsKey(id);
        }
        public DocumentPanelController GetItem(string id) {
            if (!string.IsNullOrEmpty(id)) {
                TryGetValue(id, out var dItem);
                return dItem;
            }
            return null;
        }
        public DocumentPanelController UpdateItemId(string oldId, string newId) {
            // The lock only orders callers of UpdateItemId among themselves. If newId is already
            // taken, the item stays as it was and null is returned.
            lock (syncLock) {
                if (!ContainsKey(newId) && TryRemove(oldId, out DocumentPanelController cItem)) {
                    cItem.Document.DocId = newId;
                    return TryAdd(newId, cItem) ? cItem : null;
                }
            }
            return null;
        }
    }
}
