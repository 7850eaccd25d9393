/*
 * Carries the requested kind of document check (readability, correctness or all) as event data
 * fixed at construction.
 */
using System;

namespace BradaRel.eventhandlers
{
    public class DocCheckEventArgs : EventArgs
    {
        public enum CheckTypes { readability, correctness, All }

        public DocCheckEventArgs(CheckTypes checkType)
        {
            this.CheckType = checkType;
        }

        public CheckTypes CheckType { get; private set; }
    }
}
