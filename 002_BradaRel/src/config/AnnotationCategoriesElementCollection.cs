/*
 * Keeps an editable, keyed list of AnnotationCategoryElement entries for the .NET configuration
 * system, keyed by each entry's Id. While reading config, the framework builds entries through
 * CreateNewElement and files them under the key from GetElementKey. The typed indexers and the
 * Add/Remove/Clear methods wrap the protected Base* calls for code that edits the list. The
 * AddRemoveClearMap type lets a config file use add, remove and clear directives for this
 * collection.
 */
using System.Configuration;

namespace BradaRel.config
{
    [ConfigurationCollection(typeof(AnnotationCategoryElement), CollectionType = ConfigurationElementCollectionType.AddRemoveClearMap)]
    public class AnnotationCategoriesElementCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// The collection declares no attributes of its own, so one empty property set is built
        /// once and shared by every instance.
        /// </summary>
        static AnnotationCategoriesElementCollection()
        {
            m_properties = new ConfigurationPropertyCollection();
        }

        new public AnnotationCategoryElement this[int index]
        {
            get { return (AnnotationCategoryElement)BaseGet(index); }
            // The setter replaces in place: it drops whatever sits at the index, then inserts the
            // new element at that same position.
            set
            {
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }

        new public AnnotationCategoryElement this[string id]
        {
            get { return (AnnotationCategoryElement)BaseGet(id); }
        }

        public void Add(AnnotationCategoryElement category)
        {
            BaseAdd(category);
        }
        public void Remove(string id)
        {
            BaseRemove(id);
        }
        /// <summary>
        /// Removal goes by the element's Id key, so it removes whichever stored entry has that Id,
        /// not necessarily this exact instance.
        /// </summary>
        public void Remove(AnnotationCategoryElement category)
        {
            BaseRemove(GetElementKey(category));
        }
        public void Clear()
        {
            BaseClear();
        }
        public void RemoveAt(int index)
        {
            BaseRemoveAt(index);
        }
        public string GetKey(int index)
        {
            return (string)BaseGetKey(index);
        }

        private static ConfigurationPropertyCollection m_properties;

        /// <summary>
        /// Always reports writable, so the Add, Remove and indexer methods can change the
        /// collection at runtime.
        /// </summary>
        public override bool IsReadOnly()
        {
            return false;
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.AddRemoveClearMap; }
        }

        protected override ConfigurationPropertyCollection Properties
        {
            get { return m_properties; }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new AnnotationCategoryElement();
        }
            
        /// <summary>
        /// Entries are keyed by Id, so two entries with the same id share one key in the map.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return (element as AnnotationCategoryElement).Id;
        }
    }
}
