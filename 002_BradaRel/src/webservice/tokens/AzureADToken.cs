/*
 * Obtains access tokens for the configured Azure AD app through MSAL with the Windows broker,
 * trying the quietest options first. GetToken tries the signed-in Windows account silently, then
 * the first cached MSAL account silently, and only then an interactive login. GetAccountType walks
 * the same silent path to report OS, AZURE or an empty string. The constructor builds the client,
 * routes it through the add-in's proxy when one is configured, and attaches a persistent token
 * cache so cached accounts survive restarts. All the token helpers share the one client built
 * there.
 */
using Microsoft.Identity.Client;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Claims;
using System.Threading.Tasks;
using BradaRel.controllers;
using BradaRel.diagnostics;
using System.Security.Principal;
using Microsoft.Identity.Client.Desktop;
using Microsoft.Identity.Client.Extensions.Msal;
using System.Net.Http;
using System.Net;

namespace BradaRel.webservice.tokens
{
    public class AzureADToken
    {
        /// <summary>
        /// Returned by GetAccountType: OS when the Windows account yields a token silently, AZURE
        /// when a cached MSAL account exists.
        /// </summary>
        public static readonly string OS = "OS";
        public static readonly string AZURE = "AZURE";

        /// <summary>
        /// Used to raise the broker's login window above other windows.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Its handle is the default parent window for the interactive login.
        /// </summary>
        [DllImportAttribute("user32.dll")]
        private static extern IntPtr GetDesktopWindow();

        private static readonly ILog log = LogManager.GetLogger(typeof(AzureADToken));
        private IPublicClientApplication _clientApp;

        private IPublicClientApplication PublicClientApp { get { return _clientApp; } }

        private string Instance;
        private string TenantId;
        private string ClientId;

