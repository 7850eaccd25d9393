/*
 * Pairs an identifier with a text value and optional start and end offsets. The offsets are
 * virtual so that WordToken can read them from a live Word range.
 */
using BradaRel.controllers;
using Microsoft.Office.Interop.Word;

namespace BradaRel.model.documentobjects
{
    public class Token
    {
        public Token()
        {
        }
        /// <summary>
        /// Start and End stay 0 with this constructor.
        /// </summary>
        public Token(string id, string value)
        {
            Id = id;
            Value = value;
        }

        public Token(string id, string value, int start, int end)
        {
            Id = id;
            Value = value;
            Start = start;
            End = end; ;
        }

        public string Id { get; set; }
        public string Value { get; set; }
        public virtual int Start { get; set; }
        public virtual int End { get; set; }

    }
}
