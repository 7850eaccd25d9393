/*
 * Describes one annotation type read from configuration: its name, display text, description,
 * category, colour, marking style, orders, word-category flags and a line-position limit. Each
 * property reads and writes the base element's value store through a static ConfigurationProperty.
 * Because Properties returns s_properties, those descriptors set the attribute names, types,
 * defaults and required flags that the framework uses.
 */
using System.Configuration;

namespace BradaRel.config
{
    public class AnnotationTypeElement : ConfigurationElement
    {
        public AnnotationTypeElement() { }

        /// <summary>
        /// hasDescription and wordCategory are optional here and default to false and "". Every
        /// argument goes through a setter, so an element built this way holds explicit values for
        /// all fifteen attributes instead of the descriptor defaults.
        /// </summary>
        public AnnotationTypeElement(string name, string displayName, string description, string category, string color, string markingType, bool hasAlternatives,  bool removableWordCategory, bool addableWordCategory,int markingOrder, int displayOrder, bool selectOnNext, double maxLinePosition, bool hasDescription = false, string wordCategory = "")
        {
            this.Name = name;
            this.DisplayName = displayName;
            this.Description = description;
            this.Category = category;
            this.Color = color;
            this.MarkingType = markingType;
            this.HasAlternatives = hasAlternatives;
            this.RemovableWordCategory = removableWordCategory;
            this.AddableWordCategory = addableWordCategory;
            this.MarkingOrder = markingOrder;
            this.DisplayOrder = displayOrder;
            this.SelectOnNext = selectOnNext;
            this.MaxLinePosition = maxLinePosition;
            this.HasDescription = hasDescription;
            this.WordCategory = wordCategory;
        }

        /// <summary>
        /// Name is the key that AnnotationTypesElementCollection uses to store and find this
        /// element.
        /// </summary>
        [ConfigurationProperty("name", IsRequired = true)]
        public string Name
        {
            get { return (string)this[s_propName]; }
            set { this[s_propName] = value; }
        }
        [ConfigurationProperty("displayname", IsRequired = true)]
        public string DisplayName
        {
            get { return (string)this[s_propDisplayName]; }
            set { this[s_propDisplayName] = value; }
        }
        [ConfigurationProperty("description", IsRequired = true)]
        public string Description
        {
            get { return (string)this[s_propDescription]; }
            set { this[s_propDescription] = value; }
        }
        [ConfigurationProperty("category")]
        public string Category
        {
            get { return (string)this[s_propCategory]; }
            set { this[s_propCategory] = value; }
        }

        [ConfigurationProperty("color")]
        public string Color
        {
            get { return (string)this[s_propColor]; }
            set { this[s_propColor] = value; }
        }
        [ConfigurationProperty("markingType")]
        public string MarkingType
        {
            get { return (string)this[s_propMarkingType]; }
            set { this[s_propMarkingType] = value; }
        }
        [ConfigurationProperty("hasAlternatives")]
        public bool HasAlternatives
        {
            // The unboxing casts in these getters rely on the descriptor types: bool here, int for
            // the orders and double for maxLinePosition.
            get { return (bool)this[s_propHasAlternatives]; }
            set { this[s_propHasAlternatives] = value; }
        }
        [ConfigurationProperty("hasDescription")]
        public bool HasDescription
        {
            get { return (bool)this[s_propHasDescription]; }
            set { this[s_propHasDescription] = value; }
        }

        [ConfigurationProperty("wordCategory")]
        public string WordCategory
        {
            get { return (string)this[s_propWordCategory]; }
            set { this[s_propWordCategory] = value; }
        }
        [ConfigurationProperty("removableWordCategory")]
        public bool RemovableWordCategory
        {
            get { return (bool)this[s_propRemovableWordCategory]; }
            set { this[s_propRemovableWordCategory] = value; }
        }
        [ConfigurationProperty("addableWordCategory")]
        public bool AddableWordCategory
        {
            get { return (bool)this[s_propAddableWordCategory]; }
            set { this[s_propAddableWordCategory] = value; }
        }
        [ConfigurationProperty("markingOrder")]
        public int MarkingOrder
        {
            get { return (int)this[s_propMarkingOrder]; }
            set { this[s_propMarkingOrder] = value; }
        }
        [ConfigurationProperty("markingOrder")]
        public int DisplayOrder
        {
            get { return (int)this[s_propDisplayOrder]; }
            set { this[s_propDisplayOrder] = value; }
        }
        [ConfigurationProperty("selectOnNext")]
        public bool SelectOnNext
        {
            get { return (bool)this[s_propSelectOnNext]; }
            set { this[s_propSelectOnNext] = value; }
        }
        [ConfigurationProperty("maxLinePosition")]
        public double MaxLinePosition
        {
            get { return (double)this[s_propMaxLinePosition]; }
            set { this[s_propMaxLinePosition] = value; }
        }

