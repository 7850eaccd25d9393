using BradaRel.model;
using BradaRel.model.meetlat;
using System;
using System.Collections.Generic;

namespace BradaRel.eventhandlers.meetlat
{
    /// <summary>
    /// Questions of the questionnaire, the document they are about and whether to mark it.
    /// </summary>
    public class QuestionsEventArgs : EventArgs
    {
        public QuestionsEventArgs(List<MeetlatQuestion> questions, IDocument document, bool markAnnotations)
        {
            Questions = questions;
            Document = document;
            MarkAnnotations = markAnnotations;
        }

        public List<MeetlatQuestion> Questions { get; private set; }

        public IDocument Document { get; private set; }

        public bool MarkAnnotations { get; private set; }
    }
}
