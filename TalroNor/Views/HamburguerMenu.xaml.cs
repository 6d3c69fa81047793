using TalroNor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    /// <summary>
    /// The app's frame after sign-in: the menu (HamburguerMenuViewModel) in the flyout and the tabs
    /// or a menu page in the detail. Tapping a menu item runs the menu's NavigateCommand with the
    /// tapped item selected.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HamburguerMenu : FlyoutPage
    {
        public HamburguerMenu()
        {
            InitializeComponent();
        }

        private void OnMenuItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (BindingContext is HamburguerMenuViewModel vm && vm.NavigateCommand.CanExecute())
                vm.NavigateCommand.Execute();
        }
    }
}
