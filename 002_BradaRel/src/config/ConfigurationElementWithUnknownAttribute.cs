/*
 * Lets derived elements accept a "wordCategory" attribute during deserialization even where it
 * isn't declared, by reporting it as handled; any other unknown attribute gets the base behaviour.
 */
using System.Configuration;
using System.Linq;

namespace BradaRel.config
{
    public class ConfigurationElementWithUnknownAttribute : ConfigurationElement
    {
        private string[] _deprecatedAttributes = { "wordCategory" };

        protected override bool OnDeserializeUnrecognizedAttribute(string attribute, string value)
        {
            if (_deprecatedAttributes.Contains(attribute))
                return true;
            return base.OnDeserializeUnrecognizedAttribute(attribute, value);
        }
    }
}
