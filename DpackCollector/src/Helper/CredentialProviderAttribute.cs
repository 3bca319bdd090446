/*
 * Marks a credentials provider class with the CredentialTypes value it serves and with whether the
 * credentials it gathers may be reused for later targets. A class can carry only one.
 */
using DpackCollector.Utility.Enums;
using System;

namespace DpackCollector.Helper
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class CredentialProviderAttribute : Attribute
    {
        public CredentialTypes CredentialType { get; private set; }

        public bool AllowPreviousCredentials { get; private set; }

        public CredentialProviderAttribute(CredentialTypes credentialType, bool allowPreviousCredentials)
        {
            CredentialType = credentialType;
            AllowPreviousCredentials = allowPreviousCredentials;
        }
    }
}