        //properties
        private static ConfigurationProperty s_propName = new ConfigurationProperty("name", typeof(string), null, ConfigurationPropertyOptions.IsRequired);
        private static ConfigurationProperty s_propDisplayName = new ConfigurationProperty("displayname", typeof(string), null, ConfigurationPropertyOptions.IsRequired);
        private static ConfigurationProperty s_propDescription = new ConfigurationProperty("description", typeof(string), null, ConfigurationPropertyOptions.None);
        /// <summary>
        /// An absent category reads back as "Normal".
        /// </summary>
        private static ConfigurationProperty s_propCategory = new ConfigurationProperty("category", typeof(string), "Normal", ConfigurationPropertyOptions.None);

        /// <summary>
        /// An absent colour reads back as "Green", and an absent marking type as "underline".
        /// </summary>
        private static ConfigurationProperty s_propColor = new ConfigurationProperty("color", typeof(string), "Green", ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_propMarkingType = new ConfigurationProperty("markingType", typeof(string), "underline", ConfigurationPropertyOptions.None);
        /// <summary>
        /// Each bool flag below (hasAlternatives, hasDescription, removableWordCategory,
        /// addableWordCategory, selectOnNext) has the default "false".
        /// </summary>
        private static ConfigurationProperty s_propHasAlternatives = new ConfigurationProperty("hasAlternatives", typeof(bool), "false", ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_propHasDescription = new ConfigurationProperty("hasDescription", typeof(bool), "false", ConfigurationPropertyOptions.None);
        /// <summary>
        /// An absent wordCategory reads back as an empty string rather than null.
        /// </summary>
        private static ConfigurationProperty s_propWordCategory = new ConfigurationProperty("wordCategory", typeof(string), "", ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_propRemovableWordCategory = new ConfigurationProperty("removableWordCategory", typeof(bool), "false", ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_propAddableWordCategory = new ConfigurationProperty("addableWordCategory", typeof(bool), "false", ConfigurationPropertyOptions.None);
        /// <summary>
        /// Both markingOrder and displayOrder default to 0 when absent, so unordered entries tie at
        /// 0.
        /// </summary>
        private static ConfigurationProperty s_propMarkingOrder = new ConfigurationProperty("markingOrder", typeof(int), 0, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_propDisplayOrder = new ConfigurationProperty("displayOrder", typeof(int), 0, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_propSelectOnNext = new ConfigurationProperty("selectOnNext", typeof(bool), "false", ConfigurationPropertyOptions.None);
        /// <summary>
        /// An absent maxLinePosition reads back as 0.333.
        /// </summary>
        private static ConfigurationProperty s_propMaxLinePosition = new ConfigurationProperty("maxLinePosition", typeof(double), 0.333, ConfigurationPropertyOptions.None);

        /// <summary>
        /// Static initialisers run in textual order, so this list must stay after all fifteen
        /// descriptors; if it were placed above them, it would be filled with nulls.
        /// </summary>
        private static ConfigurationPropertyCollection s_properties =
            new ConfigurationPropertyCollection
                {
                    s_propName,
                    s_propDisplayName,
                    s_propDescription,
                    s_propCategory,
                    s_propColor,
                    s_propMarkingType,
                    s_propHasAlternatives,
                    s_propHasDescription,
                    s_propWordCategory,
                    s_propRemovableWordCategory,
                    s_propAddableWordCategory,
                    s_propMarkingOrder,
                    s_propDisplayOrder,
                    s_propSelectOnNext,
                    s_propMaxLinePosition
                };

        protected override ConfigurationPropertyCollection Properties
        {
            get { return s_properties; }
        }
    }
}
