// Stand-in for Prism.Forms' page dialogs (Prism.Services), PageUtilities (Prism.Common) and the tab
// and popup navigation extensions (Prism.Navigation.TabbedPages, Prism.Plugin.Popups).
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Services
{
    /// <summary>
    /// The library's interface also declares DisplayActionSheetAsync; this stub offers only the two
    /// alert overloads.
    /// </summary>
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
    }

    public class PageDialogService : IPageDialogService
    {
        private static Page Top => Prism.Common.PageUtilities.GetCurrentPage(Application.Current.MainPage);

        public Task DisplayAlertAsync(string title, string message, string cancelButton)
            => Top.DisplayAlert(title, message, cancelButton);

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
            => Top.DisplayAlert(title, message, acceptButton, cancelButton);
    }
}

namespace Prism.Common
{
    public static class PageUtilities
    {
        /// <summary>The page the user sees: the top modal page, then the detail, current tab or
        /// top of a navigation stack, recursively.</summary>
        public static Page GetCurrentPage(Page mainPage)
        {
            var page = mainPage?.Navigation.ModalStack.LastOrDefault() ?? mainPage;
            while (true)
            {
                switch (page)
                {
                    case FlyoutPage flyout: page = flyout.Detail; break;
                    case NavigationPage nav: page = nav.CurrentPage; break;
                    case TabbedPage tabs when tabs.CurrentPage != null: page = tabs.CurrentPage; break;
                    default: return page;
                }
            }
        }
    }
}

namespace Prism.Navigation.TabbedPages
{
    public static class TabbedNavigationExtensions
    {
        public static Task<INavigationResult> SelectTabAsync(this INavigationService navigationService, string name, INavigationParameters parameters = null)
            => Task.FromResult(((PageNavigationService)navigationService).SelectTab(name, parameters ?? new NavigationParameters()));
    }
}

namespace Prism.Navigation
{
    public static class PopupNavigationExtensions
    {
        public static Task ClearPopupStackAsync(this INavigationService navigationService)
            => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
    }
}
