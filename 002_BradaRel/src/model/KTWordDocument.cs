/*
 * Marks the results of an evaluation in a Word document by underlining or highlighting annotation
 * ranges, and clears, replaces or ignores them again. SetEvaluationResults loads annotations and
 * language levels and sets the evaluation flag. RemoveEvaluation strips marks, annotations and
 * formatting and resets that flag. Marking state is shared with the base class through
 * _MarkedAnnotations. ClearAnnotation removes formatting from a whole range, which also wipes
 * overlapping marks, so it uses MarkedAnnotationsAtThisRange to find the affected annotations and
 * marks them again. The ignore sets outlive a single evaluation and are read by
 * FilterIgnoredAnnotations. User actions run inside one undo record each.
 */
using BradaRel.controllers;
using BradaRel.diagnostics;
using BradaRel.model.color;
using BradaRel.model.documentobjects;
using BradaRel.panels;
using BradaRel.webservice.messages;
using BradaRel.config;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Linq;
using BradaRel.Properties;

namespace BradaRel.model
{
    public class KTWordDocument : WordDocument, IDocument
    {

        /// <summary>
        /// Filled by IgnoreAll with trimmed, lower-cased text; FilterIgnoredAnnotations compares it
        /// with the lower-cased but untrimmed OriginalText.
        /// </summary>
        private HashSet<string> IgnoredWords = new HashSet<string>();
        /// <summary>
        /// Filled by IgnoreOnce with range copies; IsIgnored looks them up by position through
        /// Range.IsEqual, not by set membership.
        /// </summary>
        private HashSet<Range> IgnoredRanges = new HashSet<Range>();

        private static readonly ILog log = LogManager.GetLogger(typeof(KTWordDocument));
        /// <summary>
        /// Set only by SetEvaluationResults and cleared by RemoveEvaluation; it gates
        /// GetModulesLanguageLevelsRounded.
        /// </summary>
        protected bool _HasEvaluation = false;
        /// <summary>
        /// Cached answer of IsAllowedToDoKT, kept when the document property check returns null.
        /// </summary>
        private bool _IsAllowedToDoKT = true;

         /// <summary>
         /// The color translator maps an annotation's marking color to a WdColor for underlines and
         /// to a WdColorIndex for highlights.
         /// </summary>
         public KTWordDocument(Microsoft.Office.Interop.Word.Document document, IWordColor colorTranslator): base(document){ 
            this.ColorTranslator = colorTranslator;
        }

        ~KTWordDocument()
        {
            this.IgnoredRanges.Clear();
        }

        public override bool HasEvaluation {
            get { return _HasEvaluation; }
        }

        public IWordColor ColorTranslator { get; set; }

