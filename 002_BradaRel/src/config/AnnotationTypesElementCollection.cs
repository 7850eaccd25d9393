/*
 * Keeps an editable, keyed list of AnnotationTypeElement entries for the .NET configuration
 * system, keyed by each entry's Name. While reading config, the framework creates entries through
 * CreateNewElement and keys them through GetElementKey. The typed indexers and the
 * Add/Remove/Clear methods wrap the protected Base* calls for code that edits the list. Config
 * files may use add, remove and clear directives.
 */
using System.Configuration;

namespace BradaRel.config
{
    [ConfigurationCollection(typeof(AnnotationTypeElement), CollectionType = ConfigurationElementCollectionType.AddRemoveClearMap)]
    public class AnnotationTypesElementCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// No attributes belong to the collection itself, so one empty property set is built once
        /// and shared.
        /// </summary>
        static AnnotationTypesElementCollection()
        {
            m_properties = new ConfigurationPropertyCollection();
        }

        new public AnnotationTypeElement this[int index]
        {
            get { return (AnnotationTypeElement) BaseGet(index); }
            // The setter replaces in place: it removes the element at the index if there is one,
            // then inserts the new one at that position.
            set
            {
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }

        new public AnnotationTypeElement this[string name]
        {
            get { return (AnnotationTypeElement) BaseGet(name); }
        }

        public void Add(AnnotationTypeElement type)
        {
            BaseAdd(type);
        }
        public void Remove(string name)
        {
            BaseRemove(name);
        }
        /// <summary>
        /// Removal goes by Name, so it removes the stored entry with that name even if it is a
        /// different instance.
        /// </summary>
        public void Remove(AnnotationTypeElement type)
        {
            BaseRemove(GetElementKey(type));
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
            return (string) BaseGetKey(index);
        }

        private static ConfigurationPropertyCollection m_properties;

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
            return new AnnotationTypeElement();
        }
            
        /// <summary>
        /// Entries are keyed by Name, so two types with the same name map to one key.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return (element as AnnotationTypeElement).Name;
        }
    }
}
