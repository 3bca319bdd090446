/*
 * Plain data holder for the answer to a credentials prompt. It carries a cancel flag, a user name
 * and passwords kept as SecureString, plus sudo and su values.
 */
using System.Security;

namespace DpackCollector.Models.DataModels
{
    public class CredentialsResponseModel
    {
        #region Properties

        public bool
            Cancel { get; set; }

        public string UserName
            { get; set; }

        public SecureString Password
            { get; set; }

        public SecureString SudoPassword
            { get; set; }

        public string suUsername
            { get; set; }

        public SecureString suPassword
            { get; set; }

        #endregion
    }
}
