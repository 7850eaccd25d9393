/*
 * Wraps an open Word document for the add-in: it turns the text into numbered tokens, maps
 * annotation results back onto Word ranges, and draws or removes underline and highlight markings
 * for them. StoreOriginalTextFormatting scans the check range for the user's own underlines and
 * highlights, keeps copies in two sets and strips them. RestoreOriginalTextFormatting puts them
 * back and empties the sets, so the two are meant to be used as a pair. The check range is the
 * whole document or the selection captured by SetPartialEvaluation, and each Find scan starts from
 * it. GetTokens must run before SetAnnotationRanges, because the token map it fills is consumed
 * and discarded there. The formatting methods lock syncDocChanges and release each Word COM object
 * they fetch through ComObjectController; static helpers test ranges for tables, lists, revisions,
 * links and comments and read the selected word with dash-joined parts.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Office.Interop.Word;
using BradaRel.config;
using System.Drawing;
using BradaRel.controllers;
using BradaRel.diagnostics;
using BradaRel.model.documentobjects;
using BradaRel.panels;
using BradaRel.model;
using WordColor = Microsoft.Office.Interop.Word.WdColor;
using Word = Microsoft.Office.Interop.Word;
using System.Windows.Forms;
using BradaRel.webservice.messages;
using System.Security.Permissions;
using BradaRel.webservice;

namespace BradaRel.model
{
    // this is just a wrapper class that can be used within
    // the main KT add-in project for actions on a Word document
    public abstract class WordDocument : AnnotatedDocument, IDocument
    {
        // reference to the underlying Microsoft Word document
        public Word.Document Document { get; private set; }

        /// <summary>
        /// Backing store for DocumentRange; CleanComObjects and SetPartialEvaluation release it
        /// through ComObjectController before it is dropped.
        /// </summary>
        private Word.Range _DocumentRange;
        /// <summary>
        /// The range that defines what is checked: the whole content, or the selection taken by
        /// SetPartialEvaluation. When read while null it falls back to Document.Content, so a read
        /// never yields null while Document is set.
        /// </summary>
        protected Word.Range DocumentRange
        {
            get
            {
                if (_DocumentRange == null)
                {
                    _DocumentRange = Document.Content;
                }
                return _DocumentRange;
            }
            set
            {
                _DocumentRange = value;
            }
        }       

        private static readonly ILog log = LogManager.GetLogger(typeof(WordDocument));

        /// <summary>
        /// Filled by GetTokens with one entry per token and read by SetAnnotationRanges, which
        /// clears it and sets it back to null; while it is null no annotation ranges are mapped.
        /// </summary>
        protected WordTokenMap TokenMap;
        /// <summary>
        /// Application reference taken once in the constructor; HasTextSelection and
        /// SetPartialEvaluation read Selection from it, and CleanComObjects releases it.
        /// </summary>
        private Word.Application Document_Application;

        private WordDocumentProperties _DocumentProperties;

        /// <summary>
        /// Tracks only protection set through SetReadOnly, and changes only after Protect or
        /// Unprotect succeeded; protection applied elsewhere is not reflected here.
        /// </summary>
        private bool ReadOnly;
        /// <summary>
        /// Auto-save value to return to; taken in the constructor and taken again when the user is
        /// seen to have changed the setting or when tracking is reset.
        /// </summary>
        private bool InitialAutoSaveState;
        public abstract bool HasEvaluation { get; }
        public abstract void RemoveEvaluation();
        public abstract AnnotatedDocument SetEvaluationResults(KTEvaluateResponse response);
        /// <summary>
        /// True when the check range is the captured selection rather than the whole document; the
        /// Find helpers read it to decide where a scan starts and which hits count.
        /// </summary>
        private bool PartialEvaluation;
       
        /// <summary>
        /// Set only when AutoSaveSetState actually flipped the setting; cleared by
        /// RestoreOriginalAutoSaveState and ResetAutoSaveStateTracking.
        /// </summary>
        public bool KTChangedAutoSaveState { get; protected set; }
        /// <summary>
        /// True after StoreOriginalTextFormatting when the underline scan or the highlight scan
        /// threw; the stored sets may then be incomplete.
        /// </summary>
        public bool FailedToFindOriginalMarkings { get; protected set; }

        /// <summary>
        /// User underlines found by StoreOriginalTextFormatting, each holding its own duplicated
        /// range, type and color; emptied by RestoreOriginalTextFormatting.
        /// </summary>
        protected HashSet<UnderlinedRange> _UnderlinedRanges = new HashSet<UnderlinedRange>();
        /// <summary>
        /// User highlights found by findHighlightedRanges during StoreOriginalTextFormatting;
        /// restored and emptied together with the underlines.
        /// </summary>
        protected HashSet<HighlightedRange> _HighlightedRanges = new HashSet<HighlightedRange>();
        public abstract bool ReplaceAnnotationText(Annotation annotation, string newText);
        /// <summary>
        /// Gives each Find scan a range it can move freely: a fresh whole-document range, or a
        /// duplicate of the selection so DocumentRange itself is never redefined by Execute.
        /// </summary>
        private Word.Range DocumentRangeForFind
        {
            get
            {
                if (!PartialEvaluation)
                {
                    return Document.Range();
                }
                else
                {
                    return DocumentRange.Duplicate;
                }
            }
        }

        /// <summary>
        /// Document_Application has to be assigned before SetPartialEvaluation(false), which reads
        /// its Selection; that call also sets DocumentRange to the full content. The auto-save
        /// value read here becomes the baseline for a later restore.
        /// </summary>
        public WordDocument(Word.Document document)
        {
            Document = document;
            Document_Application = Document.Application;
            DocId = document.FullName;
            DocName = document.Name;
            TokenMap = null;
            DocLanguageLevel = "B1";

            SetPartialEvaluation(false);

            InitialAutoSaveState = AutoSaveCurrentState();
            KTChangedAutoSaveState = false;
            FailedToFindOriginalMarkings = false;
            _DocumentProperties = new WordDocumentProperties(document);
            
        }

        /// <summary>
        /// The finalizer releases the wrapped COM references through CleanComObjects.
        /// </summary>
        ~WordDocument()
        {
            CleanComObjects();
        }

        /// <summary>
        /// Releases the application, the cached range and the document, in that order, and nulls
        /// each field so a second call does nothing; subclasses can extend it. Afterwards Document
        /// is null, so members that read it will fail.
        /// </summary>
        protected virtual void CleanComObjects()
        {
            if (Document_Application != null)
            {
                ComObjectController.Cleanup(Document_Application);
                Document_Application = null;
            }
            if (_DocumentRange != null)
            {
                ComObjectController.Cleanup(_DocumentRange);
                _DocumentRange = null;
            }
            if (Document != null)
            {
                ComObjectController.Cleanup(Document);
                Document = null;
            }
        } 

        /// <summary>
        /// Each of these predicates reads one collection from the range, tests whether it has any
        /// item and releases the collection before returning; a range touching one table, revision,
        /// hyperlink or comment returns true.
        /// </summary>
        public static bool IsInTable(Range range)
        {
            Tables tables = range.Tables;
            bool tableFound = (tables.Count > 0);
            ComObjectController.Cleanup(tables);
            return tableFound;
        }

        public static bool IsInList(Range range)
        {
            // http://msdn.microsoft.com/en-us/library/ff837759.aspx
            ListFormat lf = range.ListFormat;
            // List is null when the range is not in a list, so the null test is the answer; the
            // list object is released only when one was returned.
            Word.List list = lf.List;
            var existsInList = (list != null);
            if (list != null)
            {
                ComObjectController.Cleanup(list);
                list = null;
            }
            ComObjectController.Cleanup(lf);
            lf = null;
            return existsInList;
        }

        public static bool IsTrackChange(Range range)
        {
            Revisions revisions = range.Revisions;
            bool foundRevision = (revisions.Count > 0);
            ComObjectController.Cleanup(revisions);
            return foundRevision;
        }

        public static bool IsHyperlink(Range range)
        {
            Hyperlinks links = range.Hyperlinks;
            bool foundLink = (links.Count > 0);
            ComObjectController.Cleanup(links);
            return foundLink;
        }

        public static bool IsComment(Range range)
        {
            Comments comments = range.Comments;
            bool foundComment = (comments.Count > 0);
            ComObjectController.Cleanup(comments);
            return foundComment;
        }
        /// <summary>
        /// Returns the selected text as one word, or null when nothing is selected or any step
        /// throws, since the empty catch swallows every exception. One selected word is widened to
        /// its dash-joined neighbours; several words are trimmed and joined.
        /// </summary>
        public static string GetSelectedWords(Word.Application application, bool lowercase)
        {
            Selection selection = null;
            Words selectedWords = null;
            string wordCombination = null;
            try
            {
                selection = application.Selection;
                selectedWords = selection.Words;

                if (selectedWords.Count > 0)
                {
                    var words = new List<string>();
                    var wordWithDash = string.Empty;
                    if (selectedWords.Count == 1)
                    {
                        wordWithDash = getSelectedWordWithDash(selectedWords);
                    }
                    else
                    {
                        // hasDash latches: once any selected word is exactly a dash it stays true.
                        // Example: words 'well', '-', 'known' join with no separator to
                        // 'well-known'; words 'big', 'house' join with a space to 'big house'.
                        var hasDash = false;
                        foreach (Word.Range wordRange in selectedWords)
                        {
                            string word = wordRange.Text.Trim();
                            words.Add(word);
                            hasDash = !hasDash ? dash.Equals(word) : hasDash;
                            ComObjectController.Cleanup(wordRange);
                        }
                        wordWithDash = string.Join(hasDash ? "" : space, words);
                    }
                    if (lowercase)
                    {
                        wordWithDash = wordWithDash.ToLower();
                    }
                    wordCombination = wordWithDash;
                }
            }
            catch
            {

            }
            finally
            {
                ComObjectController.Cleanup(selectedWords);
                selectedWords = null;
                ComObjectController.Cleanup(selection);
                selection = null;
            }
            return wordCombination;
        }

        /// <summary>
        /// Grows word outward one Word word at a time, to the right when lookRight, else to the
        /// left, alternating between a lone dash and a word whose last non-blank character is a
        /// letter or digit. The edge test is EndsWith(dash) going right and StartsWith(dash) going
        /// left. Going right, the walk ends once the text ends with a space, so a word range
        /// carrying its trailing space is the last one taken.
        /// </summary>
        private static void buildWordWithDash(Word.Range start, ref StringBuilder word, bool lookRight)
        {
            Word.Range nextWord = lookRight ? start.Next(WdUnits.wdWord) : start.Previous(WdUnits.wdWord);
             if (nextWord != null)
            {
                string text = nextWord.Text;
                string partOfOrginalWord = word.ToString();
                bool startsWithDash = lookRight ? partOfOrginalWord.EndsWith(dash) : partOfOrginalWord.StartsWith(dash);
                bool stopLooking = startsWithDash && partOfOrginalWord.EndsWith(space) || (lookRight ? partOfOrginalWord.EndsWith(space) : false);
                //dashed words add dash plus next word
                while (!string.IsNullOrEmpty(text?.Trim()) && !string.IsNullOrEmpty(text) && !stopLooking
                    && ((startsWithDash && char.IsLetterOrDigit(text.Trim()[text.Trim().Length - 1])) || (!startsWithDash && text.Equals(dash))))
                {
                    // Example going right from 'well': the next text '-' matches the dash case,
                    // giving 'well-'; then 'known ' ends in a letter after trimming, giving
                    // 'well-known ', whose trailing space stops the walk. Going left from 'known'
                    // the same steps insert '-' and then 'well' at the front.
                    if (lookRight)
                    {
                        word.Append(text);
                    } else
                    {
                        word.Insert(0, text);
                    }

                    // The old range is released only after Next or Previous has produced its
                    // successor from it.
                    Word.Range wordToOptionallyCleanUp = nextWord; //copy for cleanup
                    nextWord = lookRight ? nextWord.Next(WdUnits.wdWord) : nextWord.Previous(WdUnits.wdWord);
                    ComObjectController.Cleanup(wordToOptionallyCleanUp);
                    wordToOptionallyCleanUp = null;
                    // A null neighbour at the start or end of the document yields null text, which
                    // ends the loop.
                    text = nextWord != null ? nextWord.Text : null;
                    partOfOrginalWord = word.ToString();
                    startsWithDash = lookRight ? partOfOrginalWord.EndsWith(dash) : partOfOrginalWord.StartsWith(dash);
                    stopLooking = startsWithDash && partOfOrginalWord.EndsWith(space) || (lookRight ? partOfOrginalWord.EndsWith(space) : false);
                }
                ComObjectController.Cleanup(nextWord);
                nextWord = null;
            }
        } 

        /// <summary>
        /// Compared against Word word texts; space is also the join separator in GetSelectedWords.
        /// </summary>
        private static readonly string dash = "-";
        private static readonly string space = " ";

        /// <summary>
        /// Builds the full dashed word around a single selected word: first to the right, then
        /// trims a trailing space, then to the left unless the text is the dash itself. Input that
        /// is not exactly one word returns the empty string, and so does any exception during the
        /// walk.
        /// </summary>
        private static string getSelectedWordWithDash(Words wWords)
        {
            var word = string.Empty;
            if (wWords != null && wWords.Count == 1)
            {
                var wordWithDash = new StringBuilder(wWords[1].Text);
                try 
                { 
                    buildWordWithDash(wWords[1], ref wordWithDash, true);
                    var wordString = wordWithDash.ToString();
                    // The right-hand walk can leave the trailing space of the last appended word;
                    // it is trimmed here so the result and the left-hand walk see no trailing
                    // space.
                    if (wordWithDash.Length > 0 && wordString.EndsWith(space)) {
                        wordWithDash = new StringBuilder(wordString.Trim());
                        wordString = wordWithDash.ToString();
                    }
                    if (!wordString.Equals(dash))
                    {
                        buildWordWithDash(wWords[1], ref wordWithDash, false);
                    }
                    word = wordWithDash.ToString();
                }
                catch (Exception)
                {
                }
            }
            return word;
        }
        /**
         * 
         * Removes all highlights and underlines from a Document. Usefull for Document cleanup 
         * 
         **/
        public void RemoveAllHighlightsAndUnderlines()
        {
            // Takes the marked annotations from the base class split by marking type; they only
            // serve as the per-range fallback if clearing the whole range fails.
            List<IRange> highlightedRanges = (from annotation in _MarkedAnnotations where annotation.MarkingType == MarkingType.highlight select annotation).ToList<IRange>();
            List<IRange> underlinedRanges = (from annotation in this._MarkedAnnotations where annotation.MarkingType == MarkingType.underline select annotation).ToList<IRange>();
            RemoveAllHighlightsAndUnderlines(highlightedRanges, underlinedRanges);
        }
        /// <summary>
        /// Clears highlight and underline on the whole check range in one step each. If a step
        /// throws a COMException, the given ranges are cleared one by one instead. success is not
        /// reset between the steps, so a failed highlight step also sends the underline step to the
        /// per-range fallback.
        /// </summary>
        public void RemoveAllHighlightsAndUnderlines(List<IRange> highlightedRanges, List<IRange> underlinedRanges)
        {
            log.Info("Removing all highlights and underlines on document");

            KTAddInController.Instance.SetApplicationScreenUpdate(false);
            lock (syncDocChanges)
            {
                bool success = true;
                // In partial mode a duplicate is used because rng is released at the end;
                // releasing DocumentRange itself would drop the stored selection.
                Word.Range rng = PartialEvaluation ? DocumentRange.Duplicate : Document.Range();

                try
                {
                    rng.HighlightColorIndex = Word.WdColorIndex.wdAuto;
                }
                catch (COMException e)
                {
                    log.Info("RemoveAllHighlightsAndUnderlines - Unable to remove original highlights on full document", e);
                    success = false;
                }
                if (!success)
                {
                    RemoveAllHighlights(highlightedRanges);
                } 

                try
                {
                    rng.Underline = Word.WdUnderline.wdUnderlineNone;
                }
                catch (COMException e)
                {
                    log.Info("RemoveAllHighlightsAndUnderlines - Unable to remove original underlines on full document", e);
                    success = false;
                }
                if (!success)
                {
                    RemoveAllUnderlines(underlinedRanges);
                }

                ComObjectController.Cleanup(rng);
                rng = null;
            }

            log.Info("Finished removing all highlights and underlines on document");
            KTAddInController.Instance.SetApplicationScreenUpdate(true);
        }

        /// <summary>
        /// Per-range fallback: each failure is logged and skipped, so one bad range does not stop
        /// the rest.
        /// </summary>
        private void RemoveAllHighlights(List<IRange> ranges)
        {
            log.Info("Removing all highlights iteratively");
            ranges.ForEach(r => {
                try
                {
                    r.Range.HighlightColorIndex = WdColorIndex.wdAuto;
                } catch (COMException e)
                {
                    log.Warn("Unable to remove highlight iteratively", e);
                }
            });
        }

        /// <summary>
        /// Same pattern as RemoveAllHighlights, applied to underlines.
        /// </summary>
        private void RemoveAllUnderlines(List<IRange> ranges)
        {
            log.Info("Removing all underlines iteratively");
            ranges.ForEach(r => {
                try
                {
                    r.Range.Underline = WdUnderline.wdUnderlineNone;
                } catch (COMException e)
                {
                    log.Warn("Unable to remove underline iteratively", e);
                }
            });
        }

        /// <summary>
        /// Delegates to the properties helper created in the constructor; its nullable result is
        /// passed through unchanged.
        /// </summary>
        public bool? DocumentPropertyMatches(String propertyName, String value)
        {
            return _DocumentProperties.DocumentPropertyMatches(propertyName, value);
        }

        /// <summary>
        /// Applies or removes read-only protection with an empty password, only when the request
        /// differs from the tracked value. A COMException is logged and leaves ReadOnly unchanged,
        /// so a later call tries again.
        /// </summary>
        public void SetReadOnly(bool value)
        {
            log.InfoFormat("SetReadOnly: Going to set read-only to {0} current value = {1}", value, ReadOnly);
            
            try
            {
                if (value != ReadOnly)
                {
                    if (value)
                    {
                        // Protect takes its optional arguments by reference as objects, hence the
                        // boxed locals.
                        object useDoneFormRestriction = false;
                        object restrictionType = WdProtectionType.wdAllowOnlyReading;
                        object passord = String.Empty;
                        object useIRM = false;
                        object enforceStyleLock = false;
                        Document.Protect((WdProtectionType)restrictionType, ref useDoneFormRestriction, ref passord, 
                            ref useIRM, ref enforceStyleLock);
                        log.InfoFormat("SetReadOnly: set to {0}", value);
                        
                    }
                    else
                    {
                        object passord = String.Empty;
                        Document.Unprotect(ref passord);
                        log.InfoFormat("SetReadOnly: set to {0}", value);
                        
                    }
                    ReadOnly = value;
                }
            }
            catch (COMException ce)
            {
                log.Warn("SetReadOnly failed:", ce);
            }
        }

        public bool IsReadOnly()
        {
            return ReadOnly;
        }

        /**
         * 
         * Returns false when the document is protected 
         * 
         **/
        public bool CanAccessDocument()
        {
            // Probes access by running a highlight Find over the check range; any exception from
            // the Find yields false. The probe range is released in every case.
            Word.Range rng = null;
            try
            {
                rng = DocumentRangeForFind;
                rng.Find.Highlight = 1; 
                rng.Find.Format = true;
                rng.Find.Execute();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (rng != null)
                {
                    ComObjectController.Cleanup(rng);
                    rng = null;
                }
            }
        }

        /// <summary>
        /// Records the user's own underlines and highlights in the check range, then strips them so
        /// only the add-in's markings remain visible. The underline pass runs one Find per
        /// underline type, skipping none, and stores each uniform hit with its color; highlights
        /// then come from findHighlightedRanges. The strip runs after the lock is released, with
        /// the stored ranges as fallback. Returns false when either scan threw; the sets keep
        /// whatever was found up to that point.
        /// </summary>
        public bool StoreOriginalTextFormatting()
        {
            FailedToFindOriginalMarkings = false;
            KTAddInController.Instance.SetApplicationScreenUpdate(false);
            lock (syncDocChanges)
            {
                Word.Range rng = null;
                try
                {
                    foreach (WdUnderline underlineType in Enum.GetValues(typeof(WdUnderline)))
                    {
                        if (underlineType.Equals(WdUnderline.wdUnderlineNone))
                        {
                            continue;
                        }
                        rng = DocumentRangeForFind;
                        // A one-word range has its formatting read directly instead of searched.
                        if (getRangeWordsCount(rng) == 1)
                        {
                            if (rng.Underline == underlineType)
                            {
                                _UnderlinedRanges.Add(new UnderlinedRange(rng, underlineType, rng.Font.UnderlineColor));
                            }
                        }
                        else
                        {
                            rng.Find.Format = true;
                            rng.Find.Font.Underline = underlineType;
                            // A successful Execute redefines rng to the match, so each loop pass
                            // sees the next hit.
                            rng.Find.Execute();

                            // lastStart guards against Find returning the same spot again: when a
                            // hit ends where the previous one ended, the range is extended one
                            // character and collapsed to its end, so the next Execute starts
                            // further on. Example: two hits both ending at 40 lead to a collapse
                            // at 41 instead of an endless loop.
                            int lastStart = -1;
                            while (foundInsideDocumentRange(rng))
                            {
                                int start = rng.End;
                                if (start == lastStart)
                                {
                                    rng.MoveEnd(WdUnits.wdCharacter, 1);
                                    rng.Collapse(WdCollapseDirection.wdCollapseEnd);
                                }
                                else
                                {
                                    // Range.Underline does not equal a single type when the hit
                                    // has mixed underlining, so only uniform hits are stored.
                                    if (rng.Underline.Equals(underlineType))
                                    {
                                        _UnderlinedRanges.Add(new UnderlinedRange(rng, underlineType, rng.Font.UnderlineColor));
                                    }
                                }
                                lastStart = start;

                                rng.Find.Execute();
                            }
                        }
                        ComObjectController.Cleanup(rng);
                        rng = null;
                    }
                }
                catch (Exception e)
                {
                    log.Warn("StoreOriginalTextFormatting - finding underlines in text has failed:", e);
                    FailedToFindOriginalMarkings = true;
                    rng = null;
                }

                // Runs even when the underline pass failed, so highlights are still collected.
                bool success = findHighlightedRanges(ref _HighlightedRanges);
                // The flag is true when either scan failed.
                FailedToFindOriginalMarkings = FailedToFindOriginalMarkings || !success;
                log.InfoFormat("StoreOriginalTextFormatting - clearing {0} stored underlines and {1} stored highlights", _UnderlinedRanges.Count, _HighlightedRanges.Count);
            }
            KTAddInController.Instance.SetApplicationScreenUpdate(true);

            // Stripping happens outside the lock and after screen updating is back on;
            // RemoveAllHighlightsAndUnderlines takes both again itself.
            RemoveAllHighlightsAndUnderlines(_HighlightedRanges.ToList<IRange>(), _UnderlinedRanges.ToList<IRange>());
            return !FailedToFindOriginalMarkings;
        }

        /// <summary>
        /// Collects highlighted ranges of the check range with their color index, using the same
        /// repeated Find loop and stuck-hit guard as the underline scan. A one-word range is tested
        /// directly and stored only when its highlight is not wdAuto. Returns false on any
        /// exception, keeping what was added so far.
        /// </summary>
        protected bool findHighlightedRanges(ref HashSet<HighlightedRange> ranges)
        {
            Word.Range rng = null;
            try
            {
                rng = DocumentRangeForFind;
                if (getRangeWordsCount(rng) == 1)
                {
                    if (rng.HighlightColorIndex != WdColorIndex.wdAuto)
                    {
                        ranges.Add(new HighlightedRange(rng, rng.HighlightColorIndex));
                    }
                }
                else
                {
                    // Find.Highlight = 1 with Format on searches for any highlighted text,
                    // whatever its color.
                    rng.Find.Highlight = 1;
                    rng.Find.Format = true;
                    rng.Find.Execute();

                    int lastStart = -1;
                    while (foundInsideDocumentRange(rng))
                    {
                        int start = rng.End;
                        if (start == lastStart)
                        {
                            rng.MoveEnd(WdUnits.wdCharacter, 1);
                            rng.Collapse(WdCollapseDirection.wdCollapseEnd);
                        }
                        else
                        {
                            ranges.Add(new HighlightedRange(rng, rng.HighlightColorIndex));
                        }
                        lastStart = start;

                        rng.Find.Execute();
                    }
                }
                ComObjectController.Cleanup(rng);
                rng = null;
                return true;
            }
            catch (Exception e)
            {
                log.Warn("StoreOriginalTextFormatting - finding highlights in text has failed: ", e);
                rng = null;
                return false;
            }
        }

        /// <summary>
        /// In partial mode the found flag alone is not enough: a repeated Execute can run on past
        /// the selection, so hits outside DocumentRange end the scan.
        /// </summary>
        private bool foundInsideDocumentRange(Word.Range range)
        {
            if (!PartialEvaluation)
            {
                return range.Find.Found;
            }
            return range.Find.Found && range.InRange(DocumentRange);
        }

        /// <summary>
        /// report number of words
        /// also triggers move through the text, 
        /// so can be used for initialization )
        /// </summary>
        /// <param name="range"></param>
        /// <returns> </returns>
        private int getRangeWordsCount(Word.Range range)
        {
            // Counts the range's Word words and releases the collection; callers use a count of 1
            // to choose a direct formatting read over a Find loop.
            Words words = range.Words;
            int wordCount = words.Count;
            ComObjectController.Cleanup(words);
            return wordCount;
        }

        /// <summary>
        /// Puts back each stored underline, then each stored highlight, counting failures instead
        /// of stopping. Then it releases the stored ranges and empties both sets, so a second call
        /// restores nothing.
        /// </summary>
        public void RestoreOriginalTextFormatting()
        {
            log.InfoFormat("RestoreOriginalTextFormatting - restoring {0} underlines and {1} highlights", _UnderlinedRanges.Count, _HighlightedRanges.Count);
            int failedToRestore = 0;

            KTAddInController.Instance.SetApplicationScreenUpdate(false);
            lock (syncDocChanges)
            {
                foreach (UnderlinedRange underlinedRange in _UnderlinedRanges)
                {
                    try 
                    {
                        underlinedRange.RestoreUnderline();
                    }
                    catch
                    {
                        failedToRestore++;
                    }
                }
                ComObjectController.Cleanup(_UnderlinedRanges.ToList<IRange>());
                _UnderlinedRanges.Clear();

                foreach (HighlightedRange highlightedRange in _HighlightedRanges)
                {
                    try
                    {
                        highlightedRange.RestoreHighlight();
                    }
                    catch
                    {
                        failedToRestore++;
                    }
                }
                ComObjectController.Cleanup(_HighlightedRanges.ToList<IRange>());
                _HighlightedRanges.Clear();
            }
            KTAddInController.Instance.SetApplicationScreenUpdate(true);
            log.InfoFormat("RestoreOriginalTextFormatting - Failed to restore {0} original text markings", failedToRestore);
        }

        /// <summary>
        /// Scrolls to and selects [position, end); a negative or omitted end gives a caret at
        /// position.
        /// </summary>
        internal void Select(int position, int end = -1)
        {
            if (end < 0)
            {
                end = position;
            }

            Word.Range range = Document.Range(position, end);
            try
            {
                range.Document.ActiveWindow.ScrollIntoView(range, true);
            }
            catch (COMException)
            {
                // doing this on a readonly document generates an exception
            }
            range.Select();
        }

        /// <summary>
        /// Wraps the edit in one undo record: the annotation is removed from the model before its
        /// text is deleted, and ReMarkAnnotations then runs with it.
        /// </summary>
        public void DeleteWord(Annotation a)
        {
            log.InfoFormat("DeleteWord - '{0}'", a.OriginalText);
            KTAddInController.Instance.StartUndoRecord(Properties.Resources.ActionRemoveText);
            RemoveAnnotation(a);
            a.Range.Delete();
            ReMarkAnnotations(a);
            KTAddInController.Instance.EndUndoRecord();
        }

        public Word.Range GetCurrentSelectionRange()
        {
            Word.Selection selection = GetCurrentSelection();
            if (selection != null)
            {
                return selection.Range;
            }
            return null;
        }

        public Word.Selection GetCurrentSelection()
        {
            Word.Application app = Document.Application;
            if (app != null)
            {
                return app.Selection;
            }
            return null;
        }

        /// <summary>
        /// Returns the selection start, or -1 when no selection is available;
        /// GetCurrentSelectedAnnotation passes this value straight on.
        /// </summary>
        public int GetCurrentPosition()
        {
            Word.Range selected = GetCurrentSelectionRange();
            if (selected != null)
            {
                return selected.Start;
            }
            return -1;
        }

        public Annotation GetCurrentSelectedAnnotation()
        {
            return GetTopMarkedAnnotationAt(GetCurrentPosition());
        }

        /// <summary>
        /// Reads AutoSaveOn through late-bound reflection on the COM object; any failure to read is
        /// logged and reported as false.
        /// </summary>
        public bool AutoSaveCurrentState()
        {
            try
            {
                return (bool)Document.GetType().InvokeMember("AutoSaveOn", BindingFlags.GetProperty, null, Document, null);
            }
            catch (Exception e)
            {
                log.Info("Exception reading AutoSaveOn:", e);
                return false;
            }
        }

        /// <summary>
        /// A difference between the current value and the baseline while the add-in has not changed
        /// the setting means the user did, so the baseline moves to the user's choice first.
        /// Example: baseline true, user turned it off, add-in asks for true: the baseline becomes
        /// false, the property becomes true and KTChangedAutoSaveState is set, so a later restore
        /// returns it to false. Returns true also when no change was needed.
        /// </summary>
        public bool AutoSaveSetState(bool state)
        {
            try
            {
                bool curr = AutoSaveCurrentState();
                if (!KTChangedAutoSaveState && InitialAutoSaveState != curr)
                {
                    InitialAutoSaveState = curr;
                }
                if (curr != state)
                {
                    Document.GetType().InvokeMember("AutoSaveOn", BindingFlags.SetProperty, null, Document, new object[] { state });
                    KTChangedAutoSaveState = true;
                }
                return true;
            }
            catch (COMException e)
            {
                log.Info("Exception setting AutoSaveOn:", e);
                return false;
            }
            catch (Exception e)
            {
                log.Info("Exception setting AutoSaveOn:", e);
                return false;
            }
        }

        /// <summary>
        /// Only acts when the add-in changed the setting; the flag is cleared in every case, so a
        /// failed restore is not retried. Returns false when there was nothing to restore or
        /// setting failed.
        /// </summary>
        public bool RestoreOriginalAutoSaveState()
        {
            bool success = false;
            if (KTChangedAutoSaveState)
            {
                success = AutoSaveSetState(InitialAutoSaveState);
            }
            KTChangedAutoSaveState = false;
            return success;
        }

        /// <summary>
        /// True when the current value differs from the baseline and the add-in has not changed it.
        /// </summary>
        public bool UserChangedAutoSaveState()
        {
            return !KTChangedAutoSaveState && !(InitialAutoSaveState == AutoSaveCurrentState());
        }

        /// <summary>
        /// Sets the value, then takes whatever is now in effect as the new baseline and forgets the
        /// add-in's change, so a later restore will not undo it.
        /// </summary>
        public void ResetAutoSaveStateTracking(bool setStateTo)
        {
            AutoSaveSetState(setStateTo);
            KTChangedAutoSaveState = false;
            InitialAutoSaveState = AutoSaveCurrentState();
        }

        public string DocId { get; set; }

        /// <summary>
        /// The getter reads the live Word name each time; the setter ignores its value, so the
        /// assignment in the constructor has no effect.
        /// </summary>
        public string DocName
        {
            get
            {
                return Document.Name;
            }

            set
            {
                // naam is immutable
            }
        }

        /// <summary>
        /// Returns the text of the check range, which is the selection in partial mode; assignments
        /// are ignored.
        /// </summary>
        public virtual string Content { get {
                return DocumentRange.Text;
            }
            set {
                // content is immutable
            } }

        /// <summary>
        /// Same identity as DocId, the document's FullName, or null for no document.
        /// </summary>
        public static string GetDocumentId(Word.Document Doc)
        {
            if (Doc == null) return null;
            return Doc.FullName;
        }

        /// <summary>
        /// Counts a selection only when its text is longer than one character, so an empty or
        /// one-character selection gives false.
        /// </summary>
        public bool HasTextSelection()
        {
            Word.Selection selection = Document_Application.Selection;
            bool hasSelection = (selection != null && selection.Text.Length > 1);
            ComObjectController.Cleanup(selection);
            selection = null;
            return hasSelection;
        }

        /// <summary>
        /// 
        /// Sets the check range for the document (partial or full)
        /// 
        /// If partial range is requested DocumentRange will be set to the 
        /// selection * unless * usePreviousSelection is requested
        /// 
        /// </summary>
        /// <param name="partial"></param>
        /// 
        public void SetPartialEvaluation(bool partial, bool usePreviousSelection = false)
        {
            // With partial and usePreviousSelection both true nothing changes: the earlier range
            // and mode stay. Otherwise the old range is released and replaced by the current
            // selection's range in partial mode, or by the full content. A partial request with no
            // selection falls back to the full content but keeps PartialEvaluation true.
            if (!partial || !usePreviousSelection)
            {
                Word.Selection selection = Document_Application.Selection;
                ComObjectController.Cleanup(DocumentRange);
                DocumentRange = null;
                PartialEvaluation = partial;
                if (partial && selection != null)
                {
                    DocumentRange = selection.Range;
                    log.InfoFormat("SetPartialEvaluation - range: [{0}-{1}]",  DocumentRange.Start, DocumentRange.End);
                }
                else
                {
                    DocumentRange = Document.Content;
                }
                ComObjectController.Cleanup(selection);
                selection = null;
            }
        }
        public bool GetPartialEvaluation()
        {
            return PartialEvaluation;
        }

        /// <summary>
        /// Walks the words of the check range, trims trailing blanks, drops blank words and splits
        /// leading and trailing apostrophes off, giving one token per piece. Each token gets a
        /// zero-padded sequential id and its Word range, and goes both into the returned list and
        /// into a new TokenMap for SetAnnotationRanges.
        /// </summary>
        public List<Token> GetTokens()
        {
            log.Info("GetTokens - start");
            Words words = DocumentRange.Words;
            List<Token> tokens = new List<Token>();
            int totalTokenCount = words.Count;
            // tokenIndex is 1-based: it is incremented before the first id is made.
            int tokenIndex = 0;
            TokenMap = new WordTokenMap();
            foreach (Word.Range word in words)
            {
                if (word != null && word.Text != null)
                {
                    Word.Range trimmed = TrimRange(word);
                    // There may be a better way to remove trailing punctuation, but in this case we do not
                    // want to remove trailing punctuation because it breaks inconsistency detection, as it
                    // is possible we do not recognize the originally detected token anymore, which is what
                    // we are comparing to, so trying to detect it will then fail
                    if (trimmed != null)
                    {
                        List<Word.Range> splits = StripApostrophes(trimmed);
                        // Each extra piece raises the total so the running index never passes it,
                        // since createTokenId returns an empty id for an index above the total.
                        // Example: 10 words where one splits into 2 pieces give a total of 11.
                        totalTokenCount += splits.Count > 0 ? splits.Count - 1 : 0;
                        foreach (Word.Range split in splits)
                        {
                            tokenIndex++;
                            WordToken thisToken = new WordToken(createTokenId(tokenIndex, totalTokenCount), split.Text, split);
                            TokenMap.AddToken(thisToken);
                            tokens.Add(thisToken);
                            ComObjectController.Cleanup(split);
                        }
                        splits.ForEach(item => ComObjectController.Cleanup(item));
                        splits = null;
                    }
                    ComObjectController.Cleanup(trimmed);
                    trimmed = null; ;
                    ComObjectController.Cleanup(word);
                }
            }
            ComObjectController.Cleanup(words);
            words = null;

            log.InfoFormat("GetTokens - done, found {0} tokens", TokenMap.Count);
            return tokens;
        }

        /// <summary>
        /// Runs GetTokens on a thread-pool thread, so its COM calls happen off the calling thread.
        /// </summary>
        public async Task<List<Token>> GetTokensAsync()
        {
            return await System.Threading.Tasks.Task.Run(() => { return GetTokens(); });
        }

        /// <summary>
        /// splits word range with prefix or postfix apostrophes
        /// into chunks wrapped in word ranges, can be cleaned up individually
        /// </summary>
        /// <param name="tokenRange"></param>
        /// <returns>splitted word ranges, no spare apostrophes/spaces(!)</returns>
        private List<Word.Range> StripApostrophes(Word.Range tokenRange)
        {
            // Splits one token range into up to three ranges: a leading apostrophe, the body and a
            // trailing apostrophe, accepting both the straight and the curly form. Text of length
            // 1 is never split, so a lone apostrophe stays one token. An unsplit token comes back
            // as the input range itself in the list.
            string wordText = tokenRange.Text;
            bool prefixed = wordText.Length > 1 && (wordText.StartsWith("'") || wordText.StartsWith("’"));
            bool suffixed = wordText.Length > 1 && (wordText.EndsWith("'") || wordText.EndsWith("’"));
            if (!prefixed && !suffixed)
            {
                return new List<Word.Range> { tokenRange };
            }
            List<Word.Range> chunks = new List<Word.Range>();
            // gap is how many document positions the range spans beyond its visible text, and it
            // is 0 for plain text; the fallbacks below shift offsets by it. Example with gap 0:
            // "'cause" at 10-16 gives chunks 10-11 and 11-16; "dogs'" at 20-25 gives 20-24 and
            // 24-25.
            int gap = tokenRange.End - tokenRange.Start - tokenRange.Text.Length;
            int chunkStart = prefixed ? tokenRange.Start + 1 : tokenRange.Start;
            int chunkEnd = suffixed ? tokenRange.End - gap - 1 : tokenRange.End;

            if (prefixed)
            {
                chunks.Add(Document.Range(chunkStart - 1, chunkStart));
                // A null Text means the one-position guess missed the apostrophe; the prefix is
                // taken again at the gap-shifted position and the body bounds move with it.
                if (chunks[chunks.Count - 1].Text == null)
                {
                    ComObjectController.Cleanup(chunks[chunks.Count - 1]);
                    chunks[chunks.Count - 1] = Document.Range(tokenRange.Start + gap - 1, tokenRange.Start + gap);
                    chunkStart = tokenRange.Start + gap;
                    chunkEnd = suffixed ? tokenRange.End - 2 : tokenRange.End;
                }
            }
            chunks.Add(Document.Range(chunkStart, chunkEnd));
            if (suffixed)
            {
                // When the body range reads as null, the split is tried one position before the
                // end; if that gives no distinct trailing piece, two positions before the end is
                // tried, and when that leaves no body only a range at the end is kept.
                if (chunks[chunks.Count - 1].Text == null)
                {
                    ComObjectController.Cleanup(chunks[chunks.Count - 1]);
                    int start = prefixed ? tokenRange.Start + gap : tokenRange.Start + gap - 1;
                    int end = tokenRange.End - 1;
                    var range = Document.Range(start, end);
                    var range2 = Document.Range(end, tokenRange.End);
                    if (range2.Text != null && range.Text != range2.Text)
                    {
                        chunks[chunks.Count - 1] = range;
                        chunks.Add(range2);
                    }
                    else
                    {
                        ComObjectController.Cleanup(range);
                        range = null;
                        ComObjectController.Cleanup(range2);
                        range2 = null;
                        end = tokenRange.End - 2;
                        if (start == end)
                        {
                            //NB this means prefixed and > 2 chars!
                            chunks[chunks.Count - 1] = (end + 1 == tokenRange.End) ? Document.Range(end, tokenRange.End) : Document.Range(end+1, tokenRange.End);
                        } else 
                        {
                            chunks[chunks.Count - 1] = Document.Range(start, end);
                            chunks.Add(Document.Range(end, tokenRange.End));
                        }
                    }
                }
                else
                {
                    chunks.Add(Document.Range(chunkEnd, tokenRange.End));
                }
            }
            return chunks;
        }

        /// <summary>
        /// Removes trailing whitespace by shortening the range by the number of trimmed characters.
        /// Example: 'word ' at 30-35 loses 1 and becomes 30-34. An untrimmed word returns the same
        /// range object; empty or all-blank text returns null so the caller skips it.
        /// </summary>
        private Word.Range TrimRange(Word.Range word)
        {
            // workaround to trim high Ascii trailing spaces etc.
            string wordText = word.Text;
            int removed = wordText.Length - wordText.TrimEnd().Length;
            if (removed == 0 && wordText.Length > 0) {
                return word;
            } else if (wordText.Length == 0 || removed == wordText.Length)
            { 
                return null;
            }
            return Document.Range(word.Start, word.End - removed);
        }

        /// <summary>
        /// Pads current with zeros to the digit count of max. Example: current 7 with max 120 gives
        /// '007'; a current above max gives an empty string.
        /// </summary>
        private string createTokenId(int current, int max)
        {
            if (current <= max)
            {
                int maxio = max.ToString("D").Length;
                return current.ToString("D" + maxio.ToString());
            }
            return string.Empty;
        }

        /// <summary>
        /// When doClear is set, annotations are dropped and the panel remembers its checks before
        /// the overview is unchecked, so a later re-mark can bring them back. Original formatting
        /// is restored in every case.
        /// </summary>
        public void ClearCurrentMarkingsAndRestoreOriginalFormatting(bool doClear, IPanel panel)
        {
            lock (syncDocChanges)
            {
                if (doClear)
                {
                    ClearAllAnnotations();
                    if (panel != null)
                    {
                        panel.RememberChecks();
                        panel.SetProblemOverviewChecked(false);
                    }
                }
                RestoreOriginalTextFormatting();
            }
        }

        // called from RibonGUI panel controller and this class to initiate 
        // store and check of marked addresses
        public void StoreOriginalFormattingAndMarkSelectedAnnotationTypes(
            bool forceStore, IPanel panel, bool restoreChecks = true)
        {
            // forceStore is also turned on when an evaluation exists and the panel remembers
            // checks, so the user's formatting is stored again before re-marking. If storing
            // fails, the overview is unchecked, the panel UI is disabled and nothing is marked.
            // Otherwise both branches restore the remembered checks when asked and mark the
            // selected types; they differ only in the store step.
            lock (syncDocChanges)
            {
                log.InfoFormat("ReMark - document: {0}, force storing of current markings: {1}", DocId, forceStore);
                // see whether to restore checks after (re)storing original markings and optional evaluation
                // note "force storing of markings" was done on the document basis, which is correct
                if (panel != null)
                {
                    forceStore = (!forceStore) ? (HasEvaluation && panel.HasRememberedChecks()) : forceStore;
                }

                if (forceStore)
                {
                    if (!StoreOriginalTextFormatting())
                    {
                        if (panel != null)
                        {
                            panel.SetProblemOverviewChecked(false);
                        }
                        if (panel != null)
                        {
                            panel.DisableUI();
                        }
                        return;
                    }
                    if (restoreChecks && panel != null)
                    {
                        panel.RestoreRememberedChecks();
                    }
                    MarkSelectedAnnotationTypes(panel);
                }
                // directly to markup (one or more checkboxes 
                // where changed, including store results)
                else
                {
                    if (restoreChecks && panel != null)
                    {
                        panel.RestoreRememberedChecks();
                    }
                    MarkSelectedAnnotationTypes(panel);
                }
            }
        }

        // overrides and instance methods for highlight/underlining, selecting and removing
        // check and evaluate results. We are now overriding MarkX methods as basic methods
        // from IDocument and call them from checkmark, mark check etc.

        public override bool MarkAnnotation(Annotation annotation)
        {
            // Marks with a thick underline only when not yet active; IsActive becomes true on
            // success and stays false on failure. An active annotation returns true without
            // touching the document.
            if (!annotation.IsActive)
            {
                bool success = underlineRange(annotation.Range, Word.WdUnderline.wdUnderlineThick);
                annotation.IsActive = (success) || annotation.IsActive;
                return success;
            }
            return true;
        }

        // Override for each specific different annotation marking 
        // to remove the markings, skip this if it is not marked
        // new annotations are marked by default.
        public override bool ClearAnnotation(Annotation annotation)
        {
            // Removes the underline only from an active annotation; IsActive stays true only when
            // removal failed.
            if (annotation.IsActive)
            {
                bool success = underlineRange(annotation.Range, Word.WdUnderline.wdUnderlineNone);
                annotation.IsActive = !success && annotation.IsActive;
                return success;
            }
            return true;
           
        }

        /// <summary>
        /// Removing widens the range by one character past its end and resets both underline type
        /// and color to automatic. Applying sets the color first, then the type, with black as the
        /// default. A COMException is logged and returns false.
        /// </summary>
        protected virtual bool underlineRange(Word.Range range,
                        Word.WdUnderline type, Word.WdColor color = Word.WdColor.wdColorBlack)
        {
            lock(syncDocChanges)
            {
                try
                {
                    if (type == Word.WdUnderline.wdUnderlineNone)
                    {
                        // follow the default protocol for the PartialEvaluation settings by making sure
                        // that the color of the markup is removed in all cases
                        Word.Range rng = Document.Range(range.Start, range.End + 1);
                        Word.Font font = rng.Font;
                        font.Underline = type;
                        font.UnderlineColor = Word.WdColor.wdColorAutomatic;
                        ComObjectController.Cleanup(font);
                        ComObjectController.Cleanup(rng);
                    }
                    else
                    {
                        range.Font.UnderlineColor = color;
                        range.Font.Underline = type;
                    }
                }
                catch (COMException)
                {
                    log.Warn("Failed to underline range");
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Same scheme for highlights: wdAuto clears over a range one character longer, and any
        /// other index is set on the exact range.
        /// </summary>
        protected bool highlightRange(Word.Range range, Word.WdColorIndex color)
        {
            lock(syncDocChanges)
            { 
                try
                {
                    if (color == Word.WdColorIndex.wdAuto)
                    {
                        // we add one to the range to be sure all is removed
                        // https://msdn.microsoft.com/en-us/en-en/library/office/ff836713.aspx
                        // follow the default protocol for the PartialEvaluation settings by making sure
                        // that the highlight is removed in all cases
                        Word.Range rng = Document.Range(range.Start, range.End + 1);
                        rng.HighlightColorIndex = color;
                        ComObjectController.Cleanup(rng);
                    }
                    else
                    {
                        range.HighlightColorIndex = color;
                    }
                }
                catch (COMException)
                {
                    log.Warn("Failed to highlight range");
                    return false;
                }
                return true;
            }
        }

        // This method assumes Word Tokenization on the text, we should abstract this away when 
        // this method re-appears in the IDocument interface for other markup controls
        // Tokens and Annotations are independent in the model as far as mainstream KT processing
        // is concerned, however we need this mapping here since we get the ranges from the GetTokens method
        // and we need to get the Annotations to show the user what is going on
        protected override void SetAnnotationRanges(List<Annotation> allAnnotations)
        {
            // Works only once per GetTokens: each annotation's tokens are turned into start and
            // end positions through TokenMap and set as its range, then the list is sorted and the
            // map is cleared and dropped. A COMException stops mapping the remaining annotations,
            // but the map is still discarded.
            if (TokenMap != null)
            {
                log.Info("SetAnnotationRanges - Mapping Word Tokens to Annotation Ranges");

                try
                {
                    foreach (Annotation a in allAnnotations)
                    {
                        int start;
                        int end;
                        TokenMap.GetTotalRange(a.Tokens, out start, out end);
                        a.setRange(this.Document, start, end);
                    }
                    allAnnotations.Sort();
                }
                catch (COMException)
                {
                    log.Error("Failed to set annotation ranges");
                }

                TokenMap.Clear();
                TokenMap = null;
            }
        }

        /// <summary>
        /// 
        /// Called when CheckResult list is completed from either or combined (host based plugin) sources
        /// 
        /// </summary>
        /// <param name="allAnnotations"></param>
        protected override void SetAnnotationsOverlap(List<Annotation> allAnnotations)
        {
            // Builds, for each annotation, the set of other annotations with the same marking type
            // whose original spans touch or intersect it. An inner annotation that already lists
            // outer is added without testing again, which keeps the relation symmetric. The work
            // is quadratic in the list size, and an annotation listed twice makes Dictionary.Add
            // throw.
            log.Info("SetAnnotationsOverlap - determine overlapping annotations");

            
            _AnnotationsOverlap = new Dictionary<Annotation, HashSet<Annotation>>();
            foreach (Annotation outer in allAnnotations)
            {
                HashSet<Annotation> found = new HashSet<Annotation>();
                _AnnotationsOverlap.Add(outer, found);
                foreach (Annotation inner in allAnnotations)
                {
                    // An annotation is never listed as overlapping itself.
                    if (outer == inner) continue;
                    if ((_AnnotationsOverlap.ContainsKey(inner) && _AnnotationsOverlap[inner].Contains(outer)) || Overlap(outer, inner))
                    {
                        found.Add(inner);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps a duplicate of a found underline range with its type and color so RestoreUnderline
        /// can reapply them; the duplicate does not move when the next Execute redefines the Find
        /// range. The finalizer releases it.
        /// </summary>
        protected class UnderlinedRange : IRange
        {
            public Word.Range Range { get; set; }
            private Word.WdUnderline UnderlineType { get; set; }
            private Word.WdColor UnderlineColor { get; set; }

            public UnderlinedRange(Word.Range Range, Word.WdUnderline UnderlineType, Word.WdColor UnderlineColor)
            {
                this.Range = Range.Duplicate;
                this.UnderlineType = UnderlineType;
                this.UnderlineColor = UnderlineColor;
            }

            ~UnderlinedRange()
            {
                if (Range != null)
                {
                    ComObjectController.Cleanup(Range);
                    Range = null;
                }
            }

            internal void RestoreUnderline()
            {
                Range.Font.Underline = UnderlineType;
                Range.Font.UnderlineColor = UnderlineColor;
            }
        }

        /// <summary>
        /// Highlight counterpart of UnderlinedRange: a duplicated range and its color index,
        /// reapplied by RestoreHighlight and released by the finalizer.
        /// </summary>
        public class HighlightedRange : IRange
        {
            public Word.Range Range { get; set; }
            public Word.WdColorIndex HighlightColor { get; set; }

            public HighlightedRange(Word.Range Range, Word.WdColorIndex HighlightColor)
            {
                this.Range = Range.Duplicate;
                this.HighlightColor = HighlightColor;
            }

            ~HighlightedRange()
            {
                if (Range != null)
                {
                    ComObjectController.Cleanup(Range);
                    Range = null;
                }
            }

            internal void RestoreHighlight()
            {
                Range.HighlightColorIndex = HighlightColor;
            }
        }

        /// <summary>
        /// Annotations of different marking types never overlap. Spans are closed intervals, so
        /// touching ends count: 5-10 and 10-14 overlap, while 5-9 and 10-14 do not. The four tests
        /// also catch one span lying fully inside the other.
        /// </summary>
        private bool Overlap(Annotation a1, Annotation a2)
        {
            if (!a1.MarkingType.Equals(a2.MarkingType))
            {
                return false;
            }
            int start1 = a1.OriginalStart;
            int end1 = a1.OriginalEnd;
            int start2 = a2.OriginalStart;
            int end2 = a2.OriginalEnd;
            if ((start1 >= start2 && start1 <= end2) || (end1 >= start2 && end1 <= end2) || (start2 >= start1 && start2 <= end1) || (end2 >= start1 && end2 <= end1) ) {
                return true;
            }
            return false;
        }
    }
}
