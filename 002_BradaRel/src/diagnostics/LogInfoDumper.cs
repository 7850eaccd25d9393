/*
 * Writes a diagnostic snapshot to the log: environment, versions, UI cultures, the current, proxy
 * and Azure configurations, the Azure account state, and the results of two server connection
 * checks. Every line goes out at Error level, so it is recorded even when extended logging is off.
 * DumpInfoToLogAtInfoLevel drives the sequence. The Azure step's result decides whether the
 * connection checks get a token service, and the checks reuse the URL, proxy and credentials read
 * from configuration.
 */
using BradaRel.config;
using BradaRel.controllers;
using BradaRel.webservice;
using BradaRel.webservice.tokens;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

using static BradaRel.diagnostics.CheckServerConnection;

namespace BradaRel.diagnostics
{
    public static class LogInfoDumper
    {
        /// <summary>
        /// Every call this class makes on the logger uses an Error method.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(LogInfoDumper));
        

        /// <summary>
        /// Steps run in a fixed order, and the configuration is read before the Azure step and the
        /// connection tests that use it. Only LogEnvironment, LogCultures and the object dumps
        /// catch their own exceptions, and nothing here catches, so a failure elsewhere ends the
        /// dump and faults the task.
        /// </summary>
        public static async Task DumpInfoToLogAtInfoLevel()
        {
            log.Error("Start Info dump");
            log.Error("If only ERROR messages are logged, user needs to enabled extended logging");

            LogEnvironment();

            LogVersions();

            LogCultures();

            /*
             * Log current config, storing all the results as we need them later
             */

            var config = KTConfigController.GetConfiguration();
            log.Error("Current Configuration:");
            DumpObjectToLogAtErrorLevel(config);
            log.Error("!End Current Configuration");

            var proxy = KTConfigController.GetProxyConfiguration();
            log.Error("Current Proxy Configuration:");
            DumpObjectToLogAtErrorLevel(proxy);
            log.Error("!End Current Proxy Configuration");

            var azureConnect = await LogAzureSettings();
            
            // The stored password is read through GetPassword and passed on to the credential
            // check, whose failure message leaves it out.
            await TestConnections(config.WebserviceURL, proxy.ProxyType, proxy.UseDefaultCredentials, config.Username, config.GetPassword(), azureConnect);

            log.Error("!End Info dump");
        }


        private static void LogEnvironment()
        {
            log.Error("Environment");
            try
            {
                // Each value is logged on its own line; a failure stops the remaining values, but
                // the end marker is still written.
                log.ErrorFormat("Is64BitOperatingSystem: {0}", Environment.Is64BitOperatingSystem);
                log.ErrorFormat("Is64BitProcess: {0}", Environment.Is64BitProcess);
                log.ErrorFormat("OSVersion: {0}", Environment.OSVersion);
                log.ErrorFormat("UserName: {0}", Environment.UserName);
                log.ErrorFormat("CLR Version: {0}", Environment.Version);
                // WorkingSet is the process's physical memory use in bytes.
                log.ErrorFormat("Physical Memory used: {0}", Environment.WorkingSet);
            }
            catch (Exception ex)
            {
                log.Error("Exception accessing Environment", ex);
            }
            log.Error("!End Environment");
        }


        private static void LogVersions()
        {
            // There is no exception handling here, so a failure propagates to
            // DumpInfoToLogAtInfoLevel and ends the dump.
            var addInName = KTAddInController.Instance.GetApplicationId();
            var hostAppName = KTAddInController.HostApplicationName;
            var hostVersion = KTAddInController.HostApplicationFullVersion;

            var addInVersion = KTAddInController.GetAssemblyVersion();
            log.ErrorFormat("KT {0} version {1} in {2} {3}", addInName, addInVersion.ToString(), hostAppName, hostVersion);
        }

        private static void LogCultures()
        {
            try
            {
                // The thread's UI culture and the resource culture are logged separately because
                // they can differ; a null culture is reported rather than skipped.
                CultureInfo currentThreadCulture = Thread.CurrentThread.CurrentUICulture;
                if (currentThreadCulture != null)
                {
                    log.ErrorFormat("CurrentThread UICulture {0} ({1})", currentThreadCulture.NativeName, currentThreadCulture.LCID);
                }
                else
                {
                    log.Error("CurrentThread UICulture is null");
                }
                CultureInfo addInCulture = Properties.Resources.Culture;
                if (addInCulture != null)
                {
                    log.ErrorFormat("BradaRel UICulture {0} ({1})", addInCulture.NativeName, addInCulture.LCID);
                }
                else
                {
                    log.Error("BradaRel UICulture is null");
                }


            }
            catch (Exception ex)
            {
                log.Error("Failed to get UICultures", ex);
            }
        }

