/*
 * Copies a string character by character into a new, still-writable SecureString; a null input
 * throws on ToCharArray.
 */
using System.Linq;
using System.Security;

namespace DpackCollector.Utility.Classes
{
    public static class SecureStringHelper
    {
        public static SecureString GetSecureString(string plainText)
        {
            SecureString sec = new SecureString();
            plainText.ToCharArray().ToList().ForEach(c => sec.AppendChar(c));

            return sec;
        }
    }
}
