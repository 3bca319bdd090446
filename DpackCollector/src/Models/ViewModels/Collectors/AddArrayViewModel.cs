using DpackCollector.Models.Classes;

namespace DpackCollector.Models.ViewModels.Collectors
{
    /// <summary>
    /// Backs the screen where array addresses and credentials are entered. The class raises no
    /// change notification, so set texts and commands before the view binds.
    /// </summary>
    public class AddArrayViewModel
    {
        public string ParagraphOneText { get; set; }
        public string InputHeaderText { get; set; }
        public StringField Address { get; set; }
        public StringField UserName { get; set; }
        public SecureStringField Password { get; set; }
        public string AddArrayButtonText { get; set; }
        public string ArrayListHeaderText { get; set; }
        public string EmptyArrayListText { get; set; }

        public string CancelButtonText { get; set; }
        public string NextButtonText { get; set; }

        public System.Windows.Input.ICommand AddArrayButtonAction { get; set; }
        public System.Windows.Input.ICommand CancelButtonAction { get; set; }
        public System.Windows.Input.ICommand NextButtonAction { get; set; }
    }
}
