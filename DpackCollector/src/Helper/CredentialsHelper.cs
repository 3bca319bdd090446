/*
 * Chooses the active credentials provider and decides whether to prompt the user or return
 * credentials gathered earlier. Providers are found once, on the first lookup by type, by scanning
 * this assembly for ICredentialsProvider types tagged with CredentialProvider.
 * SetCurrentConnection must run before GetCredentials, which returns null while no provider is
 * set. ResetConnection clears the provider, the stored credentials and the remembered user name.
 */
using DpackCollector.Models.DataModels;
using DpackCollector.Utility.Attributes;
using DpackCollector.Utility.Enums;
using System.Linq;
using System.Reflection;
using System;
using System.Collections.Generic;

namespace DpackCollector.Helper
{
    public sealed class CredentialsHelper : SingeltonBase<CredentialsHelper>, ICredentials
    {
        private string _userName = string.Empty;
        /// <summary>
        /// Lazy delays the reflection scan until the first SetCurrentConnection call that passes a
        /// type.
        /// </summary>
        private readonly Lazy<Dictionary<CredentialTypes, Type>> CredentialTypeDict = new Lazy<Dictionary<CredentialTypes, Type>>(() => GetCredentialTypeDict());

        public CredentialsResponseModel PreviousCredentials { get; set; }

        public bool Retry { get; set; }

        public bool UsePreviousCredentials { get; set; }

        private ICredentialsProvider _currentProvider;
        private bool _canUsePreviousCredentials;

        private static Dictionary<CredentialTypes, Type> GetCredentialTypeDict()
        {
            // Get modals as dict keys by visible modal type
            return Assembly.GetExecutingAssembly().GetTypes()
                .Where(w =>
                {
                    var credentialProviderAttribute = (CredentialProviderAttribute)w.GetCustomAttribute(typeof(CredentialProviderAttribute), false);
                    return credentialProviderAttribute != null && typeof(ICredentialsProvider).IsAssignableFrom(w);
                })
                .Select(s => s)
                .ToDictionary(d => ((CredentialProviderAttribute)d.GetCustomAttribute(typeof(CredentialProviderAttribute), false)).CredentialType, d => d);
        }

        public void SetCurrentConnection(ICredentialsProvider provider, bool canUsePrevious = false)
        {
            _currentProvider = provider;
            _canUsePreviousCredentials = canUsePrevious;
        }

        public void SetCurrentConnection(CredentialTypes type, bool? overrideCanUsePrevious = null)
        {
            var provider = CredentialTypeDict.Value.Where(w => w.Key == type).FirstOrDefault().Value;

            // Without an override, the attribute's AllowPreviousCredentials decides whether
            // credentials are reused; passing true or false replaces that setting.
            if (!overrideCanUsePrevious.HasValue)
            {
                _canUsePreviousCredentials = ((CredentialProviderAttribute)provider.GetCustomAttribute(typeof(CredentialProviderAttribute), false)).AllowPreviousCredentials;
            }
            else
            {
                _canUsePreviousCredentials = overrideCanUsePrevious.Value;
            }

            // A new provider instance is created on every call, so no state carries over from the
            // previous provider.
            _currentProvider = (ICredentialsProvider)Activator.CreateInstance(provider);
        }

        public void ResetConnection()
        {
            _currentProvider = null;
            UsePreviousCredentials = false;
            _userName = string.Empty;
            PreviousCredentials = null;
            Retry = false;
            _canUsePreviousCredentials = false;
        }

        public CredentialsResponseModel GetCredentials(string targetDisplayName, string cachedUserName, bool passwordIsCached)
        {
            CredentialsResponseModel responseModel = null;
            if (_currentProvider != null)
            {
                // Start first attempt as cached user along with display name (target ip)
                if (!Retry || string.IsNullOrEmpty(_userName))
                {
                    // On a retry, the name the user typed last time is kept. For example, if the
                    // cached name "admin" was changed to "root" in the modal, the retry modal
                    // opens with "root".
                    _userName = cachedUserName;
                }

                // IgnoreErrors turns on reuse even for providers whose attribute does not allow
                // it.
                if (_canUsePreviousCredentials || ConnectionHelper.Instance.IgnoreErrors)
                {
                    if (PreviousCredentials != null)
                    {
                        UsePreviousCredentials = true;
                        return PreviousCredentials;
                    }
                }

                responseModel = _currentProvider.GetCredentials(_userName, passwordIsCached, targetDisplayName);
                // Only the first response is stored, and only when reuse is allowed; later prompts
                // do not replace it.
                if (PreviousCredentials == null && _canUsePreviousCredentials)
                {
                    PreviousCredentials = responseModel;
                }
                _userName = responseModel.UserName;
                return responseModel;
            }
            
            return null;
        }
    }
}
