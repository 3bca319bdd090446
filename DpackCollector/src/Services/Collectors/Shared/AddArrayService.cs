/*
 * Builds and drives the add-array screen: it fills a view model with localized text and empty
 * address, user name and password fields, and wires the Add, Cancel and Next buttons to commands.
 * Clicking Add reads the address typed into the stored view model and starts a connection through
 * the shared singleton helpers, with the controller registered as the source of credentials. When
 * those helpers ask for credentials, GetCredentialsResponseModel returns the user name and
 * password currently typed on the screen. GetViewModel must run before any command fires, because
 * every command and the credentials method read the stored view model.
 */
using System.Windows;
using DotNetPLog;
using static DotNetPLog.Strings;
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controllers.Windows.Collectors;
using DpackCollector.Helper;
using DpackCollector.Models.Commands;
using DpackCollector.Models.DataModels;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Utility.Enums;
using System;

namespace DpackCollector.Services.Collectors.Shared
{
    public class AddArrayService : CredentialsServiceBase<AddArrayController, AddArrayViewModel>
    {
        private static Action<object> hs;

        private ConnectionHelper ConnectionInstance
        {
            get
            {
                return SingeltonBase<ConnectionHelper>.Instance;
            }
        }

        public AddArrayService(AddArrayController controller) : base(controller)
        {
        }

        /// <summary>
        /// Creates a fresh view model each call and keeps it in _viewModel; the commands built here
        /// read from that stored copy when clicked.
        /// </summary>
        public AddArrayViewModel GetViewModel(CollectionType type = CollectionType.Avamar)
        {
            AddArrayViewModel viewModel = new AddArrayViewModel()
            {
                ParagraphOneText = Strings.GetString(StringIndex.AddArray_Instructions),
                InputHeaderText = Strings.GetString(StringIndex.AddArray_InputHeader),
                AddArrayButtonText = Strings.GetString(StringIndex.AddArray_ButtonAddArray),
                ArrayListHeaderText = Strings.GetString(StringIndex.AddArray_ArrayListHeader),
                EmptyArrayListText = Strings.GetString(StringIndex.AddArray_EmptyArrayList),
                CancelButtonText = Strings.GetString(StringIndex.GenericButtonText_Cancel),
                NextButtonText = Strings.GetString(StringIndex.GenericButtonText_Next),
                Address = new Models.Classes.StringField()
                {
                    Label = Strings.GetString(StringIndex.AddArray_AddressFieldLabel),
                    Value = ""
                },
                UserName = new Models.Classes.StringField()
                {
                    Label = Strings.GetString(StringIndex.GenericTextBoxLabel_Username),
                    Value = ""
                },
                Password = new Models.Classes.SecureStringField()
                {
                    Label = Strings.GetString(StringIndex.GenericTextBoxLabel_Password),
                    Value = null
                }
            };

            // The address is read when the button is clicked, not when the command is built, so
            // the click uses whatever the user has typed by then. The collection type comes from
            // the application settings at click time.
            var act = new System.Action<object>(x => ConnectToArray(this._viewModel.Address.Value, AppRunner.Settings.CurrentCollectionType));
            viewModel.AddArrayButtonAction = new RelayCommand(act);
            viewModel.CancelButtonAction = new RelayCommand(x => AppRunner.ResetCollectorProcess());
            // Next stays disabled until the controller's array list box holds at least one item.
            System.Predicate<object> canClickNext = x => this._controller.Panel.lsbArrays.Items.Count > 0;
            viewModel.NextButtonAction = new RelayCommand(canClickNext, x => this._controller.GoNext(false));

            this._viewModel = viewModel;

            return viewModel;
        }

        /// <summary>
        /// Passes on the values as they stand; the password is null unless the user has entered
        /// one.
        /// </summary>
        public override CredentialsResponseModel GetCredentialsResponseModel()
        {
            return new CredentialsResponseModel
            {
                UserName = this._viewModel.UserName.Value,
                Password = this._viewModel.Password.Value
            };
        }

        /// <summary>
        /// The controller is registered as the credentials source, and the connection provider and
        /// target address are set, before StartConnection runs, so all three are already in place
        /// when the connection begins.
        /// </summary>
        public void ConnectToArray(string address, CollectionType type)
        {
            SingeltonBase<CredentialsHelper>.Instance.SetCurrentConnection(this._controller, false);

            SingeltonBase<ConnectionHelper>.Instance.SetCurrentConnection(new ServerConnectionProvider(this._controller));
            SingeltonBase<ConnectionHelper>.Instance.SetCurrentTarget(address);
            AppRunner.Settings.CurrentAssetType.StartConnection();
        }
    }
}
