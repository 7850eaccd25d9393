/*
 * Maps one XML configuration section onto typed settings: login values, service addresses, feature
 * and panel switches, and two element collections that describe annotation types and their
 * categories. Every setting is registered once in a static property collection. Each one is read
 * or written through the ConfigurationElement indexer, so a getter only casts what the framework
 * parsed, or the default given at registration. Views built from the annotation collections (name
 * lookups, addable sets, display and marking orders) are made on first use and cached per
 * instance. On save, the serialized XML is post-processed to drop credential attributes and
 * attributes that still hold their default value.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;

namespace BradaRel.config
{
    /// <summary>
    /// Instances come either from the configuration system through the public parameterless
    /// constructor or from the internal copy constructor. The property collection returned by
    /// Properties is shared by all of them.
    /// </summary>
    public class KTConfiguration : ConfigurationSection
    {
        /// <summary>
        /// Immutable bundle handed out by GetAnnotationsDisplayInfoDict, one per annotation type.
        /// Color and MaxLinePosition hold either the configured values or the fallbacks of
        /// GetAnnotationTypeColor and GetAnnotationTypeMaxLinePosition.
        /// </summary>
        public class AnnotationDisplayInfo
        {
            public AnnotationDisplayInfo(string type, string displayName, string color, double maxLinePosition)
            {
                Type = type;
                DisplayName = displayName;
                Color = color;
                MaxLinePosition = maxLinePosition;
            }

            public string Type { get; private set; }
            public string DisplayName { get; private set; }
            public string Color { get; private set; }
            public double MaxLinePosition { get; private set; }
        }

        /// <summary>
        /// XML attribute names. Each constant is used for the ConfigurationProperty registration,
        /// and the save-time regexes also match on these exact strings, so renaming one changes
        /// what is read, what is written and what is stripped.
        /// </summary>
        private const string USERNAME = @"username";
        private const string SESSION_ID = @"sessionId";
        private const string PASSWORD = @"password";
        private const string LICENSEKEY = @"licenseKey";
        private const string LANGUAGE = @"language";
        private const string WEBSERVICE_URL = @"webserviceURL";
        private const string MEETLAT_WEBSERVICE_URL = @"meetlatWebserviceURL";
        private const string TRUST_SELF_SIGNED_CERT = @"trustSelfSignedCert";
        private const string ANNOTATION_CATEGORIES = @"annotationCategories";
        private const string ANNOTATION_TYPES = @"annotationTypes";
        private const string WORDLIST_URL = @"wordlistURL";
        private const string MARK_AFTER_EVALUATION = @"markAfterEvaluation";
        private const string SHOW_PANEL_ON_STARTUP = @"showPanelOnStartup";
        private const string KEEP_PANEL_OPEN = @"keepPanelOpen";
        private const string SHOW_LOCAL_IGNORE_BUTTONS = @"showLocalIgnoreButtons";
        private const string SHOW_WORDLIST_BUTTONS = @"showWordListButtons";
        private const string SHOW_REPLACE_ALL_BUTTON = @"showReplaceAllButton";
        private const string ELEARNING = @"hasELearning";
        private const string SHOW_AWARENESS_NOTIFICATION = @"showAwarenessNotification";
        private const string SHOW_AWARENESS_NOTIFICATION_USER = @"showAwarenessNotificationForUser";
        private const string MEETLAT = @"hasMeetlat";
        private const string EXTENDED_LOGGING = @"extendedLogging";
        private const string SETTINGS_UPDATE_DATETIME = @"settingsUpdateDateTime";
        private const string STUB_WEBSERVICE = @"stubWebservice";
        private const string LANGUAGE_LEVEL_COLORS = @"languageLevelColors";
        private const string DEFAULT_LANG_LEVEL = @"defaultLangLevel";
        private const string SIDE_PANEL_NAME = @"sidePanelName";
        private const string APPLICATION_NAME = @"applicationName";
        private const string SHORT_PRODUCT_NAME = @"shortProductName";
        private const string USE_KEYBOARD_HANDLER = @"useKeyboardHandler";
        private const string KT_ALLOWED_PROPERTY_NAME = @"ktAllowedPropertyName";
        private const string KT_ALLOWED_PROPERTY_VALUE = @"ktAllowedPropertyValue";
        private const string KT_ALLOWED_PROPERTY_BLOCKS_KT = @"ktAllowedPropertyBlocksKT";
        private const string IGNORE_NULL_DOCUMENTS = "ignoreNullDocuments";
        private const string IWRITER_GHOST_DOCUMENTS = "iWriterGhostDocuments";

        /// <summary>
        /// Each ConfigurationProperty pairs an attribute name with its CLR type and default. The
        /// default is what the indexer returns when the attribute is absent, and
        /// collectPropertiesWithDefaultValues compares against it to decide what to omit on save.
        /// </summary>
        private static ConfigurationProperty s_username = new ConfigurationProperty(USERNAME, typeof(string), null, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_sessionid = new ConfigurationProperty(SESSION_ID, typeof(string), null, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_password = new ConfigurationProperty(PASSWORD, typeof(string), null, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_licenseKey = new ConfigurationProperty(LICENSEKEY, typeof(string), null, ConfigurationPropertyOptions.None);
        /// <summary>
        /// Language defaults to nl when absent. It is not among the stripped defaults, so it is
        /// written on every save.
        /// </summary>
        private static ConfigurationProperty s_language = new ConfigurationProperty(LANGUAGE, typeof(string), "nl", ConfigurationPropertyOptions.None);
        /// <summary>
        /// Marked required while also carrying a default; it is the only registration here that
        /// uses IsRequired.
        /// </summary>
        private static ConfigurationProperty s_webserviceURL = new ConfigurationProperty(WEBSERVICE_URL, typeof(string), "https://word2.service.example/api/", ConfigurationPropertyOptions.IsRequired);
        private static ConfigurationProperty s_meetlatWebserviceURL = new ConfigurationProperty(MEETLAT_WEBSERVICE_URL, typeof(string), null, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_trustSelfSignedCert = new ConfigurationProperty(TRUST_SELF_SIGNED_CERT, typeof(bool), false, ConfigurationPropertyOptions.None);
        /// <summary>
        /// Element-collection properties that back every annotation lookup helper below. Types are
        /// indexed by name and categories by id.
        /// </summary>
        private static ConfigurationProperty s_annotationCategories = new ConfigurationProperty(ANNOTATION_CATEGORIES, typeof(AnnotationCategoriesElementCollection), null, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_annotationTypes = new ConfigurationProperty(ANNOTATION_TYPES, typeof(AnnotationTypesElementCollection), null, ConfigurationPropertyOptions.None);
        /// <summary>
        /// The word list address is among the defaults stripped on save, so an unchanged value is
        /// not written back.
        /// </summary>
        private static ConfigurationProperty s_wordlistURL = new ConfigurationProperty(WORDLIST_URL, typeof(string), @"http://wordlist.example", ConfigurationPropertyOptions.None);

        private static ConfigurationProperty s_markAfterEvaluation = new ConfigurationProperty(MARK_AFTER_EVALUATION, typeof(bool), false, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_showPanelOnStartup = new ConfigurationProperty(SHOW_PANEL_ON_STARTUP, typeof(bool), true, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_keepPanelOpen = new ConfigurationProperty(KEEP_PANEL_OPEN, typeof(bool), false, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_showLocalIgnoreButtons = new ConfigurationProperty(SHOW_LOCAL_IGNORE_BUTTONS, typeof(bool), false, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_showWordListButtons = new ConfigurationProperty(SHOW_WORDLIST_BUTTONS, typeof(bool), true, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_showReplaceAllButton = new ConfigurationProperty(SHOW_REPLACE_ALL_BUTTON, typeof(bool), false, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_hasELearning = new ConfigurationProperty(ELEARNING, typeof(bool), false, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_showAwarenessNotification = new ConfigurationProperty(SHOW_AWARENESS_NOTIFICATION, typeof(bool), false, ConfigurationPropertyOptions.None);
        /// <summary>
        /// Defaults to true, unlike showAwarenessNotification, which defaults to false.
        /// </summary>
        private static ConfigurationProperty s_showAwarenessNotificationUser = new ConfigurationProperty(SHOW_AWARENESS_NOTIFICATION_USER, typeof(bool), true, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_hasMeetlat = new ConfigurationProperty(MEETLAT, typeof(bool), false, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_extendedLogging = new ConfigurationProperty(EXTENDED_LOGGING, typeof(bool), false, ConfigurationPropertyOptions.None);
        /// <summary>
        /// Defaults to DateTime.MinValue when absent. The copy constructor stamps the current local
        /// time instead of copying this value.
        /// </summary>
        private static ConfigurationProperty s_settingsUpdateDateTime = new ConfigurationProperty(SETTINGS_UPDATE_DATETIME, typeof(DateTime), DateTime.MinValue, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_stubWebservice = new ConfigurationProperty(STUB_WEBSERVICE, typeof(bool), false, ConfigurationPropertyOptions.None);
        /// <summary>
        /// Pipe-separated colour list. This class only stores, copies and compares the text; it
        /// never splits it.
        /// </summary>
        private static ConfigurationProperty s_languageLevelColors = new ConfigurationProperty(LANGUAGE_LEVEL_COLORS, typeof(string), "#009933|#FF9900|#FF6600|#FF0000|#EE82EE", ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_defaultLangLevel = new ConfigurationProperty(DEFAULT_LANG_LEVEL, typeof(string), "B1", ConfigurationPropertyOptions.None);
        /// <summary>
        /// The default is a single space, not an empty string.
        /// </summary>
        private static ConfigurationProperty s_sidePanelName = new ConfigurationProperty(SIDE_PANEL_NAME, typeof(string), " ", ConfigurationPropertyOptions.None);
        /// <summary>
        /// ApplicationName and ShortProductName share one default, but only ApplicationName is
        /// stripped on save when unchanged.
        /// </summary>
        private static ConfigurationProperty s_applicationName = new ConfigurationProperty(APPLICATION_NAME, typeof(string), "TorbeRel", ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_shortProductName = new ConfigurationProperty(SHORT_PRODUCT_NAME, typeof(string), "TorbeRel", ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_useKeyboardHandler = new ConfigurationProperty(USE_KEYBOARD_HANDLER, typeof(bool), false, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_ktAllowedPropertyName = new ConfigurationProperty(KT_ALLOWED_PROPERTY_NAME, typeof(string), null, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_ktAllowedPropertyValue = new ConfigurationProperty(KT_ALLOWED_PROPERTY_VALUE, typeof(string), null, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_ktAllowedPropertyBlocksKT = new ConfigurationProperty(KT_ALLOWED_PROPERTY_BLOCKS_KT, typeof(bool), false, ConfigurationPropertyOptions.None);
        private static ConfigurationProperty s_ignoreNullDocuments = new ConfigurationProperty(IGNORE_NULL_DOCUMENTS, typeof(bool), false, ConfigurationPropertyOptions.None);
        /// <summary>
        /// Nullable flag. Null means unset, in which case IgnoreNullDocuments falls back to its own
        /// attribute.
        /// </summary>
        private static ConfigurationProperty s_iWriterGhostDocuments = new ConfigurationProperty(IWRITER_GHOST_DOCUMENTS, typeof(bool?), null, ConfigurationPropertyOptions.None);

        /// <summary>
        /// Filled once by the static constructor and returned by the Properties override, so the
        /// framework sees exactly these registrations for every instance.
        /// </summary>
        private static ConfigurationPropertyCollection s_properties;

        /// <summary>
        /// Per-instance caches filled by the matching getters. Nothing resets them, so replacing
        /// AnnotationTypeElements or AnnotationCategoryElements after first use leaves them holding
        /// the earlier content.
        /// </summary>
        private List<string> _MarkingOrderedAnnotationTypes;
        private List<string> _DisplayOrderedAnnotationTypes;
        /// <summary>
        /// Built once by getAuthentication from the raw username, password and license key values;
        /// Username, Password and LicenseKey all read through it.
        /// </summary>
        private Authentication _Authentication;
        private Dictionary<string, string> _CategoryDisplayNames;
        private Dictionary<string, string> _AnnotationTypeCategories;
        private HashSet<string> _AddableAnnotationTypes;
        private AnnotationTypeDisplayMap _AnnotationTypeDisplayMap;

        /// <summary>
        /// Runs once for the type before first use and collects every static ConfigurationProperty
        /// into s_properties. A property left out here is not part of the section schema that the
        /// Properties override reports.
        /// </summary>
        static KTConfiguration()
        {
            s_properties = new ConfigurationPropertyCollection();
            s_properties.Add(s_username);
            s_properties.Add(s_sessionid);
            s_properties.Add(s_password);
            s_properties.Add(s_licenseKey);
            s_properties.Add(s_language);
            s_properties.Add(s_webserviceURL);
            s_properties.Add(s_meetlatWebserviceURL);
            s_properties.Add(s_trustSelfSignedCert);
            s_properties.Add(s_annotationTypes);
            s_properties.Add(s_annotationCategories);
            s_properties.Add(s_wordlistURL);
            s_properties.Add(s_showPanelOnStartup);
            s_properties.Add(s_keepPanelOpen);
            s_properties.Add(s_markAfterEvaluation);
            s_properties.Add(s_showLocalIgnoreButtons);
            s_properties.Add(s_showWordListButtons);
            s_properties.Add(s_showReplaceAllButton);
            s_properties.Add(s_hasELearning);
            s_properties.Add(s_showAwarenessNotification);
            s_properties.Add(s_showAwarenessNotificationUser);
            s_properties.Add(s_hasMeetlat);
            s_properties.Add(s_extendedLogging);
            s_properties.Add(s_settingsUpdateDateTime);
            s_properties.Add(s_stubWebservice);
            s_properties.Add(s_languageLevelColors);
            s_properties.Add(s_defaultLangLevel);
            s_properties.Add(s_sidePanelName);
            s_properties.Add(s_applicationName);
            s_properties.Add(s_shortProductName);
            s_properties.Add(s_useKeyboardHandler);
            s_properties.Add(s_ktAllowedPropertyName);
            s_properties.Add(s_ktAllowedPropertyValue);
            s_properties.Add(s_ktAllowedPropertyBlocksKT);
            s_properties.Add(s_ignoreNullDocuments);
            s_properties.Add(s_iWriterGhostDocuments);
        }

        /// <summary>
        /// Used when the configuration system loads the section; values come from the XML or from
        /// the registered defaults.
        /// </summary>
        public KTConfiguration()
        {
        }

        /// <summary>
        /// Copies each setting from defaultConfig through its public getters. Username, Password
        /// and LicenseKey therefore come from defaultConfig's cached Authentication, and
        /// IgnoreNullDocuments already reflects any iWriterGhostDocuments override. The lazily
        /// built caches are not carried over; this instance builds its own on first access.
        /// </summary>
        internal KTConfiguration(KTConfiguration defaultConfig)
        {
            this[s_username] = defaultConfig.Username;
            this[s_sessionid] = defaultConfig.SessionId;
            this[s_password] = defaultConfig.Password;
            this[s_licenseKey] = defaultConfig.LicenseKey;
            this[s_language] = defaultConfig.Language;
            this[s_webserviceURL] = defaultConfig.WebserviceURL;
            this[s_meetlatWebserviceURL] = defaultConfig.MeetlatWebserviceURL;
            this[s_trustSelfSignedCert] = defaultConfig.TrustSelfSignedCert;
            this[s_annotationTypes] = defaultConfig.AnnotationTypeElements;
            this[s_annotationCategories] = defaultConfig.AnnotationCategoryElements;
            this[s_wordlistURL] = defaultConfig.WordlistURL;
            this[s_markAfterEvaluation] = defaultConfig.MarkAfterEvaluation;
            this[s_showPanelOnStartup] = defaultConfig.ShowPanelOnStartup;
            this[s_keepPanelOpen] = defaultConfig.KeepPanelOpen;
            this[s_showLocalIgnoreButtons] = defaultConfig.ShowLocalIgnoreButtons;
            this[s_showWordListButtons] = defaultConfig.ShowWordListButtons;
            this[s_showReplaceAllButton] = defaultConfig.ShowReplaceAllButton;
            this[s_hasELearning] = defaultConfig.HasELearning;
            this[s_showAwarenessNotification] = defaultConfig.ShowAwarenessNotification;
            this[s_showAwarenessNotificationUser] = defaultConfig.ShowAwarenessNotificationUser;
            this[s_hasMeetlat] = defaultConfig.HasMeetlat;
            this[s_extendedLogging] = defaultConfig.ExtendedLogging;
            // The timestamp is the one value not taken from defaultConfig. The new section is
            // stamped with DateTime.Now, so it records when it was created.
            this[s_settingsUpdateDateTime] = DateTime.Now;
            this[s_stubWebservice] = defaultConfig.StubWebservice;
            this[s_languageLevelColors] = defaultConfig.LanguageLevelColors;
            this[s_defaultLangLevel] = defaultConfig.DefaultLangLevel;
            this[s_sidePanelName] = defaultConfig.SidePanelName;
            this[s_applicationName] = defaultConfig.ApplicationName;
            this[s_shortProductName] = defaultConfig.ShortProductName;
            this[s_useKeyboardHandler] = defaultConfig.UseKeyboardHandler;
            this[s_ktAllowedPropertyName] = defaultConfig.KTAllowedPropertyName;
            this[s_ktAllowedPropertyValue] = defaultConfig.KTAllowedProperyValue;
            this[s_ktAllowedPropertyBlocksKT] = defaultConfig.KTAllowedPropertyBlocksKT;
            this[s_ignoreNullDocuments] = defaultConfig.IgnoreNullDocuments;
            this[s_iWriterGhostDocuments] = defaultConfig.iWriterGhostDocuments;
        }

        /// <summary>
        /// Reads through the cached Authentication rather than the indexer, so the value is the one
        /// captured when getAuthentication first ran.
        /// </summary>
        [ConfigurationProperty(USERNAME, IsRequired = false)]
        public string Username
        {
            get { return getAuthentication().Username; }
        }

        /// <summary>
        /// Unlike Username, Password and LicenseKey, the session id is read from the indexer on
        /// every call.
        /// </summary>
        [ConfigurationProperty(SESSION_ID, IsRequired = false)]
        public string SessionId
        {
            get { return (string)this[s_sessionid]; }
        }

        [ConfigurationProperty(PASSWORD, IsRequired = false)]
        public string Password
        {
            get { return getAuthentication().Password; }
        }

        [ConfigurationProperty(LICENSEKEY, IsRequired = false)]
        public string LicenseKey
        {
            get { return getAuthentication().LicenseKey; }
        }

        [ConfigurationProperty(LANGUAGE, IsRequired = false)]
        public string Language
        {
            get { return (string)this[s_language]; }
        }

        [ConfigurationProperty(WEBSERVICE_URL, IsRequired = true)]
        public string WebserviceURL
        {
            get { return (string)this[s_webserviceURL]; }
        }

        /// <summary>
        /// Has no default, so it is null until set in the XML or through the setter.
        /// </summary>
        [ConfigurationProperty(MEETLAT_WEBSERVICE_URL, IsRequired = false)]
        public string MeetlatWebserviceURL
        {
            get { return (string)this[s_meetlatWebserviceURL]; }
            set
            {
                this[s_meetlatWebserviceURL] = value;
            }
        }

        [ConfigurationProperty(TRUST_SELF_SIGNED_CERT, IsRequired = false)]
        public Boolean TrustSelfSignedCert
        {
            get { return (Boolean)this[s_trustSelfSignedCert]; }
        }

        [ConfigurationProperty(ANNOTATION_CATEGORIES, IsRequired = false)]
        public AnnotationCategoriesElementCollection AnnotationCategoryElements
        {
            get { return (AnnotationCategoriesElementCollection)this[s_annotationCategories]; }
            set { this[s_annotationCategories] = value; }
        }

        [ConfigurationProperty(ANNOTATION_TYPES, IsRequired = false)]
        public AnnotationTypesElementCollection AnnotationTypeElements
        {
            get { return (AnnotationTypesElementCollection)this[s_annotationTypes]; }
            set { this[s_annotationTypes] = value; }
        }

        [ConfigurationProperty(WORDLIST_URL, IsRequired = false)]
        public string WordlistURL
        {
            get { return (string)this[s_wordlistURL]; }
            set { this[s_wordlistURL] = value; }
        }

        [ConfigurationProperty(MARK_AFTER_EVALUATION, IsRequired = false)]
        public bool MarkAfterEvaluation
        {
            get { return (bool)this[s_markAfterEvaluation]; }
            set
            {
                this[s_markAfterEvaluation] = value;
            }
        }

        [ConfigurationProperty(SHOW_PANEL_ON_STARTUP, IsRequired = false)]
        public bool ShowPanelOnStartup
        {
            get { return (bool)this[s_showPanelOnStartup]; }
            set
            {
                this[s_showPanelOnStartup] = value;
            }
        }

        [ConfigurationProperty(KEEP_PANEL_OPEN, IsRequired = false)]
        public bool KeepPanelOpen
        {
            get { return (bool)this[s_keepPanelOpen]; }
            set
            {
                this[s_keepPanelOpen] = value;
            }
        }

        [ConfigurationProperty(SHOW_LOCAL_IGNORE_BUTTONS, IsRequired = false)]
        public bool ShowLocalIgnoreButtons
        {
            get { return (bool)this[s_showLocalIgnoreButtons]; }
            set
            {
                this[s_showLocalIgnoreButtons] = value;
            }
        }

        [ConfigurationProperty(SHOW_WORDLIST_BUTTONS, IsRequired = false)]
        public bool ShowWordListButtons
        {
            get { return (bool)this[s_showWordListButtons]; }
            set
            {
                this[s_showWordListButtons] = value;
            }
        }

        [ConfigurationProperty(SHOW_REPLACE_ALL_BUTTON, IsRequired = false)]
        public bool ShowReplaceAllButton
        {
            get { return (bool)this[s_showReplaceAllButton]; }
            set
            {
                this[s_showReplaceAllButton] = value;
            }
        }

        [ConfigurationProperty(ELEARNING, IsRequired = false)]
        public bool HasELearning
        {
            get { return (bool)this[s_hasELearning]; }
            set
            {
                this[s_hasELearning] = value;
            }
        }

        [ConfigurationProperty(SHOW_AWARENESS_NOTIFICATION, IsRequired = false)]
        public bool ShowAwarenessNotification
        {
            get { return (bool)this[s_showAwarenessNotification]; }
            set
            {
                this[s_showAwarenessNotification] = value;
            }
        }

        [ConfigurationProperty(SHOW_AWARENESS_NOTIFICATION_USER, IsRequired = false)]
        public bool ShowAwarenessNotificationUser
        {
            get { return (bool)this[s_showAwarenessNotificationUser]; }
            set
            {
                this[s_showAwarenessNotificationUser] = value;
            }
        }

        [ConfigurationProperty(MEETLAT, IsRequired = false)]
        public bool HasMeetlat
        {
            get { return (bool)this[s_hasMeetlat]; }
            set
            {
                this[s_hasMeetlat] = value;
            }
        }

        [ConfigurationProperty(EXTENDED_LOGGING, IsRequired = false)]
        public bool ExtendedLogging
        {
            get { return (bool)this[s_extendedLogging]; }
            set
            {
                this[s_extendedLogging] = value;
            }
        }

        /// <summary>
        /// This property has no ConfigurationProperty attribute but is still registered in
        /// s_properties. It is not listed in collectPropertiesWithDefaultValues, so the save step
        /// never strips it, even at DateTime.MinValue.
        /// </summary>
        public DateTime SettingsUpdateDateTime
        {
            get { return (DateTime)this[s_settingsUpdateDateTime]; }
            set { this[s_settingsUpdateDateTime] = value; }
        }

        [ConfigurationProperty(STUB_WEBSERVICE, IsRequired = false)]
        public bool StubWebservice
        {
            get { return (bool)this[s_stubWebservice]; }
            set
            {
                this[s_stubWebservice] = value;
            }
        }

        [ConfigurationProperty(LANGUAGE_LEVEL_COLORS, IsRequired = false)]
        public String LanguageLevelColors
        {
            get { return (String)this[s_languageLevelColors]; }
            set
            {
                this[s_languageLevelColors] = value;
            }
        }

        [ConfigurationProperty(DEFAULT_LANG_LEVEL, IsRequired = false)]
        public String DefaultLangLevel
        {
            get { return (String)this[s_defaultLangLevel]; }
            set
            {
                this[s_defaultLangLevel] = value;
            }
        }

        [ConfigurationProperty(SIDE_PANEL_NAME, IsRequired = false)]
        public String SidePanelName
        {
            get { return (String)this[s_sidePanelName]; }
            set
            {
                this[s_sidePanelName] = value;
            }
        }

        [ConfigurationProperty(APPLICATION_NAME, IsRequired = false)]
        public String ApplicationName
        {
            get { return (String)this[s_applicationName]; }
            set
            {
                this[s_applicationName] = value;
            }
        }

        [ConfigurationProperty(SHORT_PRODUCT_NAME, IsRequired = false)]
        public String ShortProductName
        {
            get { return (String)this[s_shortProductName]; }
            set { this[s_shortProductName] = value; }
        }

        [ConfigurationProperty(USE_KEYBOARD_HANDLER, IsRequired = false)]
        public bool UseKeyboardHandler
        {
            get { return (bool)this[s_useKeyboardHandler]; }
            set
            {
                this[s_useKeyboardHandler] = value;
            }
        }

        /// <summary>
        /// The allowed-property name and value default to null. collectPropertiesWithDefaultValues
        /// skips null values, so an unset pair is never picked up there.
        /// </summary>
        [ConfigurationProperty(KT_ALLOWED_PROPERTY_NAME, IsRequired = false)]
        public string KTAllowedPropertyName
        {
            get { return (string)this[s_ktAllowedPropertyName]; }
            set { this[s_ktAllowedPropertyName] = value; }
        }

        [ConfigurationProperty(KT_ALLOWED_PROPERTY_VALUE, IsRequired = false)]
        public string KTAllowedProperyValue
        {
            get { return (string)this[s_ktAllowedPropertyValue]; }
            set { this[s_ktAllowedPropertyValue] = value; }
        }

        [ConfigurationProperty(KT_ALLOWED_PROPERTY_BLOCKS_KT, IsRequired = false)]
        public bool KTAllowedPropertyBlocksKT
        {
            get { return (bool)this[s_ktAllowedPropertyBlocksKT]; }
            set { this[s_ktAllowedPropertyBlocksKT] = value; }
        }

        /// <summary>
        /// A non-null iWriterGhostDocuments takes precedence over the ignoreNullDocuments
        /// attribute. With iWriterGhostDocuments=false and ignoreNullDocuments=true the getter
        /// returns false; with iWriterGhostDocuments unset it returns true. The setter writes only
        /// ignoreNullDocuments, so its effect is hidden while the override holds a value.
        /// </summary>
        [ConfigurationProperty(IGNORE_NULL_DOCUMENTS, IsRequired = false)]
        public bool IgnoreNullDocuments
        {
            get
            {
                if (iWriterGhostDocuments != null)
                {
                    return (bool)iWriterGhostDocuments;
                }

                return (bool)this[s_ignoreNullDocuments];
            }
            set { this[s_ignoreNullDocuments] = value; }
        }

        [ConfigurationProperty(IWRITER_GHOST_DOCUMENTS, IsRequired = false)]
        public bool? iWriterGhostDocuments
        {
            get { return (bool?)this[s_iWriterGhostDocuments]; }
            set { this[s_iWriterGhostDocuments] = value; }
        }

        /// <summary>
        /// Maps category id to display text, built from AnnotationCategoryElements on first access.
        /// If two categories share an id, the later one wins because the indexer assignment
        /// overwrites.
        /// </summary>
        public Dictionary<string, string> CategoryDisplayNames
        {
            get
            {
                if (_CategoryDisplayNames == null)
                {
                    _CategoryDisplayNames = new Dictionary<string, string>();
                    foreach (AnnotationCategoryElement category in AnnotationCategoryElements)
                    {
                        _CategoryDisplayNames[category.Id] = category.Display;
                    }
                }
                return _CategoryDisplayNames;
            }
        }

        /// <summary>
        /// Maps annotation type name to its category id, built once. Duplicate names keep the
        /// category of the last element.
        /// </summary>
        public Dictionary<string, string> AnnotationTypeCategories
        {
            get
            {
                if (_AnnotationTypeCategories == null)
                {
                    _AnnotationTypeCategories = new Dictionary<string, string>();
                    foreach (AnnotationTypeElement category in AnnotationTypeElements)
                    {
                        _AnnotationTypeCategories[category.Name] = category.Category;
                    }
                }
                return _AnnotationTypeCategories;
            }
        }

        /// <summary>
        /// Names of types whose AddableWordCategory flag is set, built once; the set collapses
        /// duplicate names.
        /// </summary>
        public HashSet<string> AddableAnnotationTypes
        {
            get
            {
                if (_AddableAnnotationTypes == null)
                {
                    _AddableAnnotationTypes = new HashSet<string>();
                    foreach (AnnotationTypeElement category in AnnotationTypeElements)
                    {
                        if (category.AddableWordCategory)
                        {
                            _AddableAnnotationTypes.Add(category.Name);
                        }
                    }
                }
                return _AddableAnnotationTypes;
            }
        }

        /// <summary>
        /// Cached result of OrderAnnotationTypesForDisplay over all configured type names.
        /// </summary>
        public List<string> AnnotationTypesOrderedForDisplay
        {
            get
            {
                if (_DisplayOrderedAnnotationTypes == null)
                {
                    _DisplayOrderedAnnotationTypes = OrderAnnotationTypesForDisplay(GetAnnotationTypeStrings());
                }
                return _DisplayOrderedAnnotationTypes;
            }
        }

        /// <summary>
        /// Cached result of OrderAnnotationTypesForMarking over all configured type names.
        /// </summary>
        public List<string> AnnotationTypesOrderedForMarking
        {
            get
            {
                if (_MarkingOrderedAnnotationTypes == null)
                {
                    _MarkingOrderedAnnotationTypes = OrderAnnotationTypesForMarking(GetAnnotationTypeStrings());
                }
                return _MarkingOrderedAnnotationTypes;
            }
        }

        /// <summary>
        /// Returns type names in the collection's own order as a fresh list on each call. This is
        /// the input that both ordering caches sort.
        /// </summary>
        public List<string> GetAnnotationTypeStrings()
        {
            List<string> strings = new List<string>();
            foreach (AnnotationTypeElement element in AnnotationTypeElements)
            {
                strings.Add(element.Name);
            }
            return strings;
        }

        /// <summary>
        /// Returns display names in display order. A type with no mapped display name contributes
        /// its own name, through the fallback in GetDisplayNameFromAnnotationType.
        /// </summary>
        public List<string> GetAnnotationDisplayNames()
        {
            List<string> displayNames = new List<string>();
            List<string> annotationTypes = AnnotationTypesOrderedForDisplay;
            foreach (string annotationType in annotationTypes)
            {
                displayNames.Add(GetDisplayNameFromAnnotationType(annotationType));
            }
            return displayNames;
        }

        /// <summary>
        /// Groups every type, in display order, under its category id, so each list keeps ascending
        /// DisplayOrder. For example, A(category x, order 1), B(y, 2) and C(x, 3) give x: [A, C]
        /// and y: [B]. Each entry carries the display name, colour and max line position from the
        /// helpers below.
        /// </summary>
        public Dictionary<string, List<AnnotationDisplayInfo>> GetAnnotationsDisplayInfoDict()
        {
            // The capacity is the number of types, which is an upper bound on how many categories
            // can appear.
            Dictionary<string, List<AnnotationDisplayInfo>> dict = new Dictionary<string, List<AnnotationDisplayInfo>>(AnnotationTypesOrderedForDisplay.Count);
            List<string> annotationTypes = AnnotationTypesOrderedForDisplay;
            foreach (string annotationType in annotationTypes)
            {
                string category = AnnotationTypeElements[annotationType].Category;
                if (!dict.ContainsKey(category))
                {
                    dict[category] = new List<AnnotationDisplayInfo>();
                }
                dict[category].Add(new AnnotationDisplayInfo(annotationType, GetDisplayNameFromAnnotationType(annotationType), GetAnnotationTypeColor(annotationType), GetAnnotationTypeMaxLinePosition(annotationType)));
            }
            return dict;
        }

        /// <summary>
        /// Built once from each type element's Name and DisplayName and reused by both lookup
        /// directions below. Later changes to the collection are not reflected.
        /// </summary>
        public AnnotationTypeDisplayMap GetAnnotationTypeDisplayMap()
        {
            if (_AnnotationTypeDisplayMap == null)
            {
                AnnotationTypeDisplayMap annotationTypeDisplayMap = new AnnotationTypeDisplayMap();
                foreach (AnnotationTypeElement element in AnnotationTypeElements)
                {
                    annotationTypeDisplayMap[element.Name] = element.DisplayName;
                }
                _AnnotationTypeDisplayMap = annotationTypeDisplayMap;
            }

            return _AnnotationTypeDisplayMap;
        }

        /// <summary>
        /// Reverse lookup. Returns the input unchanged when the map yields null, so a string that
        /// is already a type name passes through.
        /// </summary>
        public string GetAnnotationTypeFromDisplayName(string displayname)
        {
            AnnotationTypeDisplayMap annotationTypeDisplayMap = GetAnnotationTypeDisplayMap();
            if (annotationTypeDisplayMap != null)
            {
                string type = annotationTypeDisplayMap.GetTypeFromDisplayName(displayname);
                if (type != null)
                {
                    return type;
                }
            }
            return displayname;
        }

        /// <summary>
        /// Forward lookup with the same fallback: an unknown type is returned as its own display
        /// name.
        /// </summary>
        public string GetDisplayNameFromAnnotationType(string type)
        {
            AnnotationTypeDisplayMap annotationTypeDisplayMap = GetAnnotationTypeDisplayMap();
            if (annotationTypeDisplayMap != null)
            {
                string displayName = annotationTypeDisplayMap.GetDisplayNameFromType(type);
                if (displayName != null)
                {
                    return displayName;
                }
            }
            return type;
        }

        /// <summary>
        /// Sorts ascending by DisplayOrder. A name with no element gets -1, so it sorts before
        /// configured types whose orders are non-negative. For example, A(2), B(1), C(2) becomes B,
        /// A, C; A stays before C because the two tie and keep input order.
        /// </summary>
        public List<string> OrderAnnotationTypesForDisplay(List<string> annotationTypes)
        {
            // OrderBy is stable
            return annotationTypes.OrderBy(type => GetAnnotationTypeDisplayOrder(type)).ToList();
        }

        /// <summary>
        /// Sorts descending, so the highest MarkingOrder comes first. Ties keep input order, and
        /// unknown names (-1) come last when configured orders are non-negative. For example, A(1),
        /// B(3), C(1) becomes B, A, C.
        /// </summary>
        public List<string> OrderAnnotationTypesForMarking(List<string> annotationTypes)
        {
            // OrderBy is stable
            return annotationTypes.OrderByDescending(type => GetAnnotationTypeMarkingOrder(type)).ToList();
        }

        /// <summary>
        /// Returns -1 for a name with no element in the collection. GetAnnotationTypeMarkingOrder
        /// below uses the same fallback.
        /// </summary>
        public int GetAnnotationTypeDisplayOrder(string annotationType)
        {
            AnnotationTypeElement element = AnnotationTypeElements[annotationType];
            if (element != null)
            {
                return element.DisplayOrder;
            }
            return -1;
        }

        public int GetAnnotationTypeMarkingOrder(string annotationType)
        {
            AnnotationTypeElement element = AnnotationTypeElements[annotationType];
            if (element != null)
            {
                return element.MarkingOrder;
            }
            return -1;
        }

        /// <summary>
        /// Parses the element's MarkingType text case-insensitively, so UNDERLINE yields
        /// MarkingType.underline. Unparseable text and null both throw an ArgumentException or a
        /// subtype of it, which is caught. Such a setting therefore falls back to underline,
        /// exactly as a missing element does.
        /// </summary>
        public MarkingType GetAnnotationTypeMarkingType(string annotationType)
        {
            AnnotationTypeElement element = AnnotationTypeElements[annotationType];
            if (element != null)
            {
                try
                {
                    return (MarkingType)Enum.Parse(typeof(MarkingType), element.MarkingType, true);
                }
                catch (ArgumentException)
                {
                    return MarkingType.underline;
                }
            }
            return MarkingType.underline;
        }

        /// <summary>
        /// Returns the element's colour text unchanged, or the name wdColorBlack for an unknown
        /// type.
        /// </summary>
        public String GetAnnotationTypeColor(string annotationType)
        {
            AnnotationTypeElement element = AnnotationTypeElements[annotationType];
            if (element != null)
            {
                return element.Color;
            }
            return "wdColorBlack";
        }

        /// <summary>
        /// Falls back to 0.333 when the type has no element.
        /// </summary>
        public Double GetAnnotationTypeMaxLinePosition(string annotationType)
        {
            AnnotationTypeElement element = AnnotationTypeElements[annotationType];
            if (element != null)
            {
                return element.MaxLinePosition;
            }
            return 0.333;
        }

        /// <summary>
        /// Returns false both for an unknown type and for a type whose SelectOnNext is false.
        /// </summary>
        public bool GetAnnotationTypeSelectOnNext(string annotationType)
        {
            AnnotationTypeElement element = AnnotationTypeElements[annotationType];
            return element != null && element.SelectOnNext;
        }

        /// <summary>
        /// Resolves in two hops: type name to category id through AnnotationTypeElements, then id
        /// to that category's WordCategory through GetCategoryWordCategory. A null or empty name,
        /// an unknown type or an unknown category each yield an empty string rather than null.
        /// </summary>
        public string GetAnnotationTypeWordCategory(string annotationType)
        {
            if (string.IsNullOrEmpty(annotationType))
            {
                return string.Empty;
            }
            AnnotationTypeElement element = AnnotationTypeElements[annotationType];
            if (element == null)
            {
                return string.Empty;
            }
            return GetCategoryWordCategory(element.Category);
        }

        /// <summary>
        /// Maps each category id that has at least one addable type to its word category.
        /// ContainsKey only skips categories already added, so a category whose first element is
        /// not addable is still picked up from a later addable one. The value is the same either
        /// way, because it depends only on the category id.
        /// </summary>
        public Dictionary<string, string> GetAddableWordCategories()
        {
            Dictionary<string, string> retval = new Dictionary<string, string>();
            foreach (AnnotationTypeElement element in AnnotationTypeElements)
            {
                if (!retval.ContainsKey(element.Category))
                {
                    if (element.AddableWordCategory)
                    {
                        retval[element.Category] = GetCategoryWordCategory(element.Category);
                    }
                }

            }
            return retval;
        }

        /// <summary>
        /// Names only, in the order produced by the WithHasDescription variant. A null or empty
        /// category gives an empty list.
        /// </summary>
        public List<string> GetAddableAnnotationTypesForCategory(string annotationCategory)
        {
            if (string.IsNullOrEmpty(annotationCategory))
            {
                return new List<string>();
            }
            return GetAddableAnnotationTypesForCategoryWithHasDescription(annotationCategory).Select(t => t.Item1).ToList<string>();
        }

        /// <summary>
        /// Collects addable types whose Category equals the argument under ordinal, case-sensitive
        /// comparison, then sorts them by DisplayOrder with ties kept in collection order. For
        /// example, addable types P(order 5, has description) and Q(order 2, none) in category k
        /// return [(Q, false), (P, true)].
        /// </summary>
        public List<Tuple<string, Boolean>> GetAddableAnnotationTypesForCategoryWithHasDescription(string annotationCategory)
        {
            if (string.IsNullOrEmpty(annotationCategory))
            {
                return new List<Tuple<string, Boolean>>();
            }
            List<Tuple<int, string, Boolean>> displayOrderTypes = new List<Tuple<int, string, Boolean>>();

            foreach (AnnotationTypeElement element in AnnotationTypeElements)
            {
                if (element.Category.Equals(annotationCategory) && element.AddableWordCategory)
                {
                    displayOrderTypes.Add(Tuple.Create(element.DisplayOrder, element.Name, element.HasDescription));
                }
            }

            displayOrderTypes = displayOrderTypes.OrderBy(t => t.Item1).ToList();

            return displayOrderTypes.Select(t => Tuple.Create(t.Item2, t.Item3)).ToList<Tuple<string, Boolean>>();
        }

        /// <summary>
        /// Looks a category up by id. A null or empty id and an unknown id both give an empty
        /// string.
        /// </summary>
        public string GetCategoryWordCategory(string categoryId)
        {
            if (string.IsNullOrEmpty(categoryId))
            {
                return string.Empty;
            }
            AnnotationCategoryElement element = AnnotationCategoryElements[categoryId];
            if (element == null)
            {
                return string.Empty;
            }
            return element.WordCategory;
        }

        /// <summary>
        /// Passes the Password getter's value, which comes from the cached Authentication, through
        /// EncodeValue.DecodeString. The stored attribute itself is not changed.
        /// </summary>
        public string GetPassword()
        {
            return EncodeValue.DecodeString(this.Password);
        }

        /// <summary>
        /// Starts from a fixed list of six type names and returns them in that list's order, using
        /// the configured spelling. An exact match is taken as is. Otherwise the first configured
        /// name, in collection order, that contains the fixed name as a substring is taken, and a
        /// name with neither is skipped. For example, with VAKTERM absent but X_VAKTERM configured,
        /// X_VAKTERM is returned in its place.
        /// </summary>
        public List<string> GetStandardAnnotationTypesForMeetlat()
        {
            List<string> standardAnnotationTypesForMeetlat = new List<string>();
            standardAnnotationTypesForMeetlat.Add("DUUR_WOORD");
            standardAnnotationTypesForMeetlat.Add("COMPLEX_SENTENCE");
            standardAnnotationTypesForMeetlat.Add("LONGPARAGRAPH");
            standardAnnotationTypesForMeetlat.Add("LONGSENTENCE");
            standardAnnotationTypesForMeetlat.Add("PASSIVE_SENTENCE");
            standardAnnotationTypesForMeetlat.Add("VAKTERM");

            List<string> allAnnotationTypes = GetAnnotationTypeStrings();
            List<string> result = new List<string>();
            standardAnnotationTypesForMeetlat.ForEach(s =>
            {
                if (allAnnotationTypes.Contains(s))
                {
                    result.Add(s);
                }
                else
                {
                    // List.Find returns null when no name contains s, and the IsNullOrEmpty check
                    // below treats that as no match.
                    string matched = allAnnotationTypes.Find(t => t.Contains(s));
                    if (!string.IsNullOrEmpty(matched))
                    {
                        result.Add(matched);
                    }
                }
            });

            return result;
        }

        /// <summary>
        /// Creates the Authentication on the first call from the raw indexer values and keeps it.
        /// Username, Password and LicenseKey all rely on this single instance, so values written
        /// through the indexer after that call are not seen by those getters.
        /// </summary>
        private Authentication getAuthentication()
        {
            if (this._Authentication == null)
            {
                _Authentication = new Authentication((string)this[s_username], (string)this[s_password], (string)this[s_licenseKey]);
            }
            return _Authentication;
        }

        /// <summary>
        /// The framework asks this override for the section's schema. Returning the shared static
        /// collection is what ties the s_ properties to this section.
        /// </summary>
        protected override ConfigurationPropertyCollection Properties
        {
            get
            {
                return s_properties;
            }
        }

        /// <summary>
        /// Returning false keeps ConfigurationElement from rejecting writes, so the setters and the
        /// copy constructor can write through the indexer.
        /// </summary>
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// The base class produces the XML; the text is then passed through removeNoSaveAttributes
        /// before being returned for writing.
        /// </summary>
        protected override string SerializeSection(ConfigurationElement parentElement, string name, ConfigurationSaveMode saveMode)
        {
            string text = base.SerializeSection(parentElement, name, saveMode);
            text = removeNoSaveAttributes(text);
            return text;
        }

        /// <summary>
        /// Removes attributes by regex on the pattern name="value". Username and password are
        /// removed only when the text contains the licenseKey name somewhere; without it, they are
        /// saved. Attributes named by collectPropertiesWithDefaultValues are removed in every case.
        /// For example, keepPanelOpen="false" equals its default and disappears, while
        /// keepPanelOpen="true" stays.
        /// </summary>
        private string removeNoSaveAttributes(string serializedXml)
        {
            List<string> propertiesNotToSave = new List<string>(new string[] { USERNAME, PASSWORD });
            List<string> allButFirstPropertiesWithDefaultValues = collectPropertiesWithDefaultValues();

            try
            {
                if (serializedXml.Contains(LICENSEKEY))
                {
                    // The lambda reassigns the captured serializedXml, so each removal works on
                    // the output of the previous one.
                    propertiesNotToSave.ForEach((s) => serializedXml = Regex.Replace(serializedXml, s + "=\"[^\"]*\"", ""));
                }
                allButFirstPropertiesWithDefaultValues.ForEach((s) => serializedXml = Regex.Replace(serializedXml, s + "=\"[^\"]*\"", ""));
            }
            catch (Exception) { }

            // An exception during removal is swallowed. Removals already done stay applied,
            // because serializedXml was reassigned step by step.
            return serializedXml;
        }

        /// <summary>
        /// Returns the names from the fixed list whose current value is non-null and equals the
        /// registered default. Names outside the list, such as sessionId, language, webserviceURL
        /// and settingsUpdateDateTime, are never considered and so always stay. Because null values
        /// are skipped and the default of iWriterGhostDocuments is null, that name can never be
        /// returned.
        /// </summary>
        private List<string> collectPropertiesWithDefaultValues()
        {
            List<string> propertiesWithDefaultValues = new List<string>(new string[]
            {
                TRUST_SELF_SIGNED_CERT,
                MARK_AFTER_EVALUATION,
                SHOW_PANEL_ON_STARTUP,
                KEEP_PANEL_OPEN,
                SHOW_LOCAL_IGNORE_BUTTONS,
                SHOW_WORDLIST_BUTTONS,
                SHOW_REPLACE_ALL_BUTTON,
                ELEARNING,
                SHOW_AWARENESS_NOTIFICATION,
                SHOW_AWARENESS_NOTIFICATION_USER,
                MEETLAT,
                EXTENDED_LOGGING,
                STUB_WEBSERVICE,
                LANGUAGE_LEVEL_COLORS,
                DEFAULT_LANG_LEVEL,
                APPLICATION_NAME,
                WORDLIST_URL,
                USE_KEYBOARD_HANDLER,
                KT_ALLOWED_PROPERTY_NAME,
                KT_ALLOWED_PROPERTY_VALUE,
                KT_ALLOWED_PROPERTY_BLOCKS_KT,
                IGNORE_NULL_DOCUMENTS,
                IWRITER_GHOST_DOCUMENTS
            });

            try
            {
                // Uses Equals on the boxed values, so a bool matches only the same bool default
                // and strings must match exactly. For example, languageLevelColors is removed only
                // while it still equals the full default text.
                return propertiesWithDefaultValues
                .Where(p => this[p] != null && this[p].Equals(this.Properties[p].DefaultValue))
                .ToList();
            }
            catch (Exception)
            {
                // A failure during the comparison yields an empty list, so no attribute is
                // stripped as a default.
                return new List<string>();
            }
        }
    }
}
