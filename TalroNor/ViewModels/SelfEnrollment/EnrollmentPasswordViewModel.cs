/*
 * Drives a password-setting screen opened from an emailed link. On arrival it reads the "token"
 * navigation parameter and checks it with the enrollment service, showing a timed-out popup when
 * the check returns nothing. The password field carries six rules, and the confirmation field must
 * match it. Submitting revalidates both fields, checks the token again to get the user name,
 * resets the password through the authentication service and then logs in. A "GoSingInFrom"
 * message from the popup type sends the user to the login page.
 */
using TalroNor.CORE.Interfaces;
using TalroNor.Helpers;
using TalroNor.Interfaces;
using TalroNor.Validations;
using Acr.UserDialogs;
using ZalteRio.Interfaces;
using ZalteRio.Models.RequestObjects.NonAuthentication;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Prism.AppModel;
using TalroNor.Views.Popups;

namespace TalroNor.ViewModels.SelfEnrollment
{
    public class EnrollmentPasswordViewModel : ViewModelBase, Interfaces.IHeadeablePageViewModel, IPageLifecycleAware
    {
        readonly IMyProfileService myProfileService;
        readonly IAuthenticationService _authenticationService;
        /// <summary>
        /// Assigned at the end of the constructor, after both commands are built; it is used only
        /// once a command or navigation runs.
        /// </summary>
        INonAuthentication _enrolmentService;
        string _email;
        /// <summary>
        /// Set from the "token" navigation parameter in OnNavigatedTo and sent with both the token
        /// check and the password reset.
        /// </summary>
        string _registrationToken;

        /// <summary>
        /// Passed by ref into the confirmation's IsEqualToReference rule in AddValidations, so the
        /// confirmation is compared against this field.
        /// </summary>
        ValidatableObject<string> _passwd;
        ValidatableObject<string> _confirmPasswd;


        #region ICommand's
        public DelegateCommand NavigateToHomeCommand { get; set; }
        public DelegateCommand TappedOnTermsAndConditions { get; set; }
        #endregion

        #region IHeadeablePageViewModel Impl

        public string MyHCPPracticeName
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        #region Properties
        public ValidatableObject<string> Password
        {
            get => _passwd;
            set => SetProperty(ref _passwd, value);
        }
        public ValidatableObject<string> ConfirmPassword
        {
            get => _confirmPasswd;
            set => SetProperty(ref _confirmPasswd, value);
        }
        /// <summary>
        /// All four flags run the same test: the password is not empty and no error equals a single
        /// space. That space is the message of all five complexity rules, so one failing rule
        /// clears every flag; for example "abcdefghij" lacks an uppercase letter and would turn all
        /// four off.
        /// </summary>
        public bool HasMinimumChars
        {
            get
            {
                return !Password.IsEmpty && !Password.Errors.Any(x => x == " ");
            }
        }
        public bool HasAtLeastOneUppercase
        {
            get
            {
                return !Password.IsEmpty && !Password.Errors.Any(x => x == " ");
            }
        }
        public bool HasAtLeastOneNumber
        {
            get
            {
                return !Password.IsEmpty && !Password.Errors.Any(x => x == " ");
            }
        }
        public bool HasAtLeastOneSpecialChar
        {
            get
            {
                return !Password.IsEmpty && !Password.Errors.Any(x => x == " ");
            }
        }
        /// <summary>
        /// Reads the validity each field last stored; it runs no validation itself.
        /// </summary>
        public bool IsValid => Password.IsValid && ConfirmPassword.IsValid;


        /// <summary>
        /// True as soon as either field has non-blank text. Password_ValueChanged raises it, and
        /// the submit command watches it through ObservesCanExecute.
        /// </summary>
        bool HasAnyPasswordBeenFilled => !string.IsNullOrWhiteSpace(Password.Value) || !string.IsNullOrWhiteSpace(ConfirmPassword.Value);
        #endregion

        public EnrollmentPasswordViewModel(
            IMyProfileService myProfileService,
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            INonAuthentication enrollmentService,
            IEventAggregator eventAggregator,
            IAuthenticationService authenticationService) : base(navigationService, pageDialogService, eventAggregator)
        {
            _email = string.Empty;

            this.myProfileService = myProfileService;
            _authenticationService = authenticationService;

            // Runs before the commands are built, so Password and ConfirmPassword already exist
            // when the ObservesProperty expressions are read.
            InitView();

            NavigateToHomeCommand = new DelegateCommand(async () =>
            {
                await RunSafe(NavigateToHome(), true);

            }, CanInvokeNavigateToHomeCommand)
              .ObservesProperty(() => Password.IsValid)
              .ObservesProperty(() => ConfirmPassword.IsValid)
              .ObservesCanExecute(() => this.ViewModelBaseAllowTap)
              .ObservesCanExecute(() => this.HasAnyPasswordBeenFilled);
            // Raised once so that bindings and the command pick up the starting state, in which
            // both fields are empty.
            RaisePropertyChanged(nameof(HasAnyPasswordBeenFilled));

            TappedOnTermsAndConditions = new DelegateCommand(async () =>
            {
                await RunSafe(NavigateToTermsAndConditions(), true);

            }
            ).ObservesCanExecute(() => this.ViewModelBaseAllowTap);

            _enrolmentService = enrollmentService;
            // Subscribes this instance to messages sent by the timed-out popup type under
            // "GoSingInFrom"; each such message navigates to "/Login".
            MessagingCenter.Subscribe<EnrollmentLinkTimeOut>(this, "GoSingInFrom", async (sender) => {

               await GoToLogInAsync();

            });
        }
        public void OnAppearing()
        {

        }

