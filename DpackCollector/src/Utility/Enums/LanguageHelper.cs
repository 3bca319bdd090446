/*
 * Holds the UI language chosen for the app and the culture-based default. A language code given on
 * the command line is pushed to the target manager and recorded in SelectedLanguage.
 * GetCultureString derives a Languages name from the current UI culture's LCID, and GetLanguages
 * supplies code-to-display-name pairs for a language picker.
 */
using DotNetPLog;
using DpackCollector.Helper;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DpackCollector.Utility.Enums
{
    public sealed class LanguageHelper : HelperBase
    {
        private LanguageHelper() {}

        public static string SelectedLanguage { get; set; }

        public static void SetOverrideLanguage()
        {
            // Only a non-blank command-line value replaces the language; otherwise nothing is set.
            string languageOverride = CommandLineArgsHelper.LanguageOverride;

            if (!string.IsNullOrWhiteSpace(languageOverride))
            {
                SetLanguage(languageOverride);
            }
        }

        public static void SetLanguage(string languageCode)
        {
            // The target manager is updated before SelectedLanguage is recorded, so if
            // SetLanguageCode throws, the stored code stays as it was.
            HelperBase.TargetManager.SetLanguageCode(languageCode);
            SelectedLanguage = languageCode;
        }

        public static string GetCultureString()
        {
            CultureInfo currentCultrue = CultureInfo.CurrentUICulture;

            int lcid = currentCultrue.LCID;
            // The low 16 bits of an LCID are its language identifier; for example, ja-JP has LCID
            // 0x0411, which stays 0x0411 here.
            int languageIdUnMask = (lcid & 0xffff); //programmers mode this comes from
            // Keeping the low 8 bits gives the number that is cast to Languages; 0x0411 becomes
            // 0x11, which is 17.
            int langidUnMask = languageIdUnMask & 0xff;

            Languages lang = (Languages)langidUnMask;
            // A value with no matching member would give the number as text, for example "25",
            // which Strings.Override rejects; such a culture gets English, as in
            // Strings.Initialize.
            if (!System.Enum.IsDefined(typeof(Languages), lang))
            {
                lang = Languages.en;
            }

            return lang.ToString();
        }

        public static Dictionary<string, string> GetLanguages()
        {
            Dictionary<string, string> langDict = new Dictionary<string, string>();
            // Keys are the Languages member names, the same form GetCultureString returns, and
            // values are the localized display names, read each time this is called.
            langDict.Add(Languages.en.ToString(), Strings.GetString(Strings.StringIndex.Language_English));
            langDict.Add(Languages.jp.ToString(), Strings.GetString(Strings.StringIndex.Language_Japanese));
            langDict.Add(Languages.br.ToString(), Strings.GetString(Strings.StringIndex.Language_PortuguesBrazil));
            langDict.Add(Languages.de.ToString(), Strings.GetString(Strings.StringIndex.Language_German));
            langDict.Add(Languages.es.ToString(), Strings.GetString(Strings.StringIndex.Language_Spanish));
            langDict.Add(Languages.fr.ToString(), Strings.GetString(Strings.StringIndex.Language_French));
            langDict.Add(Languages.it.ToString(), Strings.GetString(Strings.StringIndex.Language_Italian));
            langDict.Add(Languages.zh.ToString(), Strings.GetString(Strings.StringIndex.Language_Chinese));
            langDict.Add(Languages.ko.ToString(), Strings.GetString(Strings.StringIndex.Language_Korean));

            return langDict;
        }

    }
}
