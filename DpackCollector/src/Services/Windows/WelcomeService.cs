/*
 * Builds the welcome window's view model from localized strings, the language list, the logo and
 * two commands, and keeps it in the inherited _viewModel field. The language command applies the
 * choice through LanguageHelper, remembers it in _languageCode, and asks the controller to update
 * the language. The get-started command moves AppRunner on to the introduction phase.
 */
using Ddpc = DpackCollector.Controllers;
using DotNetPLog;
using DpackCollector.Helper;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Windows;
using DpackCollector.Services.Windows.Base;
using DpackCollector.Utility.Enums;
using System;
using System.Windows.Media;

namespace DpackCollector.Services.Windows
{
    public class WelcomeService : ServiceBase<Ddpc.WelcomeController, WelcomeViewModel>
    {
        private string _languageCode = null;

        public WelcomeService(Ddpc.WelcomeController controller) : base(controller)
        {
            // Captured once at construction: the language already set (on the command line),
            // otherwise the UI culture's. SetLanguage keeps it current so a later GetViewModel
            // preselects the chosen language.
            _languageCode = LanguageHelper.SelectedLanguage ?? LanguageHelper.GetCultureString();
        }

        public override WelcomeViewModel GetViewModel()
        {
            WelcomeViewModel viewModel = new WelcomeViewModel()
            {
                WindowTitle = Strings.GetString(Strings.StringIndex.WelcomeViewModel_WindowTitle),
                ApplicationTitle = Strings.GetString(Strings.StringIndex.WelcomeViewModel_ApplicationTitle),
                VersionText = string.Format(Strings.GetString(Strings.StringIndex.WelcomeViewModel_Version), MetaFileHelper.VersionNumber),
                Languages = LanguageHelper.GetLanguages(),
                GetStartedButtonText = Strings.GetString(Strings.StringIndex.WelcomeViewModel_GetStartedButtonText),
                SelectedLanguage = _languageCode,
                PoweredByText = string.Format(Strings.GetString(Strings.StringIndex.WelcomeViewModel_PoweredByText)),
            };

            MetaFileHelper.GetLogo(out ImageSource logo);
            viewModel.Logo = logo;

            // The predicate reads SelectedLanguage when it is evaluated, so the command is
            // disabled while no language is chosen; both lambdas capture this call's viewModel
            // instance.
            Predicate<object> languageCommandCanExecute = (x =>
            {
                return !string.IsNullOrEmpty(viewModel.SelectedLanguage);
            });

            Action<object> languageCommandAction = (x =>
            {
                SetLanguage(viewModel.SelectedLanguage);
            });

            viewModel.SetLanguage = new RelayCommand(languageCommandCanExecute, languageCommandAction);


            Action<object> getStartedCommandAction = (x =>
            {
                GoNext();
            });

            viewModel.GetStarted = new RelayCommand(getStartedCommandAction);

            // Each call builds a new model and replaces the stored one, so commands from an
            // earlier model still act on that earlier instance.
            _viewModel = viewModel;

            return viewModel;
        }

        private void GoNext()
        {
            AppRunner.ProceedToIntroductionPhase();
        }

        /// <summary>
        /// LanguageHelper is updated before the controller is told, so anything the controller
        /// refreshes reads the new language and code.
        /// </summary>
        private void SetLanguage(string selectedLanguage)
        {
            LanguageHelper.SetLanguage(selectedLanguage);
            _languageCode = selectedLanguage;
            _controller.UpdateLanguage();
        }
    }
}
