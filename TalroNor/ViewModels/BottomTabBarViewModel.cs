/*
 * Exposes five commands for a bottom tab bar, each selecting a named Prism tab after a 10 ms
 * delay. Every command passes its navigation task to RunSafe, which shows it through the popup
 * message service's loading display. An _isBusy flag makes RunSafe skip overlapping calls. Each
 * navigation task has already started when it reaches RunSafe, so the busy check decides only
 * whether the loading display is shown and the task awaited.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TalroNor.Common.Services.Utils;
using TalroNor.Interfaces;
using Prism.Commands;
using Prism.Navigation;
using Prism.Navigation.TabbedPages;
using Prism.Services;

namespace TalroNor.ViewModels
{
    public class BottomTabBarViewModel
    {
        public ICommand HomeNavCommand { get; set; }
        public DelegateCommand OffersNavCommand { get; set; }
        public DelegateCommand RewardsNavCommand { get; set; }
        public DelegateCommand SpecialistNavCommand { get; set; }
        public DelegateCommand GalleryNavCommand { get; set; }

        private readonly INavigationService _navigationService;
        
        private readonly IPopupMessageService _popupMessageService;
       
        /// <summary>
        /// True while RunSafe awaits a loading display, and false otherwise.
        /// </summary>
        private bool _isBusy;

        public BottomTabBarViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IPopupMessageService popupMessageService)
        {
            _navigationService = navigationService;
            _popupMessageService = popupMessageService;

            HomeNavCommand = new DelegateCommand(async () => await RunSafe(HomeNav()));
            OffersNavCommand = new DelegateCommand(async () => await RunSafe(OffersNav()));
            RewardsNavCommand = new DelegateCommand(async () => await RunSafe(RewardsNav()));
            SpecialistNavCommand = new DelegateCommand(async () => await RunSafe(SpecialistNav()));
            GalleryNavCommand = new DelegateCommand(async () => await RunSafe(GalleryNav()));
        }

        /// <summary>
        /// A second call made while one is still awaited returns at once without showing the
        /// loading display. The flag is cleared only after ShowLoading completes.
        /// </summary>
        private async Task RunSafe(Task task)
        {
            if (_isBusy)
                return;

            _isBusy = true;
            await _popupMessageService.ShowLoading(task);
            _isBusy = false;
        }

        private async Task GalleryNav()
        {
            await Task.Delay(10);
            // The string must match the name of a tab registered with the tabbed navigation.
            await _navigationService.SelectTabAsync("Gallery");
        }

        private async Task SpecialistNav()
        {
            await Task.Delay(10);
            await _navigationService.SelectTabAsync("Specialist");
        }

        private async Task RewardsNav()
        {
            await Task.Delay(10);
            await _navigationService.SelectTabAsync("Rewards");
        }

        private async Task OffersNav()
        {
            await Task.Delay(10);
            await _navigationService.SelectTabAsync("Offers");
        }

        private async Task HomeNav()
        {
            await Task.Delay(10);
            await _navigationService.SelectTabAsync("Home");
        }
    }
}
