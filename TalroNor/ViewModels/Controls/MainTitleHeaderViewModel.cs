using System.Windows.Input;
using Prism.Mvvm;
using Xamarin.Forms;

namespace TalroNor.ViewModels.Controls
{
    /// <summary>
    /// The values MainTitleHeader copies to its view model: its title, the title's alignment,
    /// whether the profile picture shows, and the command of the menu button.
    /// </summary>
    public class MainTitleHeaderViewModel : BindableBase
    {
        private string _title;
        private TextAlignment _titleAlignment = TextAlignment.Center;
        private bool _showProfile;
        private ICommand _toggleMenuCommand;

        public string Title { get => _title; set => SetProperty(ref _title, value); }
        public TextAlignment TitleAlignment { get => _titleAlignment; set => SetProperty(ref _titleAlignment, value); }
        public bool ShowProfile { get => _showProfile; set => SetProperty(ref _showProfile, value); }
        public ICommand ToggleMenuCommand { get => _toggleMenuCommand; set => SetProperty(ref _toggleMenuCommand, value); }
    }
}
