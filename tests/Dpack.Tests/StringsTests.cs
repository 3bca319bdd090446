using System;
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
                Assert.Throws<InvalidOperationException>(() => Strings.Override("EN"));
                Assert.Throws<InvalidOperationException>(() => Strings.Override("en-US"));
            }
            finally
            {
                Strings.Override("en");
            }
        }
    }
}
