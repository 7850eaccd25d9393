/*
 * Models one flagged span of a Word document: its type, reason, suggested alternatives, comments
 * and the Word Range it covers. It is built either from a parsed check-response annotation, whose
 * range is attached later by setRange, or directly from a Range and plain alternative strings.
 * Marking type, colour and select-on-next behaviour are looked up in the configuration by
 * annotation type. The text and offsets captured when the range is set let TextChanged detect
 * later edits, and annotations sort by their original start.
 */
using BradaRel.config;
using BradaRel.controllers;
using BradaRel.diagnostics;
using BradaRel.model.xml.OfficeCheckDocumentResponse;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Linq;
using AnnotationReason = BradaRel.model.xml.OfficeCheckDocumentResponse.annotationReason;
using AnnotationType = BradaRel.model.xml.OfficeCheckDocumentResponse.annotationType;
using Document = Microsoft.Office.Interop.Word.Document;
using Label = BradaRel.model.xml.OfficeCheckDocumentResponse.label;
using LabelType = BradaRel.model.xml.OfficeCheckDocumentResponse.labelType;
using PositionReference = BradaRel.model.xml.OfficeCheckDocumentResponse.positionReference;

namespace BradaRel.model.documentobjects
{
    public class Annotation : IComparable<Annotation>, IRange
    {
        private List<Alternative> _Alternatives;
        private Range _Range;
        private string _OriginalText;
        private int _OriginalStart;
        private int _OriginalEnd;
        private string _Reason;

        /// <summary>
        /// Range stays null here until setRange is called, and TextChanged needs Range before it
        /// can run.
        /// </summary>
        public Annotation(annotation a)
        {             
            Type = a.annotationType;
            Reason = a.reason;
            MarkingType = KTConfigController.GetConfiguration().GetAnnotationTypeMarkingType(a.annotationType);
            MarkingColor = KTConfigController.GetConfiguration().GetAnnotationTypeColor(a.annotationType);
            SelectAll = KTConfigController.GetConfiguration().GetAnnotationTypeSelectOnNext(a.annotationType);
            Tokens = retrieveTokens(a);
            Alternatives = retrieveAlternatives(a);
            Comments = retrieveComments(a);
            IsActive = false;
        }

        /// <summary>
        /// Alternatives take their Order from their position in the list, so the first string gets
        /// 0.
        /// </summary>
        public Annotation(Range range, string text, string annotationType, List<string> alternatives)
        {
            _Range = range;
            _OriginalText = text;
            _OriginalStart = range.Start;
            _OriginalEnd = range.End;
            Type = annotationType;
            MarkingType = KTConfigController.GetConfiguration().GetAnnotationTypeMarkingType(annotationType);
            MarkingColor = KTConfigController.GetConfiguration().GetAnnotationTypeColor(annotationType);
            SelectAll = KTConfigController.GetConfiguration().GetAnnotationTypeSelectOnNext(annotationType);
            CreateAlternatives(alternatives);
            Comments = new List<Comment>();
            Reason ="";
            IsActive = false;
        }

        /// <summary>
        /// Hands the COM range to ComObjectController.Cleanup when the object is finalized.
        /// </summary>
        ~Annotation()
        {
            if (_Range != null)
            {
                ComObjectController.Cleanup(_Range);
                _Range = null;
            }
        }

        public string Type { get; private set; }

        /// <summary>
        /// Annotations built from a range store an empty reason, so for them Reason returns the
        /// annotated text.
        /// </summary>
        public string Reason { get {
                if (!string.IsNullOrEmpty(_Reason))
                {
                    return _Reason;
                }
                return OriginalText;
            }
            private set { 
                _Reason = value; 
            }
        }

        public string MarkingColor { get; private set; }

        public MarkingType MarkingType { get; private set; }
     
        public List<Token> Tokens { get; private set; }

        public List<Comment> Comments { get; private set; }

        public bool SelectAll { get; private set; } 

        public List<Alternative> Alternatives {
            // Each read returns a newly sorted list, so changes to the returned list do not reach
            // the stored alternatives.
            get { return _Alternatives.OrderBy(a => a.Order).ToList();  }
            set { _Alternatives = value; }
        }

        public Range Range {
            get { return _Range; }
            set { _Range = value; }
        }

        public string OriginalText
        {
            get { return _OriginalText ; }
        }

        public int OriginalStart
        {
            get { return _OriginalStart; }
        }

        public int OriginalEnd
        {
            get { return _OriginalEnd; }
        }

        public bool IsActive { get; set; }

        public void setRange(Document wordDocument, int start, int end)
        {
            try
            {
                // An empty span such as (5, 5) fails this check. The range then collapses to the
                // document start with empty text, while the previous offsets are kept.
                if (isValidRange(start, end))
                {
                    _Range = (Range)wordDocument.Range(start, end);
                    _OriginalText = _Range.Text;
                    _OriginalStart = _Range.Start;
                    _OriginalEnd = _Range.End;
                }
                else
                {
                    _Range = (Range)wordDocument.Range(0, 0);
                    _OriginalText = "";
                }
            }
            catch (Exception)
            {}
        }

        /// <summary>
        /// Only the starting offsets are compared, so two annotations with the same start but
        /// different ends compare equal.
        /// </summary>
        public int CompareTo(Annotation other)
        {
            if (OriginalStart < other.OriginalStart)
            {
                return -1;
            }
            if (OriginalStart > other.OriginalStart)
            {
                return 1;
            }
            return 0;
        }

        internal bool TextChanged()
        {
            // A null Text counts as a change.
            return Range.Text == null || !Range.Text.Equals(_OriginalText);
        }

        /// <summary>
        /// Moves the recorded end forward to the end of the range's first word but never moves it
        /// back. With an end of 12, a first word ending at 15 gives 15, and one ending at 10 keeps
        /// 12.
        /// </summary>
        public void ChangeOriginalEndForChangedText()
        {
            Words words = Range?.Words;
            Range firstWord = words?.First;
            if(firstWord != null)
            {
                _OriginalEnd = _OriginalEnd < firstWord.End ? firstWord.End : _OriginalEnd;
            }
            // Both COM objects are released even when firstWord is null.
            ComObjectController.Cleanup(firstWord);
            ComObjectController.Cleanup(words);
            firstWord = null;
        }

        private void CreateAlternatives(List<string> altStrings)
        {
            _Alternatives = new List<Alternative>();
            for(int i=0; i < altStrings.Count; i++)
            {
                _Alternatives.Add(new Alternative(altStrings[i], i));
            }
        }

        private bool isValidRange(int start, int end)
        {
            return start >= 0 && end >= 0 && start < end;
        }

        private List<Token> retrieveTokens(annotation a)
        {
            // Token ids are sorted as strings, so "10" comes before "9".
            return a.positionReferences
                                .Select(r => new Token(r.idReference, r.text))
                                .OrderBy(token => token.Id).ToList();
        }

        private List<Alternative> retrieveAlternatives(annotation a)
        {
            // Labels that are not flagged as comments become alternatives; the flagged ones become
            // Comments below. An order string that is not numeric becomes 0.
            return a.labels
                                .Where(label => !label.comment)
                                .Select(alt => new Alternative(alt.name, alt.order))
                                .OrderBy(alternative => alternative.Order).ToList();
        }

        private List<Comment> retrieveComments(annotation a)
        {
            return a.labels
                                .Where(label => label.comment)
                                .Select(c => new Comment(c.name, c.order))
                                .OrderBy(comment => comment.Order).ToList();
        }
    }
}
