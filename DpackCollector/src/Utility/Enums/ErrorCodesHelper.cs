/*
 * Turns a numeric error value into an ErrorCodes member, and only when the current collection type
 * is NetApp; any other type yields false and ErrorCodes.None. NetApp values are matched as bit
 * flags against the members numbered 2000 to 2999.
 */
using System.Collections.Generic;
using System.Linq;

namespace DpackCollector.Utility.Enums
{
    public sealed class ErrorCodesHelper : EnumHelper<ErrorCodesHelper, ErrorCodes>
    {
        private ErrorCodesHelper() : base("Error Codes") {}

        public bool TryParse(int value, out ErrorCodes parsed)
        {
            bool canParse = false;
            ErrorCodes parsedCode = ErrorCodes.None;

            CollectionType collectionType = AppRunner.Settings.CurrentCollectionType;

            if (collectionType == CollectionType.NetApp)
            {
                canParse = ParseNetApp(value, out parsedCode);
            }
            else
            {
                parsed = ErrorCodes.None;
            }

            parsed = parsedCode;

            return canParse;
        }

        // -----------------  [private]   -----------------

        // NetApp Error Codes

        private bool ParseNetApp(int value, out ErrorCodes parsed)
        {
            IList<ErrorCodes> errorCodes = EnumHelper<ErrorCodesHelper, ErrorCodes>.GetValues();

            // Members are tried in the order GetValues returns them, and the first one whose bits
            // all appear in the value wins, so a value that holds several codes reports just one.
            foreach (ErrorCodes error in errorCodes.Where(w => (int)w >= 2000 && (int)w <= 2999))
            {
                // Masking keeps only the member's own bits; for example, a value of 2051 against a
                // member of 2048 gives 2048, which equals the member, so it matches.
                int result = (value & (int)error);
                if (result == (int)error)
                {
                    parsed = error;
                    return true;
                }
            }

            parsed = ErrorCodes.None;
            return false;
        }
    }
}
