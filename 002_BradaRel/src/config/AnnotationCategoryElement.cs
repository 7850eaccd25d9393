/*
 * Describes one annotation category from configuration, with required id and display attributes
 * and an optional wordCategory. Each property reads and writes the base element's value store
 * through a static ConfigurationProperty descriptor. The Properties override hands the framework
 * exactly that set of descriptors.
 */
using System.Configuration;

namespace BradaRel.config
{
    public class AnnotationCategoryElement : ConfigurationElementWithUnknownAttribute
    {
        public AnnotationCategoryElement() {}

        /// <summary>
        /// Builds an entry in code; the setters write to the same value store that config parsing
        /// fills.
        /// </summary>
        public AnnotationCategoryElement(string id, string display, string wordCategory)
        {
            this.Id = id;
            this.Display = display;
            this.WordCategory = wordCategory;
        }

        [ConfigurationProperty("id", IsRequired = true)]
        public string Id
        {
            get { return (string)this[s_propId]; }
            set { this[s_propId] = value; }
        }
        [ConfigurationProperty("display", IsRequired = true)]
        public string Display
        {
            get { return (string)this[s_propDisplay]; }
            set { this[s_propDisplay] = value; }
        }

        [ConfigurationProperty("wordCategory")]
        public string WordCategory
        {
            get { return (string)this[s_propWordCategory]; }
            set { this[s_propWordCategory] = value; }
        }



        //properties
        private static ConfigurationProperty s_propId = new ConfigurationProperty("id", typeof(string), null, ConfigurationPropertyOptions.IsRequired);
        private static ConfigurationProperty s_propDisplay = new ConfigurationProperty("display", typeof(string), null, ConfigurationPropertyOptions.IsRequired);
        private static ConfigurationProperty s_propWordCategory = new ConfigurationProperty("wordCategory", typeof(string), null, ConfigurationPropertyOptions.None);

        /// <summary>
        /// Static fields initialise in textual order, so this collection must stay below the three
        /// descriptors; if moved above them, it would hold nulls.
        /// </summary>
        private static ConfigurationPropertyCollection s_properties =
            new ConfigurationPropertyCollection
                {
                    s_propId,
                    s_propDisplay,
                    s_propWordCategory
                };

        protected override ConfigurationPropertyCollection Properties
        {
            get { return s_properties; }
        }
    }
}
