/*
 * Drives the screen shown after the emailed one-time sign-in link has been chosen. On arrival it
 * reads the email, the list of one-time-password methods and the flow type from the navigation
 * parameters. It then picks the method whose Type is "email" and requests a link for it at once.
 * The bound commands let the user open a mail app, request the link again, return to the login
 * page, or switch to the text-code page, which receives the same three parameters so it can
 * navigate back here. Except for opening a mail app, each command's work is wrapped in the base
 * class's RunSafe.
 */
using TalroNor.CORE.Commons;
using TalroNor.CORE.Enums;
using TalroNor.CORE.Models.NonAuthentication;
using TalroNor.Interfaces;
using TalroNor.Interfaces.CustomerJourney;
using TalroNor.Resources;
using TalroNor.Services.CustomerJourney;
using ZalteRio.Interfaces;
using Newtonsoft.Json.Linq;
using Prism.Commands;
using Prism.Common;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TalroNor.ViewModels.SelfEnrollment
{
    public class ConfirmationByEmailPageViewModel : ViewModelBase
    {
        private IAppNavigationService _appNavigationService;
        private INonAuthentication _nonAuthenticationService;
        private IPopupMessageService _popupMessageService;
        private TalroNor.Common.Services.Utils.IAppLoggerService _appLoggerService;
        private IAuthenticationService _authenticationService;
        private ICustomerMilestoneService _customerMilestoneService;


        private List<OTPRequestDTO> _availableMethods;


        /// <summary>
        /// The "email" entry of _availableMethods; it stays null when no such entry exists, and
        /// then ResendLink sends nothing.
        /// </summary>
        private OTPRequestDTO _selectedAuthMethod;
        private string _email;
        /// <summary>
        /// Kept only to be passed on to the code page, so the flow type survives a switch between
        /// pages.
        /// </summary>
        private FlowType _flowType;

        private bool _showLogo;

        public DelegateCommand OpenEmailAppCommand { get; private set; }
        public DelegateCommand ReturnToSignInCommand { get; private set; }
        public DelegateCommand ResendCommand { get; private set; }
        public DelegateCommand TryWithTextCommand { get; private set; }

        public bool ShowLogo { get => _showLogo; set => SetProperty(ref _showLogo, value); }

        public ConfirmationByEmailPageViewModel(INavigationService navigationService,
                                         IPageDialogService pageDialogService,
                                         IAppNavigationService appNavigationService,
                                         INonAuthentication nonAuthenticationService,
                                         IPopupMessageService popupMessageService,
                                         TalroNor.Common.Services.Utils.IAppLoggerService appLoggerService,
                                         IAuthenticationService authenticationService,
                                         ICustomerMilestoneService customerMilestoneService,
                                         IEventAggregator eventAggregator)
                                         : base(navigationService, pageDialogService, eventAggregator)
        {
            _appNavigationService = appNavigationService;
            _nonAuthenticationService = nonAuthenticationService;
            _popupMessageService = popupMessageService;
            _appLoggerService = appLoggerService;
            _authenticationService = authenticationService;
            _customerMilestoneService = customerMilestoneService;
            InitCommands();
        }

        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Returning from a modal reports modalClosing as true; leaving here keeps the loaded
            // state and avoids sending another link.
            if (parameters.TryGetValue("modalClosing", out bool modalClosing) && modalClosing)
            {
                return;
            }

            _email = (string)parameters["email"];
            // A null list leaves _selectedAuthMethod with its previous value, which is null on the
            // first visit.
            _availableMethods = (List<OTPRequestDTO>)parameters["otpMethods"];
            if (_availableMethods != null)
            {
                _selectedAuthMethod = _availableMethods?.FirstOrDefault(i => i.Type == "email");
            }
            if(parameters.TryGetValue("flowType", out _flowType))
            {
                // The logo is shown only for the one-time sign-in flow; a missing flowType
                // parameter leaves ShowLogo as it was.
                ShowLogo = _flowType == FlowType.OnTimeSignIn;
            }
            // The link is requested as soon as the page opens, so the user does not have to press
            // resend first.
            await InitView();
        }

        private async Task InitView()
        {
            await RunSafe(ResendLink());
        }

        private void InitCommands()
        {
            OpenEmailAppCommand = new DelegateCommand(async () =>
            {
                await OpenEmailAppSelector();
            });

            ReturnToSignInCommand = new DelegateCommand(async () =>
            {
                await RunSafe(OpenLoginPage());
            });

            ResendCommand = new DelegateCommand(async () =>
            {
                await RunSafe(ResendLink());
            });

            TryWithTextCommand = new DelegateCommand(async () =>
            {
                await RunSafe(OpenConfirmationCodePage());
            });

        }

        private async Task OpenEmailAppSelector()
        {
#pragma warning disable 0618
            if (Device.RuntimePlatform == Device.iOS)
#pragma warning restore 0618
            {
                // On iOS the list of mail apps comes from UrlSchemes: its keys are the names shown
                // in the action sheet, and its values are the URLs handed to Launcher.
                Dictionary<string, string> emailClients = await UrlSchemes.GetSupportedClients();
                string[] items = emailClients.Select(i => i.Key).ToArray();

                var result = await Application.Current.MainPage.DisplayActionSheet(TextResources.OpenEmailApp, TextResources.Dismiss, null, items);
                // A blank result or the Dismiss button closes the sheet without launching
                // anything; otherwise the chosen name is looked up to get its URL.
                if (!string.IsNullOrWhiteSpace(result))
                {
                    if (result == TextResources.Dismiss)
                        return;

                    // TryOpenAsync returns false instead of opening when no app can handle the
                    // URL, and that result is not checked here.
                    await Launcher.TryOpenAsync(emailClients[result]);
                }
            }
            else
            {
                // Other platforms show the mail-client chooser through a platform service resolved
                // from DependencyService.
                DependencyService.Get<TalroNor.Interfaces.IAppSelectorDependency>().DisplayEmailClients();
            }

        }



        private async Task ResendLink()
        {
            if (_selectedAuthMethod != null)
            {
                await _nonAuthenticationService.RequestMagicLink(_selectedAuthMethod);
            }
        }

        private async Task OpenLoginPage()
        {
            await _appNavigationService.NavigateTo(this.NavigationService, "/Login");
        }

        private async Task OpenConfirmationCodePage()
        {
            //go to confirmation page
            var navigationParameters = new Dictionary<string, object>()
                    {
                        {"otpMethods", _availableMethods},
                        {"email", _email},
                        {"flowType", _flowType }
                    };
            // Passes on the otpMethods, email and flowType it received, so the code page can pick
            // the "phone" method and can later navigate back here with the same data.
            await _appNavigationService.NavigateTo(this.NavigationService, "/ConfirmationCodePage", navigationParameters);
        }
    }
}