        public void OnDisappearing()
        {

        }

        async Task GoToLogInAsync()
        {
            await NavigationService.NavigateAsync("/Login");
        }
        async Task NavigateToHome()
        {
            // Validates with keepState true, so the error messages stay visible. Validate stops at
            // Password if it fails, and then ConfirmPassword is not checked.
            if (Validate(true))
            {
                // The token is checked again at submit time, because it may have expired after
                // arrival. The response also supplies the user name that the reset and the login
                // need.
                ValidTokenDTO validTokenDTO = await ValidateResetPasswordToken();
                if (validTokenDTO != null)

                {
                    _email = validTokenDTO.userName;

                    // A null result counts as failure and shows the support alert; any non-null
                    // object counts as success.
                    object success = await _authenticationService.DoResetPassword(this.Password.Value, _registrationToken, _email);
                    if (success != null)
                    {
                        await ExecuteLogin();
                    }
                    else
                    {
                        await PageDialogService.DisplayAlertAsync("Password Reset","We can't complete your request at the time, but our Customer Support team can help. Please call 1-800-555-0100." ,"OK");
                    }
                }
                else
                {
                    // A null token check, whether from an expired token or a service exception,
                    // shows the same timed-out popup, and no reset is attempted.
                    await PopupNavigation.Instance.PushAsync(new Views.Popups.EnrollmentLinkTimeOut("Oops!".ToUpper(), "It looks like your link may have timed out. Please click on the “Request Secure Link” button in your welcome email to request a new one. Thank you!", "BACK TO SIGN IN", "", true));
                }
            }
        }


        async Task NavigateToTermsAndConditions()
        {

                    await NavigationService.NavigateAsync("TermsAndConditionsPage", useModalNavigation: true);


        }
        /// <summary>
        /// The token check runs on every navigation to this page. The cast assumes the "token"
        /// parameter is a string.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            _registrationToken = (string)parameters["token"];

            await ValidateTokenAsync();
        }

        void InitView()
        {
            // Sets the backing fields directly, so no PropertyChanged is raised while the view
            // model is still being built.
            _passwd = new ValidatableObject<string>("");
            _confirmPasswd = new ValidatableObject<string>("");
            // Only Password is hooked. Edits to ConfirmPassword do not raise the requirement flags
            // or HasAnyPasswordBeenFilled.
            Password.ValueChanged += Password_ValueChanged;
            _email = string.Empty;
            AddValidations();
        }

        void Password_ValueChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(nameof(HasMinimumChars));
            RaisePropertyChanged(nameof(HasAtLeastOneNumber));
            RaisePropertyChanged(nameof(HasAtLeastOneSpecialChar));
            RaisePropertyChanged(nameof(HasAtLeastOneUppercase));
            RaisePropertyChanged(nameof(HasAnyPasswordBeenFilled));
        }

        void AddValidations()
        {

            _passwd.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Password is required" });
            // The single-space message marks a complexity rule; the Has... properties search
            // Errors for exactly this string.
            _passwd.Validations.Add(new IsTenCharsMinimum<string> { ValidationMessage = " " });
            _passwd.Validations.Add(new ItHasAtLeastOneLowerCaseCharacter<string> { ValidationMessage = " " });
            _passwd.Validations.Add(new ItHasAtLeastOneUpperCaseCharacter<string> { ValidationMessage = " " });
            _passwd.Validations.Add(new ItHasAtLeastOneDigit<string> { ValidationMessage = " " });
            _passwd.Validations.Add(new ItHasAtLeastOneSpecialCharacter<string> { ValidationMessage = " " });

            // The only confirmation rule. Its message is the only text shown when the two fields
            // differ.
            _confirmPasswd.Validations.Add(
                                            new IsEqualToReference<string>(ref _passwd)
                                            {
                                                ValidationMessage = "Password and Password Confirmation do not match"
                                            });

        }
        bool Validate(bool keepState = true)
        {
            return Password.Validate(keepState) && ConfirmPassword.Validate(keepState);
        }
        /// <summary>
        /// Passes keepState false, so checking whether the command may run does not keep error
        /// state the way submit does.
        /// </summary>
        bool CanInvokeNavigateToHomeCommand()
        {
            return Validate(false);
        }


        async Task ExecuteLogin()
        {
            // Logs in with the user name from the token response and the new password, passing in
            // this page's navigation and dialog services.
            await _authenticationService.ExecuteLoginEnrollment(NavigationService, PageDialogService, _email, Password.Value);
         }

         /// <summary>
         /// Any exception is sent to analytics and turned into a null return. Callers cannot tell a
         /// service failure from an expired token.
         /// </summary>
         async Task<ValidTokenDTO> ValidateResetPasswordToken()
         {
             ValidTokenDTO _validateResponse = null;
             try
             {
                 _validateResponse = await _enrolmentService.ValidateResetPasswordToken(_registrationToken);

             }
             catch (Exception ex)
             {
                 AnalyticsSender.SendException(ex);
             }
             return _validateResponse;
         }
         /// <summary>
         /// Only shows the popup when the check fails. A valid token changes no state here, and the
         /// result is not cached.
         /// </summary>
         async Task ValidateTokenAsync()
         {


             ValidTokenDTO validTokenDTO = await ValidateResetPasswordToken();
             if (validTokenDTO == null)
             {
                 await PopupNavigation.Instance.PushAsync(new EnrollmentLinkTimeOut("Oops!".ToUpper(), "It looks like your link may have timed out. Please click on the “Request Secure Link” button in your welcome email to request a new one. Thank you!", "BACK TO SIGN IN", string.Empty, true));
             }

        }
    }
}
