/*
 * Describes a proxy settings section for the .NET configuration system: proxy type, server, port,
 * two credential flags, and a username and password. The static constructor builds each
 * ConfigurationProperty once with its name, type and default. The Properties override then hands
 * that collection to the base class, so the attribute names on the properties and this collection
 * must match. Each getter and setter reads or writes the base indexer with the matching static
 * property object. The copy constructor duplicates another section's values, and IsReadOnly
 * returning false allows those assignments.
 */
using System.Configuration;

namespace BradaRel.config
{
    public class ProxyConfiguration : ConfigurationSection
    {
        /// <summary>
        /// Values this class offers for ProxyType; NO_PROXY is also its default. The property
        /// itself is a plain string and accepts any text.
        /// </summary>
        public const string NO_PROXY = "noProxy";
        public const string SYSTEM_PROXY = "systemProxy";
        public const string CUSTOM_PROXY = "customProxy";

        // Add defined properties of the ProxyConfiguration object.
        private const string PROXY_TYPE = "proxyType";
        private const string SERVER = "server";
        private const string PORT = "port";
        private const string USE_DEFAULT_CREDENTIALS = "useDefaultCredentials";
        private const string HAS_CREDENTIALS = "hasCredentials";
        private const string USERNAME = "username";
        private const string PASSWORD = "password";

        /// <summary>
        /// Static and shared by all instances. The getters and setters index with these same
        /// objects, which are the ones added to s_properties.
        /// </summary>
        private static ConfigurationProperty s_proxyType;
        private static ConfigurationProperty s_server;
        private static ConfigurationProperty s_port;
        private static ConfigurationProperty s_useDefaultCredentials;
        private static ConfigurationProperty s_hasCredentials;
        private static ConfigurationProperty s_username;
        private static ConfigurationProperty s_password;

        private static ConfigurationPropertyCollection s_properties;

        static ProxyConfiguration()
        {
            // Defaults apply when an attribute is absent: no proxy, empty server, port 80, both
            // credential flags false, and empty username and password. Only proxyType is marked
            // required.
            s_proxyType = new ConfigurationProperty(PROXY_TYPE, typeof(string), NO_PROXY, ConfigurationPropertyOptions.IsRequired);
            s_server = new ConfigurationProperty(SERVER, typeof(string), "", ConfigurationPropertyOptions.None);
            s_port = new ConfigurationProperty(PORT, typeof(int), 80, ConfigurationPropertyOptions.None);
            s_useDefaultCredentials = new ConfigurationProperty(USE_DEFAULT_CREDENTIALS, typeof(bool), false, ConfigurationPropertyOptions.None);
            s_hasCredentials = new ConfigurationProperty(HAS_CREDENTIALS, typeof(bool), false, ConfigurationPropertyOptions.None);
            s_username = new ConfigurationProperty(USERNAME, typeof(string), "", ConfigurationPropertyOptions.None);
            s_password = new ConfigurationProperty(PASSWORD, typeof(string), "", ConfigurationPropertyOptions.None);

            s_properties = new ConfigurationPropertyCollection();
            s_properties.Add(s_proxyType);
            s_properties.Add(s_server);
            s_properties.Add(s_port);
            s_properties.Add(s_useDefaultCredentials);
            s_properties.Add(s_hasCredentials);
            s_properties.Add(s_username);
            s_properties.Add(s_password);
        }

        // Define the ProxyType property.
        [ConfigurationProperty(PROXY_TYPE, IsRequired = true)]
        public string ProxyType
        {
            get { return (string)this[s_proxyType]; }
            set { this[s_proxyType] = value; }
        }

        // Define the Server property.
        [ConfigurationProperty(SERVER, IsRequired = false)]
        public string Server
        {
            get { return (string)this[s_server]; }
            set { this[s_server] = value; }
        }

        // Define the Port property.
        [ConfigurationProperty(PORT, IsRequired = false)]
        public int Port
        {
            // The cast holds because the port property is declared with typeof(int) and an int
            // default of 80.
            get { return (int)this[s_port]; }
            set { this[s_port] = value; }
        }

        // Define the UseDefaultCredentials property.
        [ConfigurationProperty(USE_DEFAULT_CREDENTIALS, IsRequired = false)]
        public bool UseDefaultCredentials
        {
            get { return (bool)this[s_useDefaultCredentials]; }
            set { this[s_useDefaultCredentials] = value; }
        }

        // Define the HasCredentials property.
        [ConfigurationProperty(HAS_CREDENTIALS, IsRequired = false)]
        public bool HasCredentials
        {
            get { return (bool)this[s_hasCredentials]; }
            set { this[s_hasCredentials] = value; }
        }

        // Define the Username property.
        [ConfigurationProperty(USERNAME, IsRequired = false)]
        public string Username
        {
            get { return (string)this[s_username]; }
            set { this[s_username] = value; }
        }

        // Define the Password property.
        [ConfigurationProperty(PASSWORD, IsRequired = false)]
        public string Password
        {
            get { return (string)this[s_password]; }
            set { this[s_password] = value; }
        }

        public ProxyConfiguration()
        {
        }
        /// <summary>
        /// Copies all seven values through the setters. A null argument throws on the first read.
        /// </summary>
        public ProxyConfiguration(ProxyConfiguration defaultConfig)
        {
            ProxyType = defaultConfig.ProxyType;
            Server = defaultConfig.Server;
            Port = defaultConfig.Port;
            UseDefaultCredentials = defaultConfig.UseDefaultCredentials;
            HasCredentials = defaultConfig.HasCredentials;
            Username = defaultConfig.Username;
            Password = defaultConfig.Password;
        }

        /// <summary>
        /// The base class gets its settings from this static collection rather than from the
        /// attributes. A new setting therefore needs a static ConfigurationProperty, a registration
        /// in the static constructor, and an accessor that uses it.
        /// </summary>
        protected override ConfigurationPropertyCollection Properties
        {
            get
            {
                return s_properties;
            }
        }

        /// <summary>
        /// Always false, so the base class does not treat this section as read-only, and the
        /// setters and copy constructor can assign values.
        /// </summary>
        public override bool IsReadOnly()
        {
            return false;
        }
    }
}
