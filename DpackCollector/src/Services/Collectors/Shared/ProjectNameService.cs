/*
 * Builds the view model for the project-name step, with localized texts and Back and Next commands
 * bound to the ProjectNameController. Next stays disabled until the panel's project-name text box
 * has text. When pressed, it stores that name in the shared AppRunner settings, adds targets for
 * immediate upload, loads the progress view model, and then moves the controller forward.
 */
using System.Windows;
using DotNetPLog;
using DpackCollector.Controllers.Windows.Collectors;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Services.Collectors.Shared
{
    public class ProjectNameService : BaseModalService
    {
        private ProjectNameController _controller;

        public ProjectNameService(ProjectNameController controller)
        {
            _controller = controller;
        }

        public ProjectNameViewModel GetViewModel()
        {
            var viewModel = new ProjectNameViewModel
                         {
                            HeaderText = Strings.GetString(Strings.StringIndex.ProjectName_Header) 
                            ,HintText   = Strings.GetString(Strings.StringIndex.ProjectName_InputHint)
                            ,BackButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Back) 
                            ,NextButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Continue) 
                         };
            
            viewModel.BackButtonAction   = new RelayCommand(x => _controller.GoBack());
            // The can-execute check reads the text box directly each time it is queried, so an
            // empty or null entry keeps Next disabled without any extra state here.
            viewModel.NextButtonAction = new RelayCommand(x => !string.IsNullOrEmpty(_controller.Panel.txxProjectName.Text)
                                                        ,x=>GoNext());

            return viewModel;
        }

        private void GoNext()
        {
            // The typed name goes into the shared settings before targets are added and the
            // progress view is loaded.
            AppRunner.Settings.ProjectName = _controller.Panel.txxProjectName.Text;

            // The output option is fixed to UploadNow on this path, whatever was chosen elsewhere.
            AppRunner.AddTargets(CollectorRunOutputOptions.UploadNow);
            AppRunner.Settings.CollectorRunProgressController.LoadViewModel(AppRunner.Settings.OutputOption);

            // The performance-collection flag from settings is passed through, so the controller
            // decides which step follows.
            _controller.GoNext(AppRunner.Settings.WithPerformanceCollection);


        }
    }
}
