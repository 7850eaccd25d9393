/*
 * Indexes WordToken objects by their Id so they can be added, removed and looked up. It also
 * computes the combined span of a list of tokens by resolving each Id against the map.
 */
using BradaRel.model.documentobjects;
using System.Collections.Generic;

namespace BradaRel.model
{
    public class WordTokenMap : Dictionary<string,WordToken>
    {
        public WordTokenMap() : base()
        {

        }

        /// <summary>
        /// Uses Dictionary.Add, so a second token with an existing Id throws.
        /// </summary>
        public void AddToken(WordToken token)
        {
            Add(token.Id, token);
        }

        public void RemoveToken(WordToken token)
        {
            Remove(token.Id);
        }

        /// <summary>
        /// Returns null instead of throwing when the Id is absent.
        /// </summary>
        public WordToken GetToken(string Id)
        {
            if (TryGetValue(Id, out var test))
            {
                return test;
            }
            return null;
        }

        /// <summary>
        /// Ids not in the map are skipped; if none resolve, start stays int.MaxValue and end stays
        /// -1. Spans (5,9) and (2,7) give start 2, end 9.
        /// </summary>
        public void GetTotalRange(List<Token> tokens, out int start, out int end)
        {
            start = int.MaxValue;
            end = -1;

            foreach (Token token in tokens)
            {
                if (TryGetValue(token.Id, out WordToken wordtoken))
                {
                    int tokenStart = wordtoken.Start;
                    int tokenEnd = wordtoken.End;
                    if (tokenStart < start)
                    {
                        start = tokenStart;
                    }
                    if (tokenEnd > end)
                    {
                        end = tokenEnd;
                    }
                }
            }
        }
    }
}