        /// <summary>
        /// set marking for document text + store marking in allmarks
        /// </summary>
        public override bool MarkAnnotation(Annotation annotation)
        {
            // An inactive annotation whose type is configured is formatted; on success it is added
            // to _MarkedAnnotations, set active, and the method returns true. An active annotation
            // is only formatted again when its range's current color differs, for example after
            // clearing a neighbour wiped it. That path returns false, as does an inactive
            // annotation whose type has no configured element.
            bool done = false;
            if ((!annotation.IsActive))
            {
                // A null element means the type is not configured, and such annotations are never
                // marked.
                if (KTConfigController.GetConfiguration().AnnotationTypeElements[annotation.Type] != null)
                {
                    // Word highlights take only a palette index (WdColorIndex), while underline
                    // color takes a full WdColor, so each marking type asks the translator
                    // differently.
                    if (annotation.MarkingType == MarkingType.underline)
                    {
                        WdColor color = ColorTranslator.GetColor(annotation.MarkingColor);
                        done = underlineRange(annotation.Range, WdUnderline.wdUnderlineThick, color);
                    }
                    else
                    {
                        WdColorIndex colorIndex = ColorTranslator.GetColorIndex(annotation.MarkingColor);
                        done = highlightRange(annotation.Range, colorIndex);
                    }
                    if (done)
                    {
                        _MarkedAnnotations.Add(annotation);
                        annotation.IsActive = true;
                    }
                    return done;
                }
            }
            else
            {
                if (annotation.MarkingType == MarkingType.underline)
                {
                    WdColor color = ColorTranslator.GetColor(annotation.MarkingColor);
                    // Comparing first skips a formatting call through COM when the mark is still
                    // intact.
                    if (annotation.Range.Font.UnderlineColor != color)
                    {
                        underlineRange(annotation.Range, WdUnderline.wdUnderlineThick, color);
                    }
                }
                else
                {
                    WdColorIndex color = ColorTranslator.GetColorIndex(annotation.MarkingColor);
                    if (annotation.Range.HighlightColorIndex != color)
                    {
                        highlightRange(annotation.Range, color);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// clear marking for annotation from document + from allmarks
        /// </summary>
        public override bool ClearAnnotation(Annotation annotation)
        {
            // Only active annotations of a configured type are cleared; anything else returns
            // false untouched.
            if (annotation.IsActive && KTConfigController.GetConfiguration().AnnotationTypeElements[annotation.Type] != null)
            {
                Range range = annotation.Range;
                int start = range.Start;
                // Example: originally 10..18 gives delta 8; if the user deleted three characters
                // inside, the range is now 10..15, its length 5 is below 8, and the range is
                // widened below.
                int delta = annotation.OriginalEnd - annotation.OriginalStart;
                bool isTemporyRange = false;
                HashSet<Annotation> markedAnnotationsAlssoInSameRange = null; 
               
                //check whether the range became shorter than the original annotation
                if ((range.End - start) < delta)
                {
                    // Continuing the example, temporyEnd is 18, pulled back to the end of the
                    // document's last word if it lies beyond it.
                    int temporyEnd = start + delta;
                    //check whether tentative End is beyond EndOfDocument 
                    // -> if yes: reset to EndOfDocument
                    Words LastWord = this.Document.Words;
                    Range endOfDocumentRange = LastWord.Last;
                    int LastWordEnd = endOfDocumentRange.End;
                    if (temporyEnd > LastWordEnd)
                    {
                        temporyEnd = LastWordEnd;
                    }
                    //cleanup
                    ComObjectController.Cleanup(endOfDocumentRange);
                    ComObjectController.Cleanup(LastWord);
                    //make range spanning at least to delta
                    try {
                        // Gives 10..17 in the example; annotation.Range itself is left unchanged.
                        range = this.Document.Range(start, temporyEnd - 1);
                        // Marks the range as created here, so only this copy is released at the
                        // end.
                        isTemporyRange = true;
                    }
                    catch(System.Runtime.InteropServices.COMException cOMException)
                    {
                        // On failure the annotation's own, shorter range is cleared and
                        // isTemporyRange stays false.
                        log.InfoFormat("Invalid Range for {0} -> {1}", annotation.OriginalText, cOMException.ToString());
                    }
                    
                    //remember markedAnnotationsAlssoInSameRange
                    try
                    {
                        markedAnnotationsAlssoInSameRange = new HashSet<Annotation>();
                        // The single character temporyEnd-1..temporyEnd, 17..18 in the example, is
                        // checked for other marked annotations touching the end, because clearing
                        // the widened range also removes their formatting.
                        Range shortenedRange = this.Document.Range(temporyEnd - 1, temporyEnd);
                        foreach (Annotation annot in MarkedAnnotationsAtThisRange(shortenedRange).Item1)
                        {
                            if (annot != annotation)
                            {
                                markedAnnotationsAlssoInSameRange.Add(annot);
                            }
                        }
                        ComObjectController.Cleanup(shortenedRange);
                        shortenedRange = null;
                    } catch (System.Runtime.InteropServices.COMException cOMException)
                    {
                        log.InfoFormat("Invalid Range for looking up annotations at this Range ({0},{1}) -> {2}", 
                                       temporyEnd - 1, temporyEnd, cOMException.ToString());
                    }
                }

                bool done = false;
                IEnumerable<Annotation> toReMark = null;
                if (annotation.MarkingType == MarkingType.underline)
                {
                    // Clearing sets no underline and black underline color on the whole range,
                    // which also strips underlines of other annotations in it.
                    done = underlineRange(range, WdUnderline.wdUnderlineNone, WdColor.wdColorBlack);
                    if(done)
                    {
                        // Collects overlapping annotations of the same marking type but another
                        // annotation type, whose formatting was just removed with this one.
                        toReMark = getAnnotationsToRemark(annotation, range, BradaRel.config.MarkingType.underline);
                    }
                }
                else
                {
                    done = highlightRange(range, WdColorIndex.wdAuto);
                    if(done)
                    {
                        toReMark = getAnnotationsToRemark(annotation, range, BradaRel.config.MarkingType.highlight);
                    }
                }

                if (done)
                {
                    if (toReMark != null && toReMark.Count() > 0)
                    {
                        if (markedAnnotationsAlssoInSameRange == null)
                        {
                            markedAnnotationsAlssoInSameRange = new HashSet<Annotation>();
                        }
                        foreach (Annotation annot in toReMark) { markedAnnotationsAlssoInSameRange.Add(annot); }
                    }

                    if (markedAnnotationsAlssoInSameRange != null)
                    {
                        foreach (Annotation annot in markedAnnotationsAlssoInSameRange)
                        {
                            // Setting IsActive to false makes MarkAnnotation take its inactive
                            // path, so the formatting is applied again and the annotation is added
                            // back as marked.
                            annot.IsActive = false;
                            MarkAnnotation(annot);
                        }
                    }
                    // The cleared annotation is removed only after the others are marked again;
                    // getAnnotationsToRemark already excludes it because it shares its own type.
                    _MarkedAnnotations.Remove(annotation);
                    annotation.IsActive = false;
                }
                
                // Only a range created in this method is released; annotation.Range belongs to the
                // annotation.
                if (isTemporyRange)
                {
                    ComObjectController.Cleanup(range);
                    range = null;
                }
                return done;
            }
            return false;
        }

        /// <summary>
        /// MarkedAnnotationsAtThisRange builds its list once, but Where is lazy, so the filter runs
        /// again at every enumeration (Count and foreach in ClearAnnotation). Annotations of the
        /// caller's own type, including the caller, are excluded.
        /// </summary>
        private IEnumerable<Annotation> getAnnotationsToRemark(Annotation annotation, Range annotationRange, MarkingType markingType)
        {
            Func<Annotation, bool> markingAndDifferentCategory =
                a => a.MarkingType == markingType && a.Type != annotation.Type;
            return MarkedAnnotationsAtThisRange(annotationRange).Item1.Where(markingAndDifferentCategory);
        }

        /// <summary>
        /// Returns true only for the hyperlink path. Plain replacement returns false after it
        /// refreshes the saved original markings that start where the annotation starts.
        /// </summary>
        public override bool ReplaceAnnotationText(Annotation annotation, String newText)
        {
            if (IsHyperlink(annotation.Range))
            {
                replaceTextInHyperlink(annotation, newText);
                return true;
            } else 
            {
                annotation.Range.Text = newText;
                updateSavedOriginalMarking(annotation.Range);
            }
            return false;
        }

        /// <summary>
        /// Handles each hyperlink overlapping the annotation. If the link text differs from the
        /// annotation text, the annotation is only part of it: the replacement rebuilds the link
        /// text, so other annotations inside the link are found again by a search and the active
        /// ones are collected to be marked again. If the texts are equal, only the display text is
        /// replaced.
        /// </summary>
        private void replaceTextInHyperlink(Annotation annotation, String newText)
        {
            foreach (Hyperlink hyperlink in annotation.Range.Hyperlinks)
            {
               
                try
                {
                    if (hyperlink.Range.Text != annotation.Range.Text)
                    {
                        HashSet<Annotation> _MarkedAnnotationsToReMark = new HashSet<Annotation>();
                         
                        // String.Replace changes every occurrence of OriginalText in the display
                        // text, not just the annotation's own.
                        hyperlink.TextToDisplay = hyperlink.TextToDisplay.Replace(annotation.OriginalText, newText); 
                        
                        string hyperlinkTextToDisplay = hyperlink.Range.Text;
                        hyperlink.Range.Underline = WdUnderline.wdUnderlineNone; //remove underlining  needed for Check if Annotation in Range

                        foreach (Annotation otherAnnotation in _AllAnnotations)
                        {
                            try
                            {
                                string otherAnnotation_Text = otherAnnotation.Range.Text;
                                if (otherAnnotation != annotation)
                                {
                                    // Only annotations whose text is null or equals the whole new
                                    // display text are relocated; others inside the link keep
                                    // their ranges.
                                    if (otherAnnotation_Text == null || otherAnnotation_Text == hyperlinkTextToDisplay)
                                    {
                                        if (otherAnnotation.Range.InRange(hyperlink.Range))
                                        {
                                            Range range = Document.Range(hyperlink.Range.Start, hyperlink.Range.End);
                                            // Find searches forward from the start of the link and
                                            // takes the first occurrence, so a text that appears
                                            // twice lands on the first match.
                                            range.Find.Text = otherAnnotation.OriginalText;
                                            range.Find.Execute();

                                            if (range.Find.Found)
                                            {
                                                if (range.InRange(hyperlink.Range))
                                                {
                                                    ComObjectController.Cleanup(otherAnnotation.Range);
                                                    otherAnnotation.Range = Document.Range(range.Start, range.End);

                                                    if (otherAnnotation.IsActive)
                                                    {
                                                        // Deactivated before being handed to
                                                        // MarkAnnotationsInDisplayOrder with the relocated
                                                        // range.
                                                        otherAnnotation.IsActive = false;
                                                        _MarkedAnnotationsToReMark.Add(otherAnnotation);
                                                    }
                                                }
                                            } 
                                            ComObjectController.Cleanup(range);
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                log.Warn("replaceTextInHyperlink - failed to relocate annotation '" + otherAnnotation.OriginalText + "'", e);
                            }
                        }

                        ComObjectController.Cleanup(annotation.Range);
                        // Rebuilt from the stored start and the new length; OriginalStart 40 and
                        // newText "abc" give 40..43.
                        annotation.Range = Document.Range(annotation.OriginalStart, annotation.OriginalStart + newText.Length);
                        MarkAnnotationsInDisplayOrder(_MarkedAnnotationsToReMark, null);

                    } else
                    {
                        hyperlink.TextToDisplay = hyperlink.TextToDisplay.Replace(annotation.OriginalText, newText);
                    }
                    ComObjectController.Cleanup(hyperlink);
                }
                catch (Exception e)
                {
                    // A failure on one hyperlink is logged and the loop goes on with the next.
                    log.Warn("replaceTextInHyperlink - failed to replace '" + annotation.OriginalText + "' in hyperlink", e);
                }
            }
        }

        // Fix Problem Text was replaced in Range-Document
        private void updateSavedOriginalMarking(Range changedRange)
        {
            // Both saved highlight and saved underline ranges are checked against the changed
            // range.
            updateSavedOriginalMarking<HighlightedRange>(changedRange, _HighlightedRanges);
            updateSavedOriginalMarking<UnderlinedRange>(changedRange, _UnderlinedRanges);
        }
        
        /// <summary>
        /// Only saved ranges that start at the changed range's start and have collapsed (null text,
        /// start equal to end) are repointed to a duplicate of the changed range; the old COM range
        /// is released afterwards. Exceptions are swallowed so one bad range does not stop the
        /// rest.
        /// </summary>
        private void updateSavedOriginalMarking<T>(Range changedRange, HashSet<T> markings) where T : IRange
        {
            // Find saved Range if exist  
            foreach (T r in markings.Where(r => (r.Range.Start == changedRange.Start)))
            {
                try
                {                 
                    //Update Saved high- or underlighted Range 
                    if (r.Range.Text == null && r.Range.Start == r.Range.End)
                    {
                        Range clean = r.Range;
                        r.Range = changedRange.Duplicate;
                        ComObjectController.Cleanup(clean);
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Returns this so callers can chain on the result; the flag is set after all values are
        /// stored.
        /// </summary>
        public override AnnotatedDocument SetEvaluationResults(KTEvaluateResponse evaluateResponse)
        {
            this.SetAnnotations(evaluateResponse.getAnnotations());
            this.DocLanguageLevel = evaluateResponse.getLanguageLevel();
            this.ModulesLanguageLevelsRounded = evaluateResponse.GetModuleLevelRoundedAssignments();
            log.InfoFormat("SetEvaluationResults - Received {0} annotations, langlevel={1}", AllAnnotations.Count, DocLanguageLevel);
            _HasEvaluation = true;
            return this;
        }

        public Dictionary<string, string> GetModulesLanguageLevelsRounded()
        {
            log.InfoFormat("GetModulesLanguageLevelsRounded: has evaluation = {0}", _HasEvaluation);
            if (_HasEvaluation)
            {
                return ModulesLanguageLevelsRounded;
            }
            return null;
        }

        /// <summary>
        /// Highlights and underlines are removed only when something is marked; annotations and
        /// original formatting are handled whenever an evaluation exists, and the flag ends false
        /// in all cases.
        /// </summary>
        public override void RemoveEvaluation()
        {
            log.InfoFormat("RemoveEvaluation hasEvaluation = {0}", _HasEvaluation);
            if (_HasEvaluation)
            {
                if (_MarkedAnnotations.Count > 0)
                {
                    RemoveAllHighlightsAndUnderlines();
                }
                RemoveAllAnnotations();
                RestoreOriginalTextFormatting();
            }
            _HasEvaluation = false;
        }

        public void RememberClickedAnnotations(Range range) {
            // The lock makes SelectedAnnotations and AtEndOfAnnotations change together; the
            // second holds the annotations ending exactly where the clicked range starts.
            lock (SyncEvents)
            {
                var clickedAnnotations = MarkedAnnotationsAtThisRange(range);
                SelectedAnnotations = clickedAnnotations.Item1;
                AtEndOfAnnotations = clickedAnnotations.Item2;
            }
        }

        /// <summary>
        /// The range copy is stored before the clear and removal, then the remaining annotations
        /// are marked again; all steps form one undo record.
        /// </summary>
        public override void IgnoreOnce (Annotation a)
        {
            log.InfoFormat("IgnoreOnce - '{0}'", a.OriginalText);
            KTAddInController.Instance.StartUndoRecord(Resources.ActionClear);
            // A duplicate keeps the position even if the annotation's own Range object is
            // reassigned or released later.
            IgnoredRanges.Add(a.Range.Duplicate);
            ClearAnnotation(a);
            RemoveAnnotation(a);
            ReMarkAnnotations(a, (IPanel)null);
            KTAddInController.Instance.EndUndoRecord();
        }


        public override void IgnoreAll (Annotation a)
        {
            log.InfoFormat("IgnoreAll - '{0}'", a.OriginalText);
            KTAddInController.Instance.StartUndoRecord(Resources.ActionClear);
            // Example: "  Word " is stored as "word", so later annotations with OriginalText
            // "Word" are filtered out.
            IgnoredWords.Add(a.Range.Text.Trim().ToLower());
            // Clears and removes current annotations of the same trimmed text and the same type
            // only.
            ClearAndRemoveAnnotations(a.Range.Text.Trim(), a.Type);
            KTAddInController.Instance.EndUndoRecord();
        }

        public void SelectNeighborAnnotation (bool next, int start, string category)
        {
            Annotation storedAnnotation = GetNeighborMarkedAnnotation(next, start, category);
            if (storedAnnotation != null)
            {
                // Passes -1 as the end unless the annotation's SelectAll flag is set.
                int end = storedAnnotation.SelectAll ? storedAnnotation.Range.End : -1;
                log.InfoFormat ("SelectNeighborAnnotation - selecting annotation at positions {0}-{1}", storedAnnotation.Range.Start, end);
                Select(storedAnnotation.Range.Start, end);
            } else
            {
                log.InfoFormat ("SelectNeighborAnnotation - no neighbor annotation found at position {0}", start);
            }
        }

        /// <summary>
        /// Returns true when at least one annotation whose text changed was cleared, removed and
        /// counted again inside one undo record; otherwise nothing happens and false is returned.
        /// </summary>
        internal bool RemoveChangedAnnotations()
        {
            if (AllAnnotations != null)
            {
                HashSet<Annotation> changedAnnotations = GetChangedAnnotations();
                if (changedAnnotations.Count > 0)
                {
                    log.InfoFormat("RemoveChangedAnnotations - Removing {0} changed annotations", changedAnnotations.Count);
                    KTAddInController.Instance.StartUndoRecord(Resources.ActionClear);
                    foreach (Annotation a in changedAnnotations)
                    {
                        // Must precede ClearAnnotation, which uses OriginalEnd - OriginalStart to
                        // decide whether to widen a shrunken range.
                        a.ChangeOriginalEndForChangedText();
                        ClearAnnotation(a);
                        RemoveAnnotation(a);
                    }
                    ReMarkAnnotations(changedAnnotations, (IPanel)null);
                    SetAnnotationTypeCounts();
                    KTAddInController.Instance.EndUndoRecord();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// With a property name and value configured: a match allows unless
        /// KTAllowedPropertyBlocksKT is set; no match allows only when it is set. A null answer
        /// keeps the cached value. A missing name or value allows; a missing configuration returns
        /// the cached value.
        /// </summary>
        public Boolean IsAllowedToDoKT()
        {
            KTConfiguration config = KTConfigController.GetConfiguration();
            if (config != null)
            {
                if (!string.IsNullOrEmpty(config.KTAllowedPropertyName) && !string.IsNullOrEmpty(config.KTAllowedProperyValue))
                {
                    bool? isAllowedByProperty = DocumentPropertyMatches(config.KTAllowedPropertyName, config.KTAllowedProperyValue);

                    if (isAllowedByProperty != null)
                    {
                        _IsAllowedToDoKT = isAllowedByProperty.Value ? !config.KTAllowedPropertyBlocksKT : config.KTAllowedPropertyBlocksKT;
                    }
                } else
                {
                    _IsAllowedToDoKT = true;
                }
            }

            return _IsAllowedToDoKT;
        }

        private HashSet<Annotation> GetChangedAnnotations()
        {
            HashSet<Annotation> changedAnnotations = new HashSet<Annotation>();
            // The walk runs from the end, but the result is a set, so order does not matter to
            // callers.
            for (int i = AllAnnotations.Count - 1; i >= 0; --i)
            {
                Annotation a = AllAnnotations[i];
                if (a.TextChanged())
                {
                    changedAnnotations.Add(a);
                }
            }
            return changedAnnotations;
        }

        protected override List<Annotation> FilterIgnoredAnnotations(List<Annotation> annotations)
        {
            List<Annotation> validAnnotations = new List<Annotation>();
            foreach (Annotation a in annotations)
            {
                // An annotation is kept only if its text is not ignored everywhere and its exact
                // range was not ignored once.
                if(!IgnoredWords.Contains(a.OriginalText.ToLower())
                    && !IsIgnored(a.Range))
                {
                    validAnnotations.Add(a);
                }
            }
            log.InfoFormat("FilterIgnoredAnnotations - removed {0} ignored annotations", annotations.Count - validAnnotations.Count);
            return validAnnotations;
        }

        /// <summary>
        /// A linear scan by position; a null range is never treated as ignored.
        /// </summary>
        private Boolean IsIgnored(Range range)
        {
            if (range != null)
            {
                foreach (Range r in IgnoredRanges)
                {
                    if (r != null && r.IsEqual(range))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Item1 holds every marked annotation touching the range, Item2 those ending exactly where
        /// the range starts. A non-empty range shorter than the annotation's text is tested as
        /// inside the annotation; otherwise the annotation is tested as inside the range. Example:
        /// range 10..13 inside annotation 8..16 matches; an annotation 5..10 lands in both lists.
        /// </summary>
        private Tuple<List<Annotation>, List<Annotation>> MarkedAnnotationsAtThisRange (Range range)
        {
            if (_MarkedAnnotations != null)
            {
                List<Annotation> annotationsAtRange = new List<Annotation>();
                List<Annotation> annotationsAtPotentialEnd = new List<Annotation>();
                foreach(Annotation a in _MarkedAnnotations)
                {
                    try
                    {
                        int aTextLength = String.IsNullOrEmpty(a.Range?.Text) ? 0 : a.Range.Text.Length;
                        if (((!String.IsNullOrEmpty(range.Text) && range.Text.Length < aTextLength) ? range.InRange(a.Range) : a.Range.InRange(range))
                            || a.Range.End == range.Start)
                        {
                            if (a.Range.End == range.Start)
                            {
                                annotationsAtPotentialEnd.Add(a);
                            }
                            annotationsAtRange.Add(a);
                        }
                    } catch (Exception e)
                    {
                        // An annotation whose range fails through COM is logged and skipped.
                        log.Warn(String.Format("MarkedAnnotationsAtThisRange: Exception"), e);
                    }
                }
                return Tuple.Create(annotationsAtRange, annotationsAtPotentialEnd);
            }
            // Without marked annotations, both lists are empty, never null.
            return Tuple.Create(new List<Annotation>(), new List<Annotation>());
        }

    }

}
