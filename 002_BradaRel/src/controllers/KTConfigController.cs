/*
 * Manages the add-in's configuration sections: a per-user section kept in the roaming user
 * configuration file, a default section plus proxy and Azure AD sections in the application
 * configuration. Init runs first and either seeds the user section from the default or resets it
 * when it is older than the install date stored in the registry, then applies the logging level.
 * Server responses flow from GetConfigFromWebserviceAsync into loadConfigResponse, which
 * overwrites server-controlled attributes and the annotation lists in the roaming file, saves it
 * and pushes the result to the add-in controller; SaveKTConfig stores the values a user changes in
 * the panel. Every save refreshes the cached section and clears roamingUserConfig so the next
 * GetConfiguration call reads the written values.
 */
using BradaRel.config;
using BradaRel.diagnostics;
using BradaRel.webservice;
using BradaRel.webservice.messages;
using Microsoft.Win32;
using System;
using System.Configuration;
using System.IO;
using System.Threading.Tasks;

namespace BradaRel.controllers
{
    public class KTConfigController
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(KTConfigController));

        /// <summary>
        /// Section names: the user section lives in the roaming user file, while the default, proxy
        /// and Azure sections are read from the application configuration.
        /// </summary>
        internal const string KT_CONFIG_USER = "kt-user";
        internal const string KT_CONFIG_DEFAULT = "kt-default";
        internal const string PROXY_CONFIG_DEFAULT = "proxy-default";
        internal const string AZURE_CONFIG_DEFAULT = "azure-default";

        // Mono's ConfigurationManager reads only the application's config file, never the user's
        // user.config, so there the user section is read from the roaming config and kept until
        // the section is refreshed.
        private static KTConfiguration roamingUserConfig;

        /// <summary>
        /// Set to true only in loadConfigResponse after a non-null server response has been saved
        /// and pushed to the controller; nothing in this class sets it back to false.
        /// </summary>
        public static bool ConfigCallSuccess { get; private set; } = false;

        /// <summary>
        /// Initializes the user configuration file with the default config when there is no user config known or the installation date is 
        /// newer than the last known configuration update.
        /// </summary>
        /// <param name="installDateRegPath">The registry path where the install date is located</param>
        /// <param name="installDateRegKey">The registry key that contains the install date</param>
        public static void Init(String installDateRegPath, String installDateRegKey)
        {
            // openRoamingConfig deletes a corrupted roaming file and reopens it, so an unreadable
            // file ends up here as a config with no user section and is seeded below.
            System.Configuration.Configuration config = openRoamingConfig();

            if (config.Sections[KT_CONFIG_USER] == null)
            {
                log.Info("Init - Initializing user KTConfiguration to default configuration from dll.config");
                // no config section in user.config, initialize user.config with default config
                InitKtConfig(config);
            }
            else
            {
                // DateTime.MinValue means the registry value was missing, empty or unparsable; in
                // that case the existing user section is kept unchanged.
                DateTime installDate = ReadInstallDateTimeFromRegistry(installDateRegPath, installDateRegKey);
                if (installDate != DateTime.MinValue)
                {
                    log.Info("Init - Loading existing user KTConfiguration from user.config");

                    KTConfiguration userConfig = config.GetSection(KT_CONFIG_USER) as KTConfiguration;

                    // A user section last saved before the current installation is discarded; for
                    // example, settings saved on day 1 and a reinstall on day 5 give 1 < 5, so the
                    // defaults replace them.
                    if (userConfig.SettingsUpdateDateTime < installDate)
                    {
                        log.Info("Init - The existing user KTConfiguration was from a previous installation. Replacing it with the default configuration.");
                        // current installation is newer than the configuration in user.config, the user.config is replaced with the default config from dll.config
                        ReplaceUserWithDefaultConfig(config);
                    }
                }
            }

            // Runs on every path and after any reset, so the logging level matches the user
            // section that is finally in effect.
            initLogLevel();
        }

        /// <summary>
        /// Initializes the log level of the logging library to match the extended logging setting from the current user config.
        /// </summary>
        private static void initLogLevel()
        {
            KTConfiguration ktConfig = GetConfiguration();
            // When no configuration can be read the logging level is left as it was.
            if (ktConfig != null)
            {
                LogFileConfiguration.ToggleExtendedLogging(ktConfig.ExtendedLogging);
            }
        }

        /// <summary>
        /// Gets config from webservice asynchronous.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        /// <returns>Task&lt;System.Boolean&gt;.</returns>
        public async static Task<bool> GetConfigFromWebserviceAsync(IWebServiceProxy proxy)
        {
            try
            {
                log.Info("GetConfigFromWebserviceAsync - Sending request");
                if (proxy != null)
                {
                    log.Info("GetConfigFromWebserviceAsync: proxy is not null, sending request");
                    // Get the config from the webservice
                    KTConfigResponse response = await proxy.GetConfigurationAsync(null);

                    log.Info("GetConfigFromWebserviceAsync - Received response");
                    // Update configuration with response from server.
                    return loadConfigResponse(response);
                }
                else
                {
                    // A missing proxy is treated as fatal: the error is recorded and the add-in is
                    // put into its failed state before false is returned.
                    log.Fatal("GetConfigFromWebserviceAsync: proxy is null");
                    KTAddInController.AddFatalError("GetConfigFromWebserviceAsync: proxy is null", null);
                    KTAddInController.EnterFailedState();
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the request, including ones raised by the awaited call, are
                // logged and turned into a false result rather than rethrown.
                log.Error("GetConfigFromWebserviceAsync exception occured", ex);
            }
            return false;
        }

        /// <summary>
        /// Reads the KT configuration from the config file present in application location
        /// </summary> 
        public static KTConfiguration GetConfiguration()
        {
            try
            {
                // The application-level lookup is tried first; only when it yields nothing is the
                // roaming file opened, and that section is cached in roamingUserConfig until a
                // save clears the cache.
                KTConfiguration result = ConfigurationManager.GetSection(KT_CONFIG_USER) as KTConfiguration
                    ?? (roamingUserConfig ?? (roamingUserConfig = openRoamingConfig().GetSection(KT_CONFIG_USER) as KTConfiguration));
                if (result != null)
                {
                    return result;
                }
                else
                {
                    // A null result is logged but still returned, so callers must handle null.
                    log.Error("KTConfigController.GetConfiguration() GetSection returned null");
                    return result;
                }

            }
            catch (Exception ex)
            {
                // Read errors such as a malformed section are recorded as fatal and reported to
                // callers as null.
                log.Fatal("KTConfigController.GetConfiguration() exception occured:", ex);
                KTAddInController.AddFatalError("KTConfigController.GetConfiguration() exception occured:", ex);
                return null;
            }
        }

        /// <summary>
        /// Gets the proxy configuration.
        /// </summary>
        /// <returns>ProxyConfiguration.</returns>
        public static ProxyConfiguration GetProxyConfiguration()
        {
            // Unlike the Azure lookup there is no catch here, so an error in the proxy section
            // reaches the caller.
            return ConfigurationManager.GetSection(PROXY_CONFIG_DEFAULT) as ProxyConfiguration;
        }

        /// <summary>
        /// Gets the azure ad configuration.
        /// </summary>
        /// <returns>AzureAdConfiguration.</returns>
        public static AzureAdConfiguration GetAzureAdConfiguration()
        {
            AzureAdConfiguration result = null;

            try
            {
                // Errors in the Azure section are swallowed; the null result then makes UsingAzure
                // return false.
                result = ConfigurationManager.GetSection(AZURE_CONFIG_DEFAULT) as AzureAdConfiguration;
            }
            catch (Exception ex)
            {
                log.Error("Error in azure-default configuration, configuration will not be used:", ex);
            }
            return result;            
        }

        /// <summary>
        /// Check if KT wil use Azure AD access tokens as SAML2 bearers.
        /// </summary>        
        public static bool UsingAzure()
        {
            // Azure AD tokens are used only when the section exists, UseAzure is true and
            // IsValidConfiguration passes; every other case returns false.
            AzureAdConfiguration azureConfiguration = KTConfigController.GetAzureAdConfiguration();
            if (azureConfiguration != null)
            {
                if (azureConfiguration.UseAzure)
                {
                    if (azureConfiguration.IsValidConfiguration())
                    {
                        return true;
                    }
                    else
                    {                        
                        log.WarnFormat("default-azure configuration is not valid, will not use Azure AD tokens.");
                    }
                }
                // Reached when the flag is off or the configuration was invalid, so the flag value
                // is logged in both cases.
                log.InfoFormat("config UseAzure = {0}", azureConfiguration.UseAzure);
            }
            return false;
        }

        /// <summary>
        /// Saves the hide panel on startup value to user.config
        /// Only for changes done in panel !
        /// </summary>
        /// <param name="ktConfig"></param>
        public static void SaveKTConfig(KTConfiguration ktConfig)
        {
            log.InfoFormat("SaveKTConfig to user.config - DefaultLangLevel='{0}', ShowPanelOnStartup='{1}', ExtendedLogging='{2}'",
                ktConfig.DefaultLangLevel, ktConfig.ShowPanelOnStartup, ktConfig.ExtendedLogging);

            // The roaming file is opened directly; the user section must already exist, which Init
            // guarantees when it has run first.
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoaming);

            KTConfiguration existingKTConfig = config.GetSection(KT_CONFIG_USER) as KTConfiguration;

            // A changed language level is applied to the current panel immediately, before the new
            // value is written to the file.
            if (!existingKTConfig.DefaultLangLevel.Equals(ktConfig.DefaultLangLevel))
            {
                KTAddInController.Instance.GetCurrentPanel().DesiredLanguageLevel = ktConfig.DefaultLangLevel;
            }

            // update config section
            existingKTConfig.ShowPanelOnStartup = ktConfig.ShowPanelOnStartup;
            // Only these four settings are copied from the argument; any other values it carries
            // are ignored.
            existingKTConfig.DefaultLangLevel = ktConfig.DefaultLangLevel;
            existingKTConfig.ExtendedLogging = ktConfig.ExtendedLogging;
            existingKTConfig.ShowAwarenessNotificationUser = ktConfig.ShowAwarenessNotificationUser;

            try
            {
                // save updated configuration
                existingKTConfig.SettingsUpdateDateTime = DateTime.Now;
                // Full mode writes every property of the section, not only the changed ones.
                config.Save(ConfigurationSaveMode.Full);
                // Refreshing the section and clearing the cache makes later GetConfiguration calls
                // see the saved values.
                ConfigurationManager.RefreshSection(KT_CONFIG_USER);
                roamingUserConfig = null;
            }
            catch (ConfigurationErrorsException e)
            {
                // Only configuration errors are caught here; the in-memory section keeps the new
                // values and timestamp even though nothing was saved.
                log.Error("SaveKTConfig - failed to save configuration changes", e);
            }
        }

        /**
         * Deserialize XML and replace current ktconfig.
         * Called by webservice if successfull.
         * */
        public static bool loadConfigResponse(KTConfigResponse response)
        {
            try
            {
                if (response != null)
                {
                    log.Info("loadConfigResponse - loading configuration received from the server");

                    // The server values are written into the roaming user file, replacing what
                    // that section held for these attributes.
                    System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoaming);

                    KTConfiguration ktConfig = config.GetSection(KT_CONFIG_USER) as KTConfiguration;

                    OfficeConfigurationResponse.configuration configXML = response.GetContent();

                    // Scalar attributes are updated first, then both annotation lists are cleared
                    // and rebuilt from the response.
                    loadConfigAttributes(ktConfig, configXML);

                    loadAnnotationCategories(ktConfig.AnnotationCategoryElements, configXML.annotationCategories);
                    loadAnnotationTypes(ktConfig.AnnotationTypeElements, configXML.annotationTypes);

                    // The timestamp marks the section as newer than the installation, so Init
                    // keeps it.
                    ktConfig.SettingsUpdateDateTime = DateTime.Now;

                    // save updated configuration           
                    config.Save(ConfigurationSaveMode.Full);
                    ConfigurationManager.RefreshSection(KT_CONFIG_USER);
                    roamingUserConfig = null;

                    // The section is read again after the refresh so the controller receives the
                    // values as stored, not the in-memory copy.
                    var ktConfigResult = GetConfiguration();
                    // refresh the panel controller to reflect changed configuration
                    KTAddInController.Instance.UpdateConfigSettings(ktConfigResult);
                    // Set only after saving and updating the controller have both succeeded; an
                    // exception before this line leaves the flag unchanged.
                    ConfigCallSuccess = true;
                }
                else
                {
                    log.Error("loadConfigResponse - server response is null, using current local configuration instead.");
                }

                // Runs for both a saved response and a null one, so the configuration in effect is
                // always logged and checked.
                KTConfiguration kTConfig = GetConfiguration();
                if (kTConfig != null)
                {
                    log.InfoFormat("Loaded configuration: Username='{0}', WebserviceURL='{1}', WordlistURL='{2}', ApplicationName='{3}', " +
                        "SidePanelName='{4}', DefaultLangLevel='{5}', ShowPanelOnStartup='{6}'",
                        kTConfig.Username, kTConfig.WebserviceURL, kTConfig.WordlistURL, kTConfig.ApplicationName,
                        kTConfig.SidePanelName, kTConfig.DefaultLangLevel, kTConfig.ShowPanelOnStartup);

                    // The document-property rule needs both name and value: both blank disables
                    // the feature with an info message, while exactly one blank, for example a
                    // name with a whitespace-only value, is logged as an error.
                    if (String.IsNullOrWhiteSpace(kTConfig.KTAllowedPropertyName) || String.IsNullOrWhiteSpace(kTConfig.KTAllowedProperyValue))
                    {
                        if (String.IsNullOrWhiteSpace(kTConfig.KTAllowedPropertyName) && String.IsNullOrWhiteSpace(kTConfig.KTAllowedProperyValue))
                        {
                            log.Info(@"Configuration: ktAllowedPropertyName"
                                + " and ktAllowedPropertyValue are both empty."
                                + " Allowing or blocking KT through document properties wont be used.");
                        }
                        else
                        {
                            log.Error(@"Configuration: either ktAllowedPropertyName"
                                + " or ktAllowedPropertyValue is empty."
                                + " Both need to have a value for allowing or blocking KT through document properties to be applied.");
                        }
                    }
                }
                else
                {
                    // A missing configuration after loading is recorded as fatal, but the return
                    // value still reflects ConfigCallSuccess.
                    log.Fatal("loadConfigResponse: GetConfiguration returned null");
                    KTAddInController.AddFatalError("loadConfigResponse: GetConfiguration returned null", null);
                }
            }
            catch (Exception ex)
            {
                // After an exception the method returns whatever ConfigCallSuccess already held,
                // which is true if an earlier call succeeded.
                log.Fatal("loadConfigResponse: exception occured:", ex);
                KTAddInController.AddFatalError("loadConfigResponse: exception occured:", ex);
            }
            return ConfigCallSuccess;
        }

        /// <summary>
        /// Gets the default configuration.
        /// </summary>
        /// <returns>KTConfiguration.</returns>
        public static KTConfiguration GetDefaultConfiguration()
        {
            // ConfigurationUserLevel.None opens the application's own configuration file, where
            // the default section is defined.
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            if (config != null)
            {
                KTConfiguration ktConfigDefault = config.GetSection(KT_CONFIG_DEFAULT) as KTConfiguration;
                if (ktConfigDefault != null)
                {
                    return ktConfigDefault;
                }
                else
                {
                    // A missing default section is recorded as fatal and null is returned, which
                    // GetApplicationName turns into an empty string.
                    log.Fatal("GetDefaultConfiguration: config.GetSection(KT_CONFIG_DEFAULT) is null");
                    KTAddInController.AddFatalError("GetDefaultConfiguration: config.GetSection(KT_CONFIG_DEFAULT) is null", null);
                }
            }
            else
            {
                log.Fatal("GetDefaultConfiguration: ConfigurationManager.OpenExeConfiguration return null");
                KTAddInController.AddFatalError("GetDefaultConfiguration: ConfigurationManager.OpenExeConfiguration return null", null);
            }
            return null;
        }

        /// <summary>
        /// Gets the name of the application from the user configuration, or from the default configuration when there is none.
        /// </summary>
        /// <returns>System.String.</returns>
        public static string GetApplicationName()
        {
            // Falls back from the user section to the default section, and to an empty string when
            // neither can be read.
            KTConfiguration ktConfig = GetConfiguration();
            if (ktConfig == null)
                ktConfig = GetDefaultConfiguration();

            if (ktConfig == null)
                return string.Empty;

            return ktConfig.ApplicationName;
        }


        #region "Private methods"

        /// <summary>
        /// Opens the roaming user configuration and, when it is corrupted, deletes the bad file and
        /// opens it again so Init can rebuild the user section.
        /// </summary>
        private static System.Configuration.Configuration openRoamingConfig()
        {
            try
            {
                log.Info("openRoamingConfig for user.config");
                System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoaming);

                // access section to trigger ConfigurationErrorsException in case of a corrupted file
                KTConfiguration userConfig = config.Sections[KT_CONFIG_USER] as KTConfiguration;

                return config;
            }
            catch (ConfigurationErrorsException e)
            {
                log.Error("openRoamingConfig - Failed to load configuration, roaming configuration file is invalid. Trying to replace it with the default configuration.");
                string filename = null;

                // try to find out what file is corrupted
                if (!String.IsNullOrEmpty(e.Filename))
                {
                    filename = e.Filename;
                }
                else
                {
                    ConfigurationErrorsException innerException = e.InnerException as ConfigurationErrorsException;
                    if (innerException != null && !String.IsNullOrEmpty(innerException.Filename))
                    {
                        filename = innerException.Filename;
                    }
                }

                // Deleting the file lets the reopen below start from an empty roaming
                // configuration.
                if (filename != null && File.Exists(filename))
                {
                    log.InfoFormat("openRoamingConfig - Deleting invalid configuration file: {0}", filename);
                    File.Delete(filename);
                }
                else
                {
                    // Without a file name nothing is deleted; the reopen below is outside the try,
                    // so a repeated error reaches the caller.
                    log.Fatal("Invalid configuration file not found, unable to load the configuration");
                    KTAddInController.AddFatalError("Invalid configuration file not found, unable to load the configuration", null);
                }

                return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoaming);
            }
        }

        private static DateTime ReadInstallDateTimeFromRegistry(String keyPath, String keyName)
        {
            // Stays DateTime.MinValue unless a value is read and parsed; TryParse also sets it to
            // MinValue when parsing fails.
            DateTime installDate = DateTime.MinValue;
            try
            {
                // Reads through the 32-bit helper; a missing value comes back null or empty and is
                // only logged as a warning.
                String installDateValue = GetRegistryValue32(keyPath, keyName);
                if (!String.IsNullOrEmpty(installDateValue))
                {
                    //must match registry-value in  .msi-files
                    if (DateTime.TryParse(installDateValue, out installDate))
                    {
                        log.InfoFormat("ReadInstallDateTimeFromRegistry: installed on {0}", installDate);
                    }
                }
                else
                {
                    log.Warn("ReadInstallDateTimeFromRegistry - registry entry is empty");
                }
            }
            catch (Exception e)
            {
                // Any failure while reading is logged and leaves the MinValue result, which makes
                // Init keep the existing user section.
                log.Error("ReadInstallDateTimeFromRegistry - failed to read entry from registry", e);
            }
            return installDate;
        }

        private static String GetRegistryValue(String keyPath, String keyName)
        {
            String keyValue = null;
            // On a 64-bit OS the 64-bit lookup is tried first; a null or empty result falls back
            // to the 32-bit helper.
            if (Environment.Is64BitOperatingSystem)
            {
                try
                {
                    RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                    // Registry.GetValue returns null when the key does not exist and String.Empty
                    // when the value is missing; a non-string value makes the cast throw, and the
                    // empty catch leaves keyValue null.
                    keyValue = (String)Microsoft.Win32.Registry.GetValue(keyPath, keyName, String.Empty);
                }
                catch (Exception)
                {
                }
            }

            if (String.IsNullOrEmpty(keyValue))
            {
                keyValue = GetRegistryValue32(keyPath, keyName);
            }

            return keyValue;
        }

        /// <summary>
        /// Returns null when the key is absent or any error occurs, and an empty string when the
        /// key exists but the value does not.
        /// </summary>
        public static String GetRegistryValue32(String keyPath, String keyName)
        {
            String keyValue = null;
            try
            {
                RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                keyValue = (String)Microsoft.Win32.Registry.GetValue(keyPath, keyName, String.Empty);
            }
            catch (Exception)
            {
            }

            return keyValue;
        }

        /// <summary>
        /// Adds the default configuration to the existing exe configuration.
        /// </summary>
        /// <param name="config">The EXE configuration.</param>
        private static void InitKtConfig(System.Configuration.Configuration config)
        {
            log.Info("InitKtConfig - initializing user configuration with default configuration from dll.config.");
            // The new user section starts as a copy of the default section from the application
            // configuration.
            KTConfiguration newConfig = new KTConfiguration(config.GetSection(KT_CONFIG_DEFAULT) as KTConfiguration);

            // An empty side panel name is stored as a single space, so the saved value is never
            // the empty string.
            if (newConfig.SidePanelName.Equals(""))
            {
                newConfig.SidePanelName = " ";
            }

            // MachineToRoamingUser lets the section be defined in the roaming user file, which
            // Sections.Add and Save below require.
            newConfig.SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToRoamingUser;

            config.Sections.Add(KT_CONFIG_USER, newConfig);
            // Modified mode writes only the changes, here the newly added section.
            config.Save(ConfigurationSaveMode.Modified);
            // Refreshing and clearing the cache make GetConfiguration read the section just
            // written.
            ConfigurationManager.RefreshSection(KT_CONFIG_USER);
            roamingUserConfig = null;

            // Reads the new section back and logs its session id.
            KTConfiguration ktConfig = GetConfiguration();
            log.InfoFormat("InitKtConfig: sessionId = {0}", ktConfig.SessionId);
        }

        /// <summary>
        /// Removes the current configuration and adds the default configuration to the user configuration file.
        /// </summary>
        /// <param name="config">The EXE configuration.</param>
        private static void ReplaceUserWithDefaultConfig(System.Configuration.Configuration config)
        {
            log.Info("ReplaceUserWithDefaultConfig: replace the config in user.config with the one in dll.config");
            // Removing the section first means every user choice in it is lost; InitKtConfig then
            // adds a fresh copy of the defaults and saves.
            config.Sections.Remove(KT_CONFIG_USER);
            InitKtConfig(config);
        }

        /// <summary>
        /// Copies the server's scalar settings onto the user section; the optional ones are changed
        /// only when the response marks them as specified.
        /// </summary>
        private static void loadConfigAttributes(KTConfiguration ktConfig, OfficeConfigurationResponse.configuration configXML)
        {
            //Set user configurable settings
            ktConfig.WordlistURL = configXML.wordlistURL;
            // WordlistURL, MarkAfterEvaluation and LanguageLevelColors are always overwritten,
            // even with null or empty values from the server.
            ktConfig.MarkAfterEvaluation = configXML.markAfterEvaluation;

            //Set non configurable settings
            ktConfig.LanguageLevelColors = configXML.languageLevelColors;

            // update has-elearning only when server sends a response
            if (configXML.elearningEnabledSpecified)
            {
                ktConfig.HasELearning = configXML.elearningEnabled;
            }

            // When the server sends the flag and it differs from the stored one, both the server
            // value and the user's choice are reset to it; when it matches, the user's own choice
            // is kept.
            if (configXML.showAwarenessNotificationSpecified)
            {
                if (configXML.showAwarenessNotification != ktConfig.ShowAwarenessNotification)
                {
                    ktConfig.ShowAwarenessNotification = configXML.showAwarenessNotification;
                    ktConfig.ShowAwarenessNotificationUser = configXML.showAwarenessNotification;
                }
            }
            else
            {
                // Without the flag in the response the notification is switched off and the user's
                // flag is set to true.
                ktConfig.ShowAwarenessNotification = false;
                ktConfig.ShowAwarenessNotificationUser = true;
            }


            // update keep-panel-open only when server sends a response
            if (configXML.keepPanelOpenSpecified)
            {
                ktConfig.KeepPanelOpen = configXML.keepPanelOpen;
            }

            // An empty or missing default language level from the server keeps the stored one.
            if (!String.IsNullOrEmpty(configXML.defaultLangLevel))
            {
                ktConfig.DefaultLangLevel = configXML.defaultLangLevel;
            }

            // Meetlat is enabled only when the element exists, enabled is specified and true, and
            // the URL is non-empty; every other case sets HasMeetlat to false.
            if (configXML.meetlatURL != null &&
                configXML.meetlatURL.enabledSpecified &&
                configXML.meetlatURL.enabled &&
                !String.IsNullOrEmpty(configXML.meetlatURL.Value))
            {
                // The comparison is on the exact runtime type, so only a controller of type
                // KTOutlookAddInController itself gets HasMeetlat false here.
                if (KTAddInController.Instance.GetType() != typeof(KTOutlookAddInController))
                {
                    ktConfig.HasMeetlat = true;
                    ktConfig.MeetlatWebserviceURL = configXML.meetlatURL.Value;
                }
                else
                {
                    // The stored Meetlat URL is left as it was whenever Meetlat is disabled.
                    ktConfig.HasMeetlat = false;
                }
            }
            else
            {
                ktConfig.HasMeetlat = false;
            }
        }

        private static void loadAnnotationCategories(AnnotationCategoriesElementCollection annotationCategoryElements, OfficeConfigurationResponse.annotationCategoriesAnnotationCategory[] categories)
        {
            // Clearing first means the server list fully replaces the stored categories; a null
            // array leaves the collection empty.
            annotationCategoryElements.Clear();
            if (categories != null)
            {
                foreach (OfficeConfigurationResponse.annotationCategoriesAnnotationCategory categoryXML in categories)
                {
                    annotationCategoryElements.Add(
                            new AnnotationCategoryElement(categoryXML.id, categoryXML.display, categoryXML.wordCategory));
                }
            }
        }

        private static void loadAnnotationTypes(AnnotationTypesElementCollection annotationTypeElements, OfficeConfigurationResponse.annotationType[] types)
        {
            // As with categories, the server's list fully replaces the stored types. Null types
            // leave the list empty.
            annotationTypeElements.Clear();
            if (types != null)
            {
                foreach (OfficeConfigurationResponse.annotationType annotationType in types)
                {
                    annotationTypeElements.Add(ConvertToConfigurationElement(annotationType));
                }
            }
        }        

        /// <summary>
        /// Maps one server annotation type onto a configuration element, with defaults for
        /// unparsable order values.
        /// </summary>
        private static AnnotationTypeElement ConvertToConfigurationElement(OfficeConfigurationResponse.annotationType type)
        {
            AnnotationTypeElement config = new AnnotationTypeElement();

            config.Color = type.display.color;
            config.DisplayName = type.display.name;
            config.Name = type.id;
            config.Description = type.display.description;
            config.Category = type.annotationCategory;
            config.MarkingType = type.display.markType;

            int orderTmp;
            // Non-numeric or missing order text falls back to 1; for example "3" gives 3, while ""
            // or "x" gives 1.
            if (int.TryParse(type.display.displayOrder, out orderTmp))
            {
                config.DisplayOrder = orderTmp;
            }
            else
            {
                config.DisplayOrder = 1;
            }

            // orderTmp is reused; TryParse overwrites it, so the display order cannot leak into
            // the marking order.
            if (int.TryParse(type.display.markingOrder, out orderTmp))
            {
                config.MarkingOrder = orderTmp;
            }
            else
            {
                config.MarkingOrder = 1;
            }

            config.RemovableWordCategory = type.removableWordCategory;
            config.AddableWordCategory = type.addableWordCategory;
            config.HasAlternatives = type.hasAlternatives;
            config.SelectOnNext = type.selectOnNext;
            config.HasDescription = type.hasDescription;
            config.WordCategory = type.wordCategory;

            // Only a category equal to "readability", compared case-sensitively, gets 0.333; every
            // other or missing category gets 0.
            if (!string.IsNullOrEmpty(type.annotationCategory) && type.annotationCategory.Equals("readability"))
            {
                config.MaxLinePosition = 0.333;
            }
            else
            {
                config.MaxLinePosition = 0;
            }

            return config;
        }

        #endregion
    }
}
