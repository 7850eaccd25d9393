/*
 * A configuration section for Azure AD sign-in settings: a required useAzure flag plus optional
 * instance, tenantId, clientId and scope strings, each defaulting to empty. IsValidConfiguration
 * reports whether all four strings are filled. The copy constructor copies all five values from
 * another section.
 */
using System.Configuration;

namespace BradaRel.config
{
    // https://docs.microsoft.com/en-us/azure/active-directory/develop/tutorial-v2-windows-desktop
    // https://github.com/Azure-Samples/ms-identity-dotnetcore-v2-deploy-aad-app-webapp
    public class AzureAdConfiguration : ConfigurationSection
    {
        #region Configuration

        /// <summary>
        /// The framework reads this section's attributes, types and defaults from s_properties, not
        /// from the attributes placed on the properties.
        /// </summary>
        protected override ConfigurationPropertyCollection Properties
        {
            get { return s_properties; }
        }
        
        private const string USE_AZURE = "useAzure";
        /// <summary>
        /// Marked required, so the configuration system rejects a section whose element leaves out
        /// useAzure.
        /// </summary>
        private static ConfigurationProperty s_useAzure = new ConfigurationProperty(USE_AZURE, typeof (bool), false, ConfigurationPropertyOptions.IsRequired);
        
        private const string INSTANCE = "instance";
        private static ConfigurationProperty s_instance = new ConfigurationProperty(INSTANCE, typeof (string), "", ConfigurationPropertyOptions.None);
        
        private const string TENANT_ID = "tenantId";
        private static ConfigurationProperty s_tenantId = new ConfigurationProperty(TENANT_ID, typeof (string), "", ConfigurationPropertyOptions.None);
        
        private const string CLIENT_ID = "clientId";
        private static ConfigurationProperty s_clientId = new ConfigurationProperty(CLIENT_ID, typeof (string), "", ConfigurationPropertyOptions.None);

        private const string SCOPE = "scope";
        private static ConfigurationProperty s_scope = new ConfigurationProperty(SCOPE, typeof (string), "", ConfigurationPropertyOptions.None);
        
        /// <summary>
        /// Must stay after the five descriptors, since static fields initialise in textual order;
        /// placed above them, it would be filled with nulls.
        /// </summary>
        private static ConfigurationPropertyCollection s_properties = new ConfigurationPropertyCollection
        {
            s_useAzure,
            s_instance,
            s_tenantId,
            s_clientId,
            s_scope
        };

        #endregion

        [ConfigurationProperty("useAzure", IsRequired=true)]
        public bool UseAzure
        {
            get { return (bool) this[s_useAzure]; }
            set { this[s_useAzure] = value; }
        }

        [ConfigurationProperty("instance", IsRequired = false)]
        public string Instance
        {
            get { return (string) this[s_instance]; }
            set { this[s_instance] = value; }
        }

        [ConfigurationProperty("tenantId", IsRequired = false)]
        public string TenantId
        {
            get { return (string) this[s_tenantId]; }
            set { this[s_tenantId] = value; }
        }

        [ConfigurationProperty("clientId", IsRequired = false)]
        public string ClientId
        {
            get { return (string) this[s_clientId]; }
            set { this[s_clientId] = value; }
        }

        [ConfigurationProperty("scope", IsRequired = false)]
        public string Scope
        {
            get { return (string) this[s_scope]; }
            set { this[s_scope] = value; }
        }

        /// <summary>
        /// Always reports writable, so the setters, including those in the copy constructor, can
        /// change values at runtime.
        /// </summary>
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// UseAzure plays no part here: with all four strings set and useAzure false, this still
        /// returns true. Whitespace counts as filled.
        /// </summary>
        public bool IsValidConfiguration()
        {
            return !string.IsNullOrEmpty(Instance) &&
                   !string.IsNullOrEmpty(TenantId) &&
                   !string.IsNullOrEmpty(ClientId) &&
                   !string.IsNullOrEmpty(Scope);
        }

        public AzureAdConfiguration()
        {
        }

        /// <summary>
        /// Reads every value from defaultConfig, so passing null throws at the first access.
        /// </summary>
        public AzureAdConfiguration(AzureAdConfiguration defaultConfig)
        {
            UseAzure = defaultConfig.UseAzure;
            Instance = defaultConfig.Instance;
            TenantId = defaultConfig.TenantId;
            ClientId = defaultConfig.ClientId;
            Scope = defaultConfig.Scope;
        }
    }
}
