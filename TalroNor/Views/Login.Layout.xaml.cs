/*
 * Builds the login page in code: styles go into Resources first, then a scrolling form whose
 * fields, buttons and social tiles bind by name to view-model properties and commands.
 */
using System.Collections.Generic;
using TalroNor.Controls;
using TalroNor.Resources;
using Xamarin.Forms;
using InputKitCheckBox = Plugin.InputKit.Shared.Controls.CheckBox;

namespace TalroNor.Views
{
    public partial class Login : ContentPage
    {
        private void InitializeComponent()
        {
            BackgroundImageSource = (ImageSource)GetStaticResource("backgorundlanding");
            ControlTemplate = (ControlTemplate)GetStaticResource("ShowISITemplate");

            // Page resources
            Resources.Add("ContentBG", new Color(1d, 1d, 1d, 0.6509804129600525));

            var buttonStyle = new Style(typeof(Button));
            buttonStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            buttonStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            Resources.Add(buttonStyle);

            var checkBoxStyle = new Style(typeof(Xamarin.Forms.CheckBox));
            checkBoxStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            checkBoxStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            checkBoxStyle.Setters.Add(new Setter
            {
                Property = View.MarginProperty,
                Value = PlatformThickness(new Thickness(-7, 0, 0, 0), new Thickness(-2, 0, 0, 0))
            });
            Resources.Add(checkBoxStyle);

            var errorLabelStyle = new Style(typeof(Label))
            {
                Class = "ErrorMessageLabel",
                BasedOn = (Style)GetStaticResource("ErrorLabel")
            };
            errorLabelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            Resources.Add(errorLabelStyle);

            var informativeTextStyle = new Style(typeof(Label))
            {
                BasedOn = (Style)GetStaticResource("DefaultLabelText")
            };
            informativeTextStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            informativeTextStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 13) });
            Resources.Add("InformativeText", informativeTextStyle);

            var socialButtonStyle = new Style(typeof(Frame));
            socialButtonStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(0, 0) });
            socialButtonStyle.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = GetStaticResource("InactiveGray") });
            socialButtonStyle.Setters.Add(new Setter { Property = Frame.CornerRadiusProperty, Value = 5f });
            socialButtonStyle.Setters.Add(new Setter { Property = Frame.HasShadowProperty, Value = false });
            socialButtonStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            Resources.Add("SocialSingInButton", socialButtonStyle);

            var socialButtonImageStyle = new Style(typeof(Image));
            socialButtonImageStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 0) });
            socialButtonImageStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 26d });
            socialButtonImageStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 26d });
            socialButtonImageStyle.Setters.Add(new Setter { Property = Image.AspectProperty, Value = Aspect.AspectFit });
            socialButtonImageStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            socialButtonImageStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            Resources.Add("SocialSingInButton_Image", socialButtonImageStyle);

            var socialButtonTextStyle = new Style(typeof(Label));
            socialButtonTextStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 0) });
            socialButtonTextStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = GetStaticResource("SegmaBold") });
            socialButtonTextStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 16d });
            socialButtonTextStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = GetStaticResource("AzureRadiance") });
            socialButtonTextStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            socialButtonTextStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            socialButtonTextStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            Resources.Add("SocialSingInButton_Text", socialButtonTextStyle);

            // Content
            var scrollView = new ScrollView
            {
                BackgroundColor = (Color)GetStaticResource("TransparentColor"),
                VerticalScrollBarVisibility = ScrollBarVisibility.Never
            };

            var rootGrid = new Grid
            {
                RowSpacing = 0d,
                BackgroundColor = (Color)GetStaticResource("TransparentColor"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var contentGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(contentGrid, 0);

            var mainStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 18, 0, 0)
            };

            // Logo
            var logoGrid = new Grid
            {
                ColumnSpacing = 0d,
                IsVisible = true,
                RowSpacing = 5d,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = (Color)GetStaticResource("TransparentColor")
            };
            logoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            logoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            logoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            logoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var logo = new SvgImage
            {
                ResourceId = (string)GetStaticResource("TalroNorLogoRB"),
                HeightRequest = 50d,
                WidthRequest = 169d,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Margin = PlatformThickness(new Thickness(0, 15, 0, 15), new Thickness(0, 15, 0, 15))
            };
            Grid.SetRow(logo, 1);
            Grid.SetColumn(logo, 0);
            logoGrid.Children.Add(logo);
            mainStack.Children.Add(logoGrid);

            var formContainer = new StackLayout
            {
                BackgroundColor = (Color)GetStaticResource("TransparentColor"),
                Margin = new Thickness(0, 14, 0, 0)
            };

            var topLine = new BoxView
            {
                HeightRequest = 2d,
                BackgroundColor = Color.White,
                IsVisible = false
            };
            formContainer.Children.Add(topLine);

            var form = new StackLayout
            {
                Style = (Style)GetStaticResource("Content_Annonymous_Container")
            };

            // Email
            var emailEntry = new TextEntryWithBorderRadius();
            emailEntry.SetValue(TextEntryWithBorderRadius.LabelProperty, "Email Address");
            emailEntry.SetValue(TextEntryWithBorderRadius.KeyboardProperty, Keyboard.Email);
            emailEntry.SetValue(TextEntryWithBorderRadius.ReturnTypeProperty, ReturnType.Next);
            emailEntry.SetBinding(TextEntryWithBorderRadius.TextProperty, new Binding("Email", BindingMode.TwoWay));
            emailEntry.Margin = new Thickness(0, 0, 0, 5);
            var emailErrorTrigger = new DataTrigger(typeof(TextEntryWithBorderRadius))
            {
                Binding = new Binding("HasErrorMessage"),
                Value = "True"
            };
            emailErrorTrigger.Setters.Add(new Setter { Property = TextEntryWithBorderRadius.BorderColorProperty, Value = GetStaticResource("ErrorRed") });
            emailEntry.Triggers.Add(emailErrorTrigger);
            form.Children.Add(emailEntry);

            // Password
            var passwordEntry = new TextEntryWithBorderRadius();
            passwordEntry.SetValue(TextEntryWithBorderRadius.LabelProperty, "Password");
            passwordEntry.SetBinding(TextEntryWithBorderRadius.TextProperty, new Binding("Password", BindingMode.TwoWay));
            passwordEntry.SetValue(TextEntryWithBorderRadius.IsPasswordProperty, true);
            passwordEntry.SetValue(TextEntryWithBorderRadius.ReturnTypeProperty, ReturnType.Done);
            passwordEntry.Margin = new Thickness(0, 1, 0, 0);
            var passwordErrorTrigger = new DataTrigger(typeof(TextEntryWithBorderRadius))
            {
                Binding = new Binding("HasErrorMessage"),
                Value = "True"
            };
            passwordErrorTrigger.Setters.Add(new Setter { Property = TextEntryWithBorderRadius.BorderColorProperty, Value = GetStaticResource("ErrorRed") });
            passwordEntry.Triggers.Add(passwordErrorTrigger);
            form.Children.Add(passwordEntry);

            // Remember me
            var rememberCheckBox = new InputKitCheckBox();
            rememberCheckBox.SetValue(InputKitCheckBox.TypeProperty, InputKitCheckBox.CheckType.Check);
            rememberCheckBox.SetValue(InputKitCheckBox.TextProperty, TextResources.Login_Remember);
            rememberCheckBox.SetBinding(InputKitCheckBox.IsCheckedProperty, new Binding("SaveCredentials", BindingMode.TwoWay));
            rememberCheckBox.SetBinding(VisualElement.IsEnabledProperty, new Binding("EnableSaveCredentials"));
            rememberCheckBox.Style = (Style)GetStaticResource("DefaultCheckbox");
            var rememberErrorTrigger = new DataTrigger(typeof(InputKitCheckBox))
            {
                Binding = new Binding("HasErrorMessage"),
                Value = "True"
            };
            rememberErrorTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            rememberCheckBox.Triggers.Add(rememberErrorTrigger);
            form.Children.Add(rememberCheckBox);

            // Biometrics
            var biometricsCheckBox = new InputKitCheckBox();
            biometricsCheckBox.SetValue(InputKitCheckBox.TypeProperty, InputKitCheckBox.CheckType.Check);
            biometricsCheckBox.SetBinding(InputKitCheckBox.TextProperty, new Binding("UseBiometricsLabelText"));
            biometricsCheckBox.SetBinding(InputKitCheckBox.IsCheckedProperty, new Binding("SaveBiometrics", BindingMode.TwoWay));
            biometricsCheckBox.SetBinding(VisualElement.IsVisibleProperty, new Binding("AreBiometricsAvailable"));
            biometricsCheckBox.Style = (Style)GetStaticResource("DefaultCheckbox");
            var biometricsErrorTrigger = new DataTrigger(typeof(InputKitCheckBox))
            {
                Binding = new Binding("HasErrorMessage"),
                Value = "True"
            };
            biometricsErrorTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            biometricsCheckBox.Triggers.Add(biometricsErrorTrigger);
            form.Children.Add(biometricsCheckBox);

            // Error message
            var errorLabel = new Label
            {
                StyleClass = new List<string> { "ErrorMessageLabel" },
                Margin = new Thickness(0, -5, 0, 0.5)
            };
            errorLabel.SetBinding(Label.TextProperty, new Binding("ErrorMessage"));
            errorLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasErrorMessage"));
            form.Children.Add(errorLabel);

            // Login
            var loginButton = new Button
            {
                Margin = new Thickness(0, 20),
                Text = TextResources.Submit,
                Style = (Style)GetStaticResource("PrimaryBlueRoundedButtonStyle")
            };
            loginButton.SetBinding(Button.CommandProperty, new Binding("LoginCommand"));
            form.Children.Add(loginButton);

            // Sign in without password
            var signInWithoutPasswordButton = new Button
            {
                Text = TextResources.Login_SignInWithoutPassword,
                Style = (Style)GetStaticResource("LinkButtonRB"),
                BackgroundColor = (Color)GetStaticResource("TransparentColor"),
                HeightRequest = 30d,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            signInWithoutPasswordButton.SetBinding(Button.CommandProperty, new Binding("SignInWithoutPasswordCommand"));
            form.Children.Add(signInWithoutPasswordButton);

            // Social networks
            var socialTitleLabel = new Label
            {
                Style = (Style)GetStaticResource("InformativeText"),
                Margin = new Thickness(0, 20, 0, 10),
                Text = TextResources.Login_SocialTitle
            };
            form.Children.Add(socialTitleLabel);

            var socialStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 0, 20),
                BackgroundColor = (Color)GetStaticResource("TransparentColor")
            };

            var facebookFrame = new Frame
            {
                Style = (Style)GetStaticResource("SocialSingInButton"),
                Margin = new Thickness(0, 0, 22, 0),
                Padding = new Thickness(12, 12, 12, 12),
                BackgroundColor = Color.White
            };
            var facebookTap = new TapGestureRecognizer();
            facebookTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("FacebookLoginCommand"));
            facebookFrame.GestureRecognizers.Add(facebookTap);
            var facebookImage = new Image
            {
                Style = (Style)GetStaticResource("SocialSingInButton_Image"),
                Source = (ImageSource)GetStaticResource("FacebookLogo")
            };
            facebookFrame.Content = facebookImage;
            socialStack.Children.Add(facebookFrame);

            var googleFrame = new Frame
            {
                Style = (Style)GetStaticResource("SocialSingInButton"),
                Margin = new Thickness(0, 0, 22, 0),
                Padding = new Thickness(12, 12, 12, 12),
                BackgroundColor = Color.White
            };
            var googleTap = new TapGestureRecognizer();
            googleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("GoogleLoginCommand"));
            googleFrame.GestureRecognizers.Add(googleTap);
            var googleImage = new Image
            {
                Style = (Style)GetStaticResource("SocialSingInButton_Image"),
                Source = (ImageSource)GetStaticResource("GoogleLogo")
            };
            googleFrame.Content = googleImage;
            socialStack.Children.Add(googleFrame);

            var appleFrame = new Frame
            {
                Style = (Style)GetStaticResource("SocialSingInButton"),
                Padding = new Thickness(12, 12, 12, 12),
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.Black
            };
            FlexLayout.SetGrow(appleFrame, 1f);
            var appleTap = new TapGestureRecognizer();
            appleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AppleLoginCommand"));
            appleFrame.GestureRecognizers.Add(appleTap);
            var appleImage = new SvgImage
            {
                ResourceId = (string)GetStaticResource("AppleLogoWhite"),
                HeightRequest = 26d,
                WidthRequest = 26d,
                BackgroundColor = (Color)GetStaticResource("TransparentColor"),
                VerticalOptions = LayoutOptions.Center
            };
            appleFrame.Content = appleImage;
            socialStack.Children.Add(appleFrame);

            form.Children.Add(socialStack);

            // Forgot password
            var forgotPasswordButton = new Button
            {
                Style = (Style)GetStaticResource("LinkButtonRB"),
                Padding = new Thickness(0, 0, 0, 0),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 30d,
                BackgroundColor = (Color)GetStaticResource("TransparentColor"),
                Text = TextResources.Login_Forgot
            };
            forgotPasswordButton.SetBinding(Button.CommandProperty, new Binding("ForgotPasswordCommand"));
            form.Children.Add(forgotPasswordButton);

            // Join now
            var noAccountLabel = new Label
            {
                Style = (Style)GetStaticResource("InformativeText"),
                Margin = new Thickness(0, 28, 0, 0),
                Text = TextResources.Login_NoAccount,
                BackgroundColor = (Color)GetStaticResource("TransparentColor")
            };
            form.Children.Add(noAccountLabel);

            var joinNowButton = new Button
            {
                Style = (Style)GetStaticResource("SecondaryLavenderRoundedButton"),
                Margin = new Thickness(0, 13, 0, 0),
                Text = TextResources.JoinNow
            };
            joinNowButton.SetBinding(Button.CommandProperty, new Binding("JoinNowCommand"));
            form.Children.Add(joinNowButton);

            formContainer.Children.Add(form);
            mainStack.Children.Add(formContainer);
            contentGrid.Children.Add(mainStack);
            rootGrid.Children.Add(contentGrid);
            scrollView.Content = rootGrid;
            Content = scrollView;
        }

        /// <summary>
        /// Looks in page resources before application resources, so a page style added earlier wins
        /// over an app one; a missing key throws.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources.TryGetValue(key, out object value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }

        private static Thickness PlatformThickness(Thickness iOS, Thickness android)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return android;
                // Platforms other than iOS and Android get a zero margin.
                default:
                    return default(Thickness);
            }
        }
    }
}
