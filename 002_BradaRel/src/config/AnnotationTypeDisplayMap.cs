/*
 * Maps annotation type names (keys) to display names (values) and looks them up in either
 * direction. Both lookups return null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BradaRel.config
{
    public class AnnotationTypeDisplayMap : Dictionary<string, string>
    {
        public string GetTypeFromDisplayName(string displayName)
        {
            string stype = displayName;
            try
            {
                // Reverse lookup scans linearly and takes the first matching entry in enumeration
                // order. When there is no match, First throws, and the catch turns that into null.
                stype = this.Where(kvp => kvp.Value.Equals(displayName)).First().Key;
            }
            catch (Exception)
            {
                stype = null;
            }

            return stype;
        }

        public string GetDisplayNameFromType(string type)
        {
            string result;
            if (TryGetValue(type, out result))
            {
                return result;
            }

            return null;
        }
    }
}
