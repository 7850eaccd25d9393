/*
 * Token whose Start and End are read from a Word range when they are accessed, so they follow
 * later edits to the document. The finalizer releases that range.
 */
using BradaRel.controllers;
using Microsoft.Office.Interop.Word;
using System;

namespace BradaRel.model.documentobjects
{
    public class WordToken : Token
    {
        public WordToken(string id, string value, Range range) : base(id, value)
        {
            // Duplicate gives this token its own range, so moving the caller's range does not move
            // the token.
            TokenRange = range.Duplicate;
        }
        ~WordToken()
        {
            if (TokenRange != null)
            {
                ComObjectController.Cleanup(TokenRange);
                TokenRange = null;
            }
        }

        public Microsoft.Office.Interop.Word.Range TokenRange
        {
            get;set;
        }

        /// <summary>
        /// The offsets are read from TokenRange on each access, so TokenRange must not be null.
        /// </summary>
        public override int Start
        {
            get { return TokenRange.Start; }
        }

        public override int End
        {
            get { return TokenRange.End; }
        }

    }
}
