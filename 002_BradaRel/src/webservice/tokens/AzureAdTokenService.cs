/*
 * Gives callers Azure AD tokens and the account type only when the configuration enables Azure,
 * and returns null otherwise. The AzureADToken and the account type are static, so all instances
 * share them. The token object is built lazily from the configuration on first use and kept until
 * SignOut, so later configuration changes are not picked up before then.
 */
using System;
using System.Threading.Tasks;
using BradaRel.diagnostics;
using BradaRel.controllers;

namespace BradaRel.webservice.tokens
{
    public class AzureAdTokenService : IAzureTokenService
    {
        static readonly ILog log = LogManager.GetLogger(typeof(AzureAdTokenService));
        static AzureADToken token = null;
        static string accountType = null;

        public async Task<string> GetTokenAsync()
        {
            if (KTConfigController.UsingAzure())
            {
                config.AzureAdConfiguration azureConfig = KTConfigController.GetAzureAdConfiguration();
                if (token == null)
                {
                    token = new AzureADToken(azureConfig.Instance, azureConfig.TenantId, azureConfig.ClientId);
                }
                return await token.GetToken(new string[] { azureConfig.Scope });
            }
            else
            {
                return null;
            }
        }

        public async Task<string> GetAccountType(bool trySilentOnly = false)
        {
            if (KTConfigController.UsingAzure())
            {
                config.AzureAdConfiguration azureConfig = KTConfigController.GetAzureAdConfiguration();
                if (accountType == null)
                {
                    if (token == null)
                    {
                        token = new AzureADToken(azureConfig.Instance, azureConfig.TenantId, azureConfig.ClientId);
                    }
                    // The account type is cached after the first lookup, so the trySilentOnly of a
                    // later call has no effect until SignOut clears it.
                    accountType = await token.GetAccountType(new string[] { azureConfig.Scope }, trySilentOnly);
                }
                return accountType;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns false when there is no token object. Otherwise it clears both cached values,
        /// whatever the sign-out result.
        /// </summary>
        public async Task<bool> SignOut()
        {
            bool success = false;
            if (token != null)
            {
                success = await token.SignOutOfAzureAccount();
                token = null;
                accountType = null;
            }

            return success;
        }
    }
}
