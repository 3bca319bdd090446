using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DotNetPLog;
using DpackCollector.Controllers.Base;
using DpackCollector.Models.ViewModels.Windows.MainMenu;
using DpackCollector.Utility.Enums;
using Xunit;

namespace Dpack.Tests
{
    /// <summary>
    /// The jobs of the start, welcome, introduction and main menu whose own logic runs without WPF.
    /// </summary>
    public class StartAndMenuJobsTests
    {
        /// <summary>
        /// A step of the introduction window's chain, as EulaStepController and
        /// ConfirmIdentityStepController are, without their WPF panels.
        /// </summary>
        private class Step : LinkedListControllerBase
        {
            public bool Visible;
            public override void SetStepActive() { Visible = true; }
            public override void SetStepInactive() { Visible = false; }
        }

        [Fact]
        public void AcceptingTheEulaShowsTheIdentityStepAndBackReturnsToTheEula()
        {
            // IntroductionController's chain when neither answer is remembered and a meta file exists.
            Step eula = new Step();
            Step identity = new Step();
            eula.SetChainLinks(identity, null);
            identity.SetChainLinks(null, null);
            eula.SetStepActive();

            eula.GoNext();
            Assert.False(eula.Visible);
            Assert.True(identity.Visible);

            identity.GoBack();
            Assert.True(eula.Visible);
            Assert.False(identity.Visible);
        }

        [Fact]
        public void AnUnsupportedUiLanguagePreselectsEnglishOnTheWelcomeScreen()
        {
            CultureInfo before = CultureInfo.CurrentUICulture;
            try
            {
                CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
                Assert.Equal("jp", LanguageHelper.GetCultureString());
                // Russian (LANGID 0x0419) is none of the collector's languages, so the welcome list
                // preselects English rather than its number, "25", which Strings.Override rejects.
                CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
                Assert.Equal("en", LanguageHelper.GetCultureString());
            }
            finally
            {
                CultureInfo.CurrentUICulture = before;
            }
        }

        [Fact]
        public void TheHeaderLocksTheOtherTabsWhileAnUploadRuns()
        {
            // HeaderService.GetViewModel starts on the collection tab; the upload tab's button then
            // selects page 1 of the tab content, and the run locks the other tabs.
            HeaderViewModel header = new HeaderViewModel();
            header.ChangeSelectedTab(MainMenuButtonTab.Collection);
            header.ChangeSelectedTab(MainMenuButtonTab.UploadSiokit);
            Assert.Equal(1, MainMenuButtonTabHelper.Instance.MapEnumToTab(MainMenuButtonTab.UploadSiokit));
            Assert.Equal(ButtonTabStatus.NotSelected, header.ScanTabStatus);
            Assert.Equal(ButtonTabStatus.Selected, header.UploadSiokitStatus);

            header.DisableNonSelectedTabs();
            Assert.True(header.ScanTabDisabled);
            Assert.True(header.AboutTabDisabled);
            Assert.False(header.UploadSiokitTabDisabled);

            header.EnableNonSelectedTabs();
            Assert.False(header.ScanTabDisabled);
            Assert.False(header.AboutTabDisabled);
        }

        [Fact]
        public void AnOemRestrictedMetaFileDisablesStorageAndDataProtection()
        {
            // ProceedToMainMenu sets both flags to !IsOemRestricted before the scan tab is built.
            CollectionCategoryHelper categories = CollectionCategoryHelper.Instance;
            bool storage = categories.EnableStorage;
            bool dps = categories.EnableDps;
            try
            {
                categories.EnableStorage = false;
                categories.EnableDps = false;
                Assert.Equal(new[] { true, true, false, false },
                    categories.CategoryList().Select(c => categories.IsEnabled(c)));
                Assert.Equal(new[] { 0, 1, 2, 3 }, categories.CategoryList().Select(c => categories.MapEnumToTab(c)));
            }
            finally
            {
                categories.EnableStorage = storage;
                categories.EnableDps = dps;
            }
        }

        [Fact]
        public void SkippingFurtherConnectionErrorsIsOfferedForSearchedAndImportedListsOnly()
        {
            // TargetManager.OnCommunicationErrorDuringDiscovery offers "skip all errors" by this rule.
            ConnectionTypeHelper types = ConnectionTypeHelper.Instance;
            Assert.True(types.CanIgnoreErrors(ConnectionType.ACTIVE_DIRECTORY));
            Assert.True(types.CanIgnoreErrors(ConnectionType.IMPORT_SERVER_LIST));
            Assert.False(types.CanIgnoreErrors(ConnectionType.CONFIG));
            Assert.True(types.IsMultiTarget(ConnectionType.CONFIG));
        }
    }

    [Collection("engine")]
    public class LanguageChoiceTests
    {
        private readonly EngineDouble _engine;

        public LanguageChoiceTests(EngineDouble engine)
        {
            _engine = engine;
        }

        [Fact]
        public void ChoosingALanguageSwitchesTheNamesTheWelcomeListShows()
        {
            // WelcomeService.SetLanguage: LanguageHelper.SetLanguage hands the code to the engine
            // (TargetManager.SetLanguageCode), then the rebuilt view model lists GetLanguages again.
            try
            {
                _engine.SetLanguageCode("de");
                Dictionary<string, string> languages = LanguageHelper.GetLanguages();

                Assert.Equal(new[] { "en", "jp", "br", "de", "es", "fr", "it", "zh", "ko" }, languages.Keys);
                Assert.Equal("Deutsch", languages["de"]);
                Assert.Equal("Englisch", languages["en"]);
            }
            finally
            {
                _engine.SetLanguageCode("en");
            }
        }
    }
}
