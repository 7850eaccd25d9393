/*
 * Keeps the annotations found in a document and switches their markings on and off. The actual
 * marking, clearing, ignoring, range and overlap work is left to subclasses through the abstract
 * members. Assigning AllAnnotations runs a pipeline that sets ranges, drops ignored annotations,
 * groups the rest by type and builds the overlap map, and SetAnnotations then adds the per-type
 * counts. _MarkedAnnotations records which annotations currently carry a marking, and marking,
 * clearing and removal keep it in step with the per-type lists and counts. When annotations are
 * removed or changed, their marked overlapping neighbours are found through the overlap map and
 * marked again in the configured marking order.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using BradaRel.config;
using BradaRel.controllers;
using BradaRel.definitions;
using BradaRel.diagnostics;
using BradaRel.eventhandlers;
using BradaRel.model.documentobjects;
using BradaRel.panels;
using BradaRel.tools;

namespace BradaRel.model
{
    public abstract class AnnotatedDocument
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(AnnotatedDocument));
        /// <summary>
        /// Serialises ClearClickedAnnotations calls, while bulk marking and clearing lock
        /// syncDocChanges instead, so the two locks do not exclude each other.
        /// </summary>
        protected readonly object SyncEvents = new object();
        /// <summary>
        /// Annotations whose marking is currently shown. An annotation enters only when
        /// MarkAnnotation returns true or through AddToMarkedAnnotations, and leaves when
        /// ClearAnnotation succeeds or it is removed.
        /// </summary>
        protected HashSet<Annotation> _MarkedAnnotations = new HashSet<Annotation>();
        /// <summary>
        /// Maps an annotation to the annotations it overlaps. It is filled by the subclass in
        /// SetAnnotationsOverlap and left untouched by RemoveAnnotation, so removed annotations can
        /// still be looked up to find neighbours to re-mark.
        /// </summary>
        protected Dictionary<Annotation, HashSet<Annotation>> _AnnotationsOverlap;
        protected Dictionary<string, string> ModulesLanguageLevelsRounded = new Dictionary<string, string>();
        protected List<Annotation> _AllAnnotations;
        /// <summary>
        /// Annotations grouped by type, rebuilt from the filtered list each time AllAnnotations is
        /// assigned.
        /// </summary>
        private Dictionary<string, List<Annotation>> _Annotations;
        /// <summary>
        /// Per-type totals handed to the panel's problem counts; RemoveAnnotation decrements them
        /// but never below zero.
        /// </summary>
        private Dictionary<string, int> _AnnotationTypeCounts;

        public abstract bool MarkAnnotation(Annotation annotation);
        public abstract bool ClearAnnotation(Annotation annotation);
        public abstract void IgnoreOnce(Annotation a);
        public abstract void IgnoreAll(Annotation a);
        protected abstract List<Annotation> FilterIgnoredAnnotations(List<Annotation> annotations);
        protected abstract void SetAnnotationRanges(List<Annotation> allAnnotations);
        protected abstract void SetAnnotationsOverlap(List<Annotation> allAnnotations);
        public string DocLanguageLevel { get; set; }
        protected bool ReactivateSelectedAnnotations = false;
        

        public List<Annotation> AllAnnotations {
            get { return _AllAnnotations; }
            protected set {
                _AllAnnotations = value;
                // Ranges are set on the full list before ignored annotations are filtered out. The
                // filtered result then replaces the list, and the type dictionary and overlap map
                // are built from it only, in that order.
                SetAnnotationRanges(_AllAnnotations);
                _AllAnnotations = FilterIgnoredAnnotations(_AllAnnotations);
                SetAnnotationsDict(_AllAnnotations);
                SetAnnotationsOverlap(_AllAnnotations);
            }
        }

        public Dictionary<string, List<Annotation>> Annotations {
            get {
                return _Annotations;
            }
        }
        public Dictionary<string, int> AnnotationTypeCounts {
            get { return _AnnotationTypeCounts; }
            set { _AnnotationTypeCounts = value; }
        }
        protected List<Annotation> AtEndOfAnnotations { get; set; }
        protected List<Annotation> SelectedAnnotations { get; set; }


        protected readonly object syncDocChanges = new object();

        /// <summary>
        /// Only removes the markings of one type; the annotations stay in all lists and counts. An
        /// annotation whose ClearAnnotation returns false stays in _MarkedAnnotations.
        /// </summary>
        public void ClearAnnotations(string annotationType) {
            log.InfoFormat("ClearAnnotations - type: '{0}'", annotationType);
            if (Annotations.ContainsKey(annotationType)) {
                lock (syncDocChanges) {
                    foreach (var annotType in Annotations[annotationType]) {
                        if (ClearAnnotation(annotType)) {
                            _MarkedAnnotations.Remove(annotType);
                        }
                    }
                }
            }
            
        }
        public void MarkSelectedAnnotationTypes(IPanel panel = null) {
            log.Info("MarkSelectedAnnotationTypes");
            if (panel == null) {
                panel = KTAddInController.Instance.GetCurrentPanel();
            }
            MarkAnnotations(new HashSet<string>(panel.CheckedAnnotationTypes));
        }

        protected AnnotatedDocument() {
            
        }


        public void MarkAnnotations(HashSet<string> annotationTypes) {
            MarkAnnotations(Annotations, annotationTypes);
        }
        /// <summary>
        /// Screen updating is switched off while marking and back on afterwards, also when an
        /// exception ends the marking.
        /// </summary>
        public void MarkAnnotations(Dictionary<string, List<Annotation>> annotations, HashSet<string> annotationTypes) {
            log.InfoFormat("MarkAnnotations - annotationTypes: [{0}]", string.Join(", ", annotationTypes));
            if (annotations != null) {
                    KTAddInController.Instance.SetApplicationScreenUpdate(false);


                    try {
                        lock (syncDocChanges) {
                            // Types are marked in the order the configuration gives for marking,
                            // not in the set's order. Types with no entry in the dictionary are
                            // skipped, and only annotations whose MarkAnnotation returns true are
                            // recorded as marked.
                            foreach (string annotationType in KTConfigController.GetConfiguration().OrderAnnotationTypesForMarking(annotationTypes.ToList())) {
                                if (annotations.ContainsKey(annotationType)) {
                                    foreach (Annotation a in annotations[annotationType]) {
                                        if (MarkAnnotation(a)) {
                                            _MarkedAnnotations.Add(a);
                                        }
                                    }
                                }
                            }
                        }
                    } finally {
                        KTAddInController.Instance.SetApplicationScreenUpdate(true);
                    }
            }
        }

        public void ReMarkAnnotations(Annotation changedAnnotation, IPanel panel = null) {
            log.InfoFormat("ReMarkAnnotations - changedAnnotation: '{0}'", changedAnnotation.OriginalText);
            var annotationsToReMark = new HashSet<Annotation> { changedAnnotation };
            ReMarkAnnotations(annotationsToReMark, panel);  
        }
        public void ReMarkAnnotations(HashSet<Annotation> changedAnnotations, IPanel panel = null) {
            log.InfoFormat("ReMarkAnnotations - number of changed annotations: {0}", changedAnnotations.Count);
            try {
                var testRanges = new List<Range>();
                foreach (var a in changedAnnotations) {
                    object start = a.Range.Start;
                    object end = a.Range.End;
                    testRanges.Add(a.Range.Document.Range(ref start, ref end));
                }
                testRanges.ForEach(r => ComObjectController.Cleanup(r));
                
                //This code is also used to remark annotations that were changed by their annotation type process. It ensures that the correct annotation and the correct annotations that are not overlapped anymore are remarked when needed - but not more than needed.
                var annotationsToRemark = GetAnnotationsToReMark(changedAnnotations);
                // Each annotation to re-mark is set inactive and then marked grouped by type in
                // configured order, limited to the panel's checked types, so unchecked types stay
                // unmarked.
                annotationsToRemark.ToList().ForEach(a => a.IsActive = false);
                log.InfoFormat("ReMarkAnnotations - annotationsToRemark: {0}", annotationsToRemark.Count);
                MarkAnnotationsInDisplayOrder(annotationsToRemark, panel);
            } catch (COMException) {
                log.Warn("Failed to re-mark annotations");
            }
        }
        /// <summary>
        /// Turns the set into a per-type dictionary through SortAnnotations so the ordinary
        /// MarkAnnotations path can mark it.
        /// </summary>
        protected void MarkAnnotationsInDisplayOrder(HashSet<Annotation> annotationsToReMark, IPanel panel = null) {
            log.InfoFormat("MarkAnnotationsInDisplayOrder - annotationsToRemark: {0}", annotationsToReMark.Count);
            var sortedAnnotations = SortAnnotations(annotationsToReMark);
            if (panel == null) {
                panel = KTAddInController.Instance.GetCurrentPanel();
            }
            MarkAnnotations(sortedAnnotations, new HashSet<string>(panel?.CheckedAnnotationTypes));
        }
        /// <summary>
        /// Records annotations as marked without calling MarkAnnotation; duplicates are absorbed by
        /// the set.
        /// </summary>
        public void AddToMarkedAnnotations(List<Annotation> annotations) {
            _MarkedAnnotations.UnionWith(annotations);
        }


        public void ClearAllAnnotations() {
            log.Info("ClearAllAnnotations: remove all KT markings and forget them");
            // Nothing happens unless annotations are loaded and at least one is marked.
            if (AllAnnotations != null && _MarkedAnnotations.Count > 0) {
                    KTAddInController.Instance.SetApplicationScreenUpdate(false);
                
                    lock (syncDocChanges) {
                        // Iterates over a copy because successful clears remove entries from the
                        // set being walked; annotations that fail to clear remain marked.
                        foreach (Annotation a in _MarkedAnnotations.ToList())
                        {
                            if (ClearAnnotation(a)) {
                                _MarkedAnnotations.Remove(a);
                            }
                        }
                    }
                    KTAddInController.Instance.SetApplicationScreenUpdate(true);
            }
        }
        /// <summary>
        /// Empties every collection except _AnnotationsOverlap, and releases the annotations' COM
        /// ranges before the list is cleared.
        /// </summary>
        public void RemoveAllAnnotations() {
            log.Info("RemoveAllAnnotations: clear all datastructures with Annotations");
            if(_AnnotationTypeCounts != null)
                _AnnotationTypeCounts.Clear();
            if(_Annotations != null)
                _Annotations.Clear();
            if(_MarkedAnnotations != null)
                _MarkedAnnotations.Clear();
            if (_AllAnnotations != null) {
                ComObjectController.Cleanup(_AllAnnotations.ToList<IRange>()); //convert to ToList so the cleanup and clear do not conflict by sharing the same reference
                _AllAnnotations.Clear();
            }
        }

        public void ClearAndRemoveAnnotations(string text, string annotationType) {
            log.InfoFormat("ClearAndRemoveAnnotations by text: '{0}' and annotationType: '{1}'", text, annotationType);
            if (Annotations != null && Annotations.ContainsKey(annotationType)) {
                var remarkAnnotations = new HashSet<Annotation>();
                
                // Matching trims and lower-cases the range text but only lower-cases the argument,
                // so an argument with leading or trailing spaces matches nothing. Matches are
                // collected first because RemoveAnnotation takes them out of this same list.
                foreach (var a in Annotations[annotationType]) {
                    if (a.Range.Text.Trim().ToLower().Equals(text.ToLower())) {
                        remarkAnnotations.Add(a);
                    }
                }
                foreach (var a in remarkAnnotations) {
                    ClearAnnotation(a);
                    RemoveAnnotation(a);
                }
                // By now the removed annotations are no longer in _MarkedAnnotations, so only
                // their marked overlapping neighbours are marked again.
                ReMarkAnnotations(remarkAnnotations);
                
            }
        }
        public void RemoveAnnotationsWithReasonOfType(string reason, string annotationType) {
            log.InfoFormat("RemoveAnnotationsWithReasonOfType with reason: '{0}' and annotationType: '{1}'", reason, annotationType);
            // A null or empty reason removes nothing, and annotations with a null Reason never
            // match.
            if (!string.IsNullOrEmpty(reason) && Annotations != null && Annotations.ContainsKey(annotationType)) {
                var remarkAnnotations = new HashSet<Annotation>();
                // ToList copies the matches because RemoveAnnotation edits the list being
                // filtered.
                foreach (var a in Annotations[annotationType].Where(a => reason.Equals(a.Reason)).ToList()) {
                    remarkAnnotations.Add(a);
                    ClearAnnotation(a);
                    RemoveAnnotation(a);
                }
                ReMarkAnnotations(remarkAnnotations);
            }
        }
        
        public void RemoveAnnotation(Annotation a) {
            // Takes the annotation out of the count, its type list, the full list and the marked
            // set, but not out of the overlap map. It does not clear the marking, so callers call
            // ClearAnnotation first.
            if (_AnnotationTypeCounts.ContainsKey(a.Type) && _AnnotationTypeCounts[a.Type] > 0) {
                _AnnotationTypeCounts[a.Type]--;
            }
            if(_Annotations.ContainsKey(a.Type))
                _Annotations[a.Type].Remove(a);
            _AllAnnotations.Remove(a);
            _MarkedAnnotations.Remove(a);
        }

        /// <summary>
        /// Among marked annotations whose range holds the position (start inclusive, end
        /// exclusive), picks the one with the lowest configured marking order; on a tie the first
        /// one met is kept. Example: ranges 5–12 with order 2 and 8–20 with order 1 give the second
        /// at position 10, and at position 12 only the second matches. Returns null when none
        /// covers the position.
        /// </summary>
        public Annotation GetTopMarkedAnnotationAt(int position) {
            Annotation topAnnot = null;
            int markingOrder = int.MaxValue;
            foreach (var annot in _MarkedAnnotations) {
                if (position >= annot.Range.Start 
                    && position < annot.Range.End) {
                    int aMOrder = KTConfigController.GetConfiguration().GetAnnotationTypeMarkingOrder(annot.Type);
                    if (aMOrder < markingOrder) {
                        markingOrder = aMOrder;
                        topAnnot = annot;
                    }
                }
            }
            return topAnnot;
        }

        /// <summary>
        /// Collects the categories of addable types that have an annotation covering the position;
        /// once a category is found, its remaining types are not searched.
        /// </summary>
        public HashSet<string> GetAddableAnnotationCategoriesAt(int position) {
            var categories = new HashSet<string>();
            KTConfiguration config = KTConfigController.GetConfiguration();
            foreach (string type in config.AddableAnnotationTypes) {
                string category = config.AnnotationTypeCategories[type];
                if (!categories.Contains(category) && _Annotations.ContainsKey(type)) {
                    foreach (var annot in _Annotations[type]) {
                        if (position >= annot.Range.Start && position < annot.Range.End) {
                            categories.Add(category);
                            break; //works if all ranges of annotations are 'closed';
                        }
                    }
                }
            }
            return categories;
        }
        /// <summary>
        /// Runs as one undo step. Every selected annotation is unmarked; with space set, those in
        /// AtEndOfAnnotations are kept and marked again. All others are removed, their marked
        /// overlapping neighbours are re-marked, and the panel's counts are refreshed.
        /// </summary>
        public void ClearClickedAnnotations(bool space = false) {
            lock (SyncEvents) {
                if (SelectedAnnotations != null && SelectedAnnotations.Count > 0) {
                    log.Info("ClearClickedAnnotations (KeyDownHook) - user typed in/after one or more annotations");
                    KTAddInController.Instance.StartUndoRecord(Properties.Resources.ActionClear);

                    bool removed = false;
                    var remarkAnnotations = new HashSet<Annotation>();
                        foreach (var annot in SelectedAnnotations) {
                            ClearAnnotation(annot);
                            // Equivalent to !space || !AtEndOfAnnotations.Contains(annot), so
                            // without space every selected annotation is removed.
                            if(!space || (space && !AtEndOfAnnotations.Contains(annot)))
                            {
                                RemoveAnnotation(annot);
                                remarkAnnotations.Add(annot);
                                removed = true;
                            }
                        }
                        foreach(var annot in remarkAnnotations){
                            SelectedAnnotations.Remove(annot);
                        }
                        ReMarkAnnotations(remarkAnnotations);
                        // What remains in SelectedAnnotations are the kept annotations, whose
                        // markings were cleared above and are restored here.
                        foreach (var a in SelectedAnnotations) {
                            MarkAnnotation(a);
                        }
						// Dropping the selection makes a repeated call do nothing until
						// annotations are selected again.
						SelectedAnnotations = null;
                        if (removed) {
                            KTAddInController.Instance.GetCurrentPanel().UpdateProblemCounts(AnnotationTypeCounts);
                        }
                    KTAddInController.Instance.EndUndoRecord();
                }
            }
        }

        public bool HasMarkingsActive() {
            return _MarkedAnnotations.Count > 0;
        }

        /// <summary>
        /// Walks AllAnnotations forwards to find the previous neighbour, or backwards to find the
        /// next one. It keeps each marked annotation of the requested category (any category when
        /// null) on the wanted side of currentPos and stops at the first one that is not, so the
        /// last one kept is the closest when the list is in start order. Example: marked starts 10,
        /// 30 and 50 with currentPos 35 give 30 for previous and 50 for next.
        /// </summary>
        public Annotation GetNeighborMarkedAnnotation(bool next, int currentPos, string annotationCategory = null) {
            if (AllAnnotations == null)
                return null;
            KTConfiguration conf = KTConfigController.GetConfiguration();
            Annotation nextAnnot = null;

            IEnumerable<Annotation> iterate = AllAnnotations;
            if (next)
                iterate = Enumerable.Reverse(AllAnnotations);
            foreach (Annotation a in iterate) {
                if (_MarkedAnnotations.Contains(a) && (annotationCategory == null || conf.AnnotationTypeCategories[a.Type].Equals(annotationCategory))) {
                    if ((!next && a.Range.Start < currentPos) || (next && a.Range.Start > currentPos)) {
                        nextAnnot = a;
                    } else {
                        break;
                    }
                }
            }
            log.InfoFormat("GetNeighborMarkedAnnotation - next: {0}, currentPost: {1}, annotationCategory: '{2}', found neighbor: '{3}'", next, currentPos, annotationCategory, nextAnnot?.OriginalText);
            return nextAnnot;
        }

        public void SetAnnotations(List<Annotation> annotations)
        {
            // The setter must run first because the counts are read from the type dictionary it
            // builds.
            AllAnnotations = annotations;
            SetAnnotationTypeCounts();
        }

        /// <summary>
        /// Every configured type gets an entry, 0 when it has no annotations; types that are found
        /// but not configured get none.
        /// </summary>
        protected void SetAnnotationTypeCounts() {
            AnnotationTypeCounts = new Dictionary<string, int>();
            foreach (AnnotationTypeElement type in KTConfigController.GetConfiguration().AnnotationTypeElements) {
                AnnotationTypeCounts[type.Name] = Annotations.ContainsKey(type.Name) ? Annotations[type.Name].Count : 0;
            }
        }

        /// <summary>
        /// Keeps the list order within each type.
        /// </summary>
        private void SetAnnotationsDict(List<Annotation> allAnnotations) {
            _Annotations = new Dictionary<string, List<Annotation>>();
            foreach (Annotation a in allAnnotations) {
                List<Annotation> annotList;
                if (_Annotations.ContainsKey(a.Type)) {
                    annotList = _Annotations[a.Type];
                }else {
                    annotList = new List<Annotation>();
                    _Annotations.Add(a.Type, annotList);
                }
                annotList.Add(a);
            }
        }

        /// <summary>
        /// Starts from the changed annotations that are marked, adds every marked annotation
        /// overlapping any of them, and repeats on the result while it grows, so chains of overlaps
        /// are followed. Example: with marked A changed, A overlapping B and B overlapping C, pass
        /// one gives {A, B}, pass two {A, B, C}, and pass three adds nothing and returns. The set
        /// only grows within _MarkedAnnotations, which ends the recursion.
        /// </summary>
        private HashSet<Annotation> GetAnnotationsToReMark(HashSet<Annotation> changedAnnotations) {
            log.InfoFormat("GetAnnotationsToReMark - changedAnnotations (types): [{0}]", string.Join(", ", changedAnnotations.Select(a => a.Type)));
            var remarkAnnotations = new HashSet<Annotation>();
            foreach (Annotation aC in changedAnnotations) {
                if (_MarkedAnnotations.Contains(aC))
                    remarkAnnotations.Add(aC);
            }
            var remarkCount = remarkAnnotations.Count;
            foreach (Annotation aC in changedAnnotations) {
                if (_AnnotationsOverlap.ContainsKey(aC))
                    foreach (Annotation aO in _AnnotationsOverlap[aC]) {
                        if (_MarkedAnnotations.Contains(aO))
                            remarkAnnotations.Add(aO);
                    }
            }
            if (remarkAnnotations.Count > remarkCount) //if an overlapped annotation was added, check for every annotation to see if not more have been added with an overlap on this second layer
                return GetAnnotationsToReMark(remarkAnnotations);
            return remarkAnnotations;
        }

        /// <summary>
        /// Returns an entry, possibly empty, for each type in configured marking order; an
        /// annotation whose type is not among those keys makes the indexer throw.
        /// </summary>
        private Dictionary<string, List<Annotation>> SortAnnotations(HashSet<Annotation> annotationSet) {
            var dict = new Dictionary<string, List<Annotation>>();
            //ensure there is a key-value entry for every possible key/configuration set
            foreach (var key in KTConfigController.GetConfiguration().AnnotationTypesOrderedForMarking) {
                dict.Add(key, new List<Annotation>());
            }
            foreach (var a in annotationSet) {
                dict[a.Type].Add(a);
            }
            return dict;
        }

    }
}
