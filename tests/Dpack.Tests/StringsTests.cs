/*
 * Checks that Strings.Override switches the table that GetString reads and accepts only exact
 * lower-case codes, restoring English afterwards, and that every language table has one entry per
 * StringIndex value.
 */
using System;
using System.Reflection;
using DotNetPLog;
using Xunit;

namespace Dpack.Tests
{
    public class StringsTests
    {
        [Fact]
        public void OverrideSelectsThatLanguagesTableAndRejectsUnsupportedCodes()
        {
            try
            {
                Strings.Override("en");
                string english = Strings.GetString(Strings.StringIndex.WelcomeViewModel_GetStartedButtonText);
                Strings.Override("jp");
                string japanese = Strings.GetString(Strings.StringIndex.WelcomeViewModel_GetStartedButtonText);
                Strings.Override("de");
                string german = Strings.GetString(Strings.StringIndex.WelcomeViewModel_GetStartedButtonText);

                Assert.Equal("Get Started", english);
                Assert.Equal("始めましょう", japanese);
                Assert.Equal("Loslegen", german);
                // Codes must match exactly, so an upper-case or region-suffixed code throws.
                Assert.Throws<InvalidOperationException>(() => Strings.Override("EN"));
                Assert.Throws<InvalidOperationException>(() => Strings.Override("en-US"));
            }
            finally
            {
                Strings.Override("en");
            }
        }

        [Fact]
        public void EveryLanguageTableHasOneEntryPerKey()
        {
            int keys = Enum.GetValues(typeof(Strings.StringIndex)).Length;
            foreach (string lang in new[] { "en", "jp", "br", "de", "es", "fr", "it", "zh", "ko" })
            {
                // Each table is a private static array named LANG_ plus its code, read here by
                // reflection.
                FieldInfo table = typeof(Strings).GetField("LANG_" + lang, BindingFlags.NonPublic | BindingFlags.Static);
                Assert.Equal(keys, ((string[])table.GetValue(null)).Length);
            }
        }
    }
}