        /// <summary>
        /// Logs each property found by TypeDescriptor as "name = value"; a null object logs
        /// nothing.
        /// </summary>
        private static void DumpObjectToLogAtErrorLevel(object obj)
        {
            if (obj != null)
            {
                try
                {
                    foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(obj))
                    {
                        string name = descriptor.Name;
                        object value = descriptor.GetValue(obj);
                        log.ErrorFormat("{0} = {1}", name, value);
                        // Only an exact List<String> has its items listed, one per line after the
                        // property line; other collections show only their ToString text.
                        if (value != null && value.GetType() == typeof(List<String>))
                        {
                            log.ErrorFormat("Values for {0}", name);
                            (value as List<String>)?.ForEach(a =>
                            {
                                log.Error(a);
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A throwing property getter ends the dump of this object, and the properties
                    // already logged stay in the log.
                    log.Error("Cannot dump object", ex);
                }
            }
        }

        /// <summary>
        /// Returns true only when Azure is in use and the proxy reports a connected account or
        /// holds a token; otherwise it returns false.
        /// </summary>
        private static async Task<Boolean> LogAzureSettings()
        {
            var azureConfig = KTConfigController.GetAzureAdConfiguration();
            log.Error("Current Azure Configuration:");
            DumpObjectToLogAtErrorLevel(azureConfig);
            log.Error("!End Current Azure Configuration");

            log.Error("Current Azure Account Info:");
            log.ErrorFormat("KTConfigController Is Using Azure: {0}", KTConfigController.UsingAzure());
            Boolean azureConnect = false;
            if (KTConfigController.UsingAzure())
            {
                var webservice = KTAddInController.Instance.WebServiceProxy;
                if (webservice != null)
                {
                    azureConnect = await webservice.HasAzureAccountConnected(false);
                    log.ErrorFormat("Has account connected: {0}", azureConnect);
                    log.ErrorFormat("Has token: {0}", webservice.HasAzureToken());
                    // Either a connected account or a held token counts as connected.
                    azureConnect = azureConnect || webservice.HasAzureToken();
                }
                else
                {
                    log.ErrorFormat("WebServiceProxy unavailable, cannot get more info.");
                }
            }
            log.Error("!End Current Azure Account Info");
            return azureConnect;
        }

        /// <summary>
        /// Runs both checks in turn, the second even when the first fails, and gives both the same
        /// token service.
        /// </summary>
        private static async Task TestConnections(string baseUrl, string proxy, bool useDefaultCredentials, string username, string password, Boolean azureConnect)
        {
            log.Error("Going to test server connections");
            var exceptionMessage = String.Empty;
            var externalIP = String.Empty;

            // A token service is created only when the Azure step reported a connection; otherwise
            // both checks get null.
            IAzureTokenService azureTokenService = azureConnect ? new AzureAdTokenService() : null;

            var connectionResult = await CheckConnectionWithoutCredentialsAsync(baseUrl, proxy, useDefaultCredentials, azureTokenService);
            var state = connectionResult.Item1;
            externalIP = connectionResult.Item2;
            exceptionMessage = connectionResult.Item3;

            // True means a 2xx reply, Maybe means a status outside 2xx and 5xx, and False means
            // anything else, including a missing base URL or proxy type.
            if (state == Tristate.True)
            {
                log.ErrorFormat("Can connect to server {0}", baseUrl);
                log.ErrorFormat("My external IP is {0}", externalIP);

            }
            else if (state == Tristate.Maybe)
            {
                log.ErrorFormat("Can reach server {0}, but API is down.", baseUrl);
            }
            else
            {
                log.ErrorFormat("Failed to connect to server {0}: {1}", baseUrl, exceptionMessage);
            }

            // With an empty proxy type or missing credentials, this returns False with a
            // missing-settings message.
            var credentialsResult = await CheckConnectionWithCredentialsAsync(baseUrl, proxy, useDefaultCredentials, username, password, azureTokenService);
            var success = credentialsResult.Item1;
            // exceptionMessage is null when the request ran but returned no configuration, so the
            // failure line then shows an empty value.
            exceptionMessage = credentialsResult.Item2;

            if (success == Tristate.True)
            {
                log.Error("Credentials are valid");
            }
            else
            {
                log.ErrorFormat("Credential check failed: {0}", exceptionMessage);
            }
            log.Error("!Finished testing server connections");
        }
    }
}
