/*
 * Sets the web page to show from the navigation parameter "url" and offers a command that goes
 * back.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace TalroNor.ViewModels.ContentPages
{
    /// <summary>
    /// The web page of StaticContentPage (a UrlWebViewSource in "url") and of StaticContentPageIOS
    /// (the address as a string in "url").
    /// </summary>
    public class StaticContentPageViewModel : ViewModelBase
    {
        WebViewSource _urlToNavigate;

        public WebViewSource UrlToNavigate
        {
            get => _urlToNavigate;
            set => SetProperty(ref _urlToNavigate, value);
        }

        public DelegateCommand CloseView { get; }

        public StaticContentPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IEventAggregator eventAggregator)
            : base(navigationService, pageDialogService, eventAggregator)
        {
            CloseView = new DelegateCommand(async () => await RunSafe(NavigationService.GoBackAsync()));
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.TryGetValue("url", out object url))
                UrlToNavigate = url as WebViewSource ?? new UrlWebViewSource { Url = url as string };
        }
    }
}