        public AzureADToken(string instance, string tenantId, string clientId)
        {
            this.Instance = instance;
            this.TenantId = tenantId;
            this.ClientId = clientId;

            // The authority is the instance plus the tenant, with validation on. Sign-in uses the
            // default redirect URI and the Windows broker.
            PublicClientApplicationBuilder builder = PublicClientApplicationBuilder.Create(ClientId)
                .WithAuthority(Instance, TenantId, true)
                .WithDefaultRedirectUri()
                .WithWindowsBroker();

            // Without a configured proxy, MSAL keeps its own default HTTP client.
            IWebProxy proxy = KTAddInController.Instance.WebServiceProxy.GetConfiguredProxy();
            if(proxy != null)
            {
                builder = builder.WithHttpClientFactory(new HttpClientWithProxyFactory(proxy));
            }

            _clientApp = builder.Build();

            // The token cache file lives in a folder under the user's roaming application data.
            StorageCreationProperties storageProperties =
                new StorageCreationPropertiesBuilder("msal_cache.dat", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorbeRel\\.msal_cache"))
                .Build();

            // Blocks on the asynchronous creation of the cache helper. Registering the cache lets
            // accounts cached in earlier sessions appear in GetAccountsAsync.
            MsalCacheHelper cacheHelper = MsalCacheHelper.CreateAsync(storageProperties).Result;
            cacheHelper.RegisterCache(_clientApp.UserTokenCache);
        }

        /// <summary>
        /// Reports which kind of account can supply tokens without asking the user. When the
        /// Windows account fails and a cached account exists, trySilentOnly decides the result.
        /// With false it returns AZURE at once without fetching a token. With true it returns AZURE
        /// only if a silent token is actually obtained, and an empty string otherwise. No
        /// interactive prompt is shown here.
        /// </summary>
        public async Task<string> GetAccountType(IEnumerable<string> scopes, bool trySilentOnly = false)
        {
            // First try silently for OS Account
            AuthenticationResult authResult = await GetOSConnectedTokenSilentlyAsync(scopes);
            if (authResult != null)
            {
                return OS;
            }

            // Then for Azure AD account
            IEnumerable<IAccount> accounts = await _clientApp.GetAccountsAsync();
            IAccount firstAccount = accounts.FirstOrDefault();
            if (firstAccount != null)
            {
                if (trySilentOnly)
                {
                    authResult = await GetAzureADConnectedTokenSilentlyAsync(scopes, firstAccount);
                    if (authResult == null)
                    {
                        return String.Empty;
                    }
                    else
                    {
                        return AZURE;
                    }
                }
                else
                {
                    return AZURE;
                }
            }

            // No account known, so return an empty string
            return String.Empty;
        }

        /// <summary>
        /// Returns null when no client exists or every attempt fails, including a failed or
        /// cancelled interactive login. The cached account may be null when none is cached; it is
        /// still passed to the silent and interactive calls.
        /// </summary>
        public async Task<string> GetToken(IEnumerable<string> scopes)
        {
            if (_clientApp != null)
            {
                // First try silently for OS Account
                AuthenticationResult authResult = await GetOSConnectedTokenSilentlyAsync(scopes);
                if (authResult == null)
                {
                    // Then for Azure AD account
                    IEnumerable<IAccount> accounts = await _clientApp.GetAccountsAsync();
                    IAccount firstAccount = accounts.FirstOrDefault();

                    // Inside this call only MsalUiRequiredException is caught; other errors
                    // propagate to the caller.
                    authResult = await GetAzureADConnectedTokenSilentlyAsync(scopes, firstAccount);

                    if (authResult == null)
                    {
                        // If still not, then ask interactively
                        authResult = await GetTokenInteractiveAsync(scopes, firstAccount);
                    }
                }

                return authResult?.AccessToken;
            }
            
            return null;
        }

        /// <summary>
        /// A MsalUiRequiredException means the Windows account cannot be used silently and yields
        /// null. Any other exception triggers the lookup of the user's principal name from the
        /// local identity.
        /// </summary>
        private async Task<AuthenticationResult> GetOSConnectedTokenSilentlyAsync(IEnumerable<string> scopes)
        {
            AuthenticationResult authResult = null;
            try
            {
                log.Info("Try to acquire Token silently for OperatingSystemAccount");
                // try silent login for OS account
                authResult = await _clientApp.AcquireTokenSilent(scopes, PublicClientApplication.OperatingSystemAccount)
                    .ExecuteAsync();
            }
            catch (MsalUiRequiredException e)
            {
                log.Info("No OperatingSystemAccount found: ", e);
                // no OS Account found
            }
            catch (Exception e)
            {
                log.Info("No OperatingSystemAccount found: ", e);
                // no connection to internet, use data of current user of the OS
                authResult = await this.LookupAccountAndGetConnectedTokenSilentlyAsync(scopes);
            }

            return authResult;
        }

        /// <summary>
        /// Builds a user principal name from the first source that works. It tries
        /// UserPrincipal.Current under impersonation, then the identity's upn claim, then the
        /// identity name, then the Environment user and domain. Each source has its own try, so a
        /// failure only moves on to the next one. The name is then used for a silent token request,
        /// and any failure there returns null.
        /// </summary>
        private async Task<AuthenticationResult> LookupAccountAndGetConnectedTokenSilentlyAsync(IEnumerable<string> scopes)
        {
            AuthenticationResult authResult = null;
            try
            {
                string upn = null;
                try
                {
                    using (WindowsIdentity currentIdentity = WindowsIdentity.GetCurrent())
                    {
                        using (currentIdentity.Impersonate())
                        {
                            try
                            {
                                upn = UserPrincipal.Current.UserPrincipalName;
                            }
                            catch (Exception e)
                            {
                                log.Info("Cannot get UserPrincipal.Current.UserPrincipalName: ", e);
                            }
                        }
                        if (upn == null)
                        {
                            try
                            {
                                Claim upnClaim = currentIdentity.Claims.FirstOrDefault(c => c.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/upn");
                                if (upnClaim != null)
                                {
                                    upn = (string)upnClaim.Value;
                                }
                            }
                            catch (Exception e)
                            {
                                log.Info("Cannot find Upn Claim: ", e);
                            }
                        }
                        if (upn == null)
                        {
                            try
                            {
                                string[] userAndDomain = currentIdentity.Name.Split('\\');
                                if (userAndDomain.Length == 2)
                                {
                                    upn = string.Format("{0}@{1}", userAndDomain[1], userAndDomain[0]);
                                }
                            }
                            catch (Exception e)
                            {
                                log.Info("Cannot get Name from WindowsIdentity: ", e);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Info("Cannot get WindowsIdentity: ", e);
                }

                if (upn == null)
                {
                    try
                    {
                        // The last resort, built from the process environment, for example
                        // user@DOMAIN.
                        upn = string.Format("{0}@{1}", Environment.UserName, Environment.UserDomainName);
                    }
                    catch (Exception e)
                    {
                        log.Info("Cannot get UserDomainName from Environment: ", e);
                    }
                }

                // Logs even when upn is still null, since this runs before the check below.
                log.InfoFormat("Try to acquire Token silently for {0}", upn);

                if (upn != null)
                {
                    authResult = await _clientApp.AcquireTokenSilent(scopes, upn)
                        .ExecuteAsync();
                }
                else
                    log.Info("No Upn found");
            }
            catch (Exception)
            {
                log.Info("No Account found by using Upn");
            }

            return authResult;
        }

        /// <summary>
        /// Only MsalUiRequiredException is caught, and it returns null; other exceptions propagate.
        /// </summary>
        private async Task<AuthenticationResult> GetAzureADConnectedTokenSilentlyAsync(IEnumerable<string> scopes, IAccount firstAccount)
        {
            AuthenticationResult authResult = null;
            try
            {
                log.Info("Try to acquire token silently for Azure AD account");
                authResult = await _clientApp.AcquireTokenSilent(scopes, firstAccount)
                        .ExecuteAsync();
            }
            catch (MsalUiRequiredException)
            {
                log.Info("Cannot acquire Azure AD token silently");
            }

            return authResult;
        }

        /// <summary>
        /// Minimizes the add-in's windows, then runs the login together with a timer that brings
        /// the broker window forward after 5000 ms. Task.WhenAll waits for both, so this returns
        /// only after at least five seconds, even if the login ends sooner. A MsalException gives
        /// null. The finally block restores the windows whatever happens.
        /// </summary>
        private async Task<AuthenticationResult> GetTokenInteractiveAsync(IEnumerable<string> scopes, IAccount firstAccount)
        {
            AuthenticationResult authResult = null;
            try
            {
                log.Info("Cannot acquire Token silently, asking user interactively.");

                KTAddInController.Instance.MinimizeAllWindows();

                AuthenticationResult[] authResults = await Task.WhenAll(this.GetTokenInteractiveTask(scopes, firstAccount), BringLoginWindowToFrontTask(5000));
                // Index 0 holds the login result; the timer task always yields null.
                authResult = authResults[0];
            }
            catch (MsalException ex)
            {
                log.Error("Error Acquiring Azure AD Token interactively:", ex);
            }
            finally
            {
                KTAddInController.Instance.RestoreAllWindows();
            }
            return authResult;
        }

        /// <summary>
        /// The window handle from GetHandle is passed as parent, and the cached account, possibly
        /// null, is passed with WithAccount.
        /// </summary>
        private async Task<AuthenticationResult> GetTokenInteractiveTask(IEnumerable<string> scopes, IAccount firstAccount)
        {
            return await _clientApp.AcquireTokenInteractive(scopes)
                .WithAccount(firstAccount)
                .WithParentActivityOrWindow((object)GetHandle())
                .WithPrompt(Prompt.NoPrompt) // use NoPrompt to fix bug https://github.com/AzureAD/microsoft-authentication-library-for-dotnet/issues/2494
                .ExecuteAsync();
        }

        /// <summary>
        /// Always returns null, so it can share Task.WhenAll with the login task.
        /// </summary>
        private async Task<AuthenticationResult> BringLoginWindowToFrontTask(int delay)
        {
            await Task.Delay(delay);
            this.BringLoginWindowToFront();
            return null;
        }

        private void BringLoginWindowToFront()
        {
            try
            {
                // Only the first broker process is considered, and only if it has a main window
                // handle; any error is ignored.
                Process[] aadBrokerPluginProcesses = Process.GetProcessesByName("Microsoft.AAD.BrokerPlugin");
                if (aadBrokerPluginProcesses.Length > 0 && aadBrokerPluginProcesses[0].MainWindowHandle != IntPtr.Zero)
                {
                    SetForegroundWindow(aadBrokerPluginProcesses[0].MainWindowHandle);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Uses the desktop window handle, and falls back to the add-in's window handle when that
        /// handle is zero.
        /// </summary>
        private int GetHandle()
        {
            int handle = (int)GetDesktopWindow();
            if(handle == 0)
            {
                return KTAddInController.Instance.GetWinHandle();
            }
            return handle;
        }

        /// <summary>
        /// Removes only the first cached account. Returns false when no client exists, no account
        /// is cached or MSAL throws, and true once the removal completes.
        /// </summary>
        public async Task<bool> SignOutOfAzureAccount()
        {
            bool success;
            if (_clientApp != null)
            {
                IEnumerable<IAccount> accounts = await _clientApp.GetAccountsAsync();
                if (accounts.Any())
                {
                    try
                    {
                        await _clientApp.RemoveAsync(accounts.FirstOrDefault());
                        success = true;
                    }
                    catch (MsalException ex)
                    {
                        log.Error("Error logging out of Azure account:", ex);
                        success = false;
                    }
                }
                else
                {
                    success = false;
                }
            }
            else
            {
                success = false;
            }

            return success;
        }
    }
}
