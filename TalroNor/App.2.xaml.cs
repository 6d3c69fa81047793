/*
 * Boots a Prism application: it loads the XAML resources, starts App Center analytics and crash
 * reporting, wires push notification handlers, fills the shared configuration with session, device
 * and customer identifiers, and then opens the login-or-welcome page. RegisterTypes supplies a
 * named navigation service that Setup later resolves and hooks so navigated types get registered
 * in the container on Android. After the first navigation, a one-second timer keeps a database
 * configuration flag in step with the connection state and stops once that flag reads 1. A builder
 * for a radio-button control template draws its check mark and circle from application resources.
 */
using System;
using System.Collections.Generic;
using TalroNor.Controls;
using TalroNor.CORE;
using TalroNor.Helpers;
using TalroNor.Services;
using TalroNor.Services.Login;
using TalroNor.Services.Navigation;
using TalroNor.SQLite;
using Lifetime;
using Evrafen.UI.Acr.Services;
using Pushwoosh;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Plugin.Fingerprint;
using Plugin.Permissions;
using Plugin.Share;
using Prism.Navigation;
using Prism.Unity;
using Prism.Unity.Ioc;
using Unity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Configuration = TalroNor.SQLite.Configuration;

namespace TalroNor
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// The platform initializer, which may be null, is passed straight to the Prism base, which
        /// uses it to add platform registrations.
        /// </summary>
        public App(IPlatformInitializer initializer = null)
            : base(initializer) { }

        protected override void OnInitialized()
        {
            // This must run before anything reads Resources, because the brushes, colors and icon
            // id used by the radio-button template come from the XAML dictionary it loads.
            InitializeComponent();

            AppCenter.Start("android={android-app-secret};" + "ios={ios-app-secret};",
                typeof(Analytics), typeof(Crashes));

            // Setup runs before the first navigation, so configuration values and the
            // navigation-service hooks already exist when the first page is built.
            Setup();

            NavigationService.NavigateAsync("NavigationPage/LoginOrWelcomePage?isToEnterPin=false");

            // The callback runs every second; returning true keeps the timer going and returning
            // false stops it for good, so polling lasts only while the flag does not read 1.
            Device.StartTimer(new TimeSpan(0, 0, 1), () =>
            {
                // Once the flag reads 1 the timer stops and no later tick resets it to 0, even if
                // a connection comes back.
                if (Configuration.GetOnlyInternalCacheWhenOpenWithoutInternet == 1)
                {
                    return false;
                }
                else
                {
                    // Three cases: connected with internet writes 0, connected without internet
                    // writes 1, and no connection at all also writes 1.
                    if (ConnectionService.CheckConnection())
                    {
                        if (ConnectionService.IsInternet)
                        {
                            // Each update opens and disposes its own database connection, so no
                            // connection stays open between ticks.
                            using (var databaseConnection = new TalroNor.SQLite.DatabaseConnection())
                            {
                                // The row is matched by the property name through nameof, so
                                // renaming that property also changes which row this update
                                // targets.
                                databaseConnection.ExecuteNonQuery("UPDATE [Configuration] SET [ConfigurationValue] = @ConfigurationValue " +
                                                                   "WHERE [ConfigurationName] = @ConfigurationName",
                                    new
                                    {
                                        ConfigurationValue = 0,
                                        ConfigurationName = nameof(Configuration.GetOnlyInternalCacheWhenOpenWithoutInternet)
                                    });
                            }
                        }
                        else
                        {
                            using (var databaseConnection = new TalroNor.SQLite.DatabaseConnection())
                            {
                                databaseConnection.ExecuteNonQuery("UPDATE [Configuration] SET [ConfigurationValue] = @ConfigurationValue " +
                                                                   "WHERE [ConfigurationName] = @ConfigurationName",
                                    new
                                    {
                                        ConfigurationValue = 1,
                                        ConfigurationName = nameof(Configuration.GetOnlyInternalCacheWhenOpenWithoutInternet)
                                    });
                            }
                        }
                    }
                    else
                    {
                        using (var databaseConnection = new TalroNor.SQLite.DatabaseConnection())
                        {
                            databaseConnection.ExecuteNonQuery("UPDATE [Configuration] SET [ConfigurationValue] = @ConfigurationValue " +
                                                               "WHERE [ConfigurationName] = @ConfigurationName",
                                new
                                {
                                    ConfigurationValue = 1,
                                    ConfigurationName = nameof(Configuration.GetOnlyInternalCacheWhenOpenWithoutInternet)
                                });
                        }
                    }
                    // Reached in all three branches, so the write that sets the flag to 1 does not
                    // stop the timer itself; only a later tick that reads 1 does.
                    return true;
                }
            });
        }

        private void Setup()
        {
            //Pushwoosh
            PushNotificationManager.Initialize("{pushwoosh-app-code}", "{fcm-sender-id}");
            // This handler only writes the message and every extra key/value pair to the debug
            // output; any exception while reading the event is swallowed, so a bad payload cannot
            // escape the handler.
            PushNotificationManager.PushNotificationReceived += (sender, e) =>
            {
                try
                {
                    string message = e.Message;
                    IDictionary<string, object> data = e.Data;
                    bool isPush = e.IsPush;

                    System.Diagnostics.Debug.WriteLine("***PUSH NOTIFICATION***");
                    System.Diagnostics.Debug.WriteLine($"Platform: {Device.RuntimePlatform}, ThreadID: {System.Threading.Thread.CurrentThread.ManagedThreadId}");

                    System.Diagnostics.Debug.WriteLine($"Message: {message}");
                    foreach (KeyValuePair<string, object> kvp in data)
                    {
                        System.Diagnostics.Debug.WriteLine($"Extra: {kvp.Key}/{kvp.Value}");
                    }
                    System.Diagnostics.Debug.WriteLine("*******");
                }
                catch (Exception exception)
                {

                }
            };

            // Writes the custom data and full payload that the manager returns, plus the event
            // message, to the debug output.
            PushNotificationManager.PushReceived += (sender, e) =>
            {
                var s = PushNotificationManager.GetCustomPushData();
                var j = PushNotificationManager.GetPushPayload();
                System.Diagnostics.Debug.WriteLine("++++ PUSH NOTIFICATION ++++");
                System.Diagnostics.Debug.WriteLine($"Platform: {Device.RuntimePlatform}, ThreadID: {System.Threading.Thread.CurrentThread.ManagedThreadId}");
                System.Diagnostics.Debug.WriteLine($"Json: {j}");
                System.Diagnostics.Debug.WriteLine($"Message: {e.Message}");
                System.Diagnostics.Debug.WriteLine($"CustomData: {s}");
                System.Diagnostics.Debug.WriteLine("++++++++");
            };

            // With multi-notification mode on, each incoming push is shown as a separate
            // notification.
            PushNotificationManager.SetMultiNotificationMode(true);

            //Migration
            new Migration();

            //PINCode
            new CheckPinCode();

            //Contentful
            Setting.ClientID = Configuration.GetClientIDContentful;

            //Azure
            Setting.BaseUrl = Configuration.GetBaseUrl;

            //Access Information
            var getSessionToken = UserSession.GetSessionInfo.SessionToken;
            // An existing session token is copied into configuration; without one, a token refresh
            // request is started instead.
            if (getSessionToken != null)
            {
                Configuration.GetSessionTokenContentful = getSessionToken;
            }
            else
            {
                // The task is discarded and not awaited, so Setup goes on, and the refreshed token
                // may arrive after the first page has opened.
                _ = RefeshTokenHelper.RefreshTokenRequestApiAsync();
            }
            var getUniqueId = UserSession.GetSessionInfo.UniqueId;

            // An empty Guid means the session has no id, so a device-based value is used instead;
            // on platforms other than Android and iOS nothing is assigned here.
            if (getUniqueId.Equals(Guid.Empty))
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    // On Android the id comes only from a stored preference and becomes null if
                    // that preference was never written.
                    Configuration.GetUniqueIdTalroNor =
                        Xamarin.Essentials.Preferences.Get("conf_aspire_devicehwid_Get", null);
                }

                if (Device.RuntimePlatform == Device.iOS)
                {
                    // On iOS a stored preference wins; otherwise the id is built as hardware id, a
                    // dot, then that id's hash in lower case, for example "ABC" and "F00D" give
                    // "ABC.f00d".
                    Configuration.GetUniqueIdTalroNor = (Xamarin.Essentials.Preferences.Get("uuid_aspire_pushnotification", null) != null)
                        ? Xamarin.Essentials.Preferences.Get("uuid_aspire_pushnotification", null)
                        : $"{CrossShare.Current.GetRealUniqueDeviceHwid()}.{CrossShare.Current.GetHashAspire3(CrossShare.Current.GetRealUniqueDeviceHwid()).ToLowerInvariant()}";
                }
            }
            else
            {
                Configuration.GetUniqueIdTalroNor = getUniqueId.ToString();
            }

            var getSessionInfo = UserSession.GetSessionInfo.CustomerId;
            // A customer id of 0 means no logged-in customer, so the id is taken from the cache
            // helper instead.
            Configuration.GetCustomerIdTalroNor =
                getSessionInfo == 0 ? new CustomerLoginGetId().GetIdForCache() : getSessionInfo;

            //Network
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Created Event", new System.Collections.Generic.Dictionary<string, string>
            {
                { @"Platform", Device.RuntimePlatform },
            });


            // Resolves the instance that RegisterTypes stored under the same name, which Prism
            // runs before OnInitialized.
            var navigationServices = Container.Resolve<INavigationService>(ServiceConstants.NavigationService);

            // On Android each type announced by this event is registered in the underlying Unity
            // container; on other platforms the event is ignored.
            navigationServices.RegisterTypeCreationEvent.Subscribe(type =>
            {
                if (Device.RuntimePlatform.Equals(Device.Android))
                {
                    Container.GetContainer().RegisterType(type);
                }
            });

            // This handler also calls RegisterType, with the same Android-only check.
            navigationServices.UnRegisterTypeCreationEvent.Subscribe(type =>
            {
                if (Device.RuntimePlatform.Equals(Device.Android))
                {
                    Container.GetContainer().RegisterType(type);
                }
            });
        }

        private ControlTemplate CreateRadioButtonTemplate()
        {
            // The factory runs once for each control that uses the template, so every radio button
            // gets its own circle, check and name scope.
            return new ControlTemplate(() =>
            {
                // Added after the circle, so it draws on top; its 20-unit size matches the
                // indicator grid, while the circle is 18.
                var check = new SvgImage
                {
                    ResourceId = (string)Resources["IconCheckCircle"],
                    StyleClass = new List<string> { "CustomTintColor" },
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 20,
                    WidthRequest = 20,
                    Margin = new Thickness(0)
                };

                var circle = new Xamarin.Forms.Shapes.Ellipse
                {
                    Stroke = (Brush)Resources["InactiveGrayBrush"],
                    Fill = (Brush)Resources["TransparentBrush"],
                    WidthRequest = 18,
                    HeightRequest = 18,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };

                // End and Start put the 20 by 20 indicator at the top right of its fixed 20-wide
                // first column.
                var indicator = new Grid
                {
                    WidthRequest = 20,
                    HeightRequest = 20,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start
                };
                indicator.Children.Add(circle);
                indicator.Children.Add(check);
                Grid.SetColumn(indicator, 0);

                var presenter = new ContentPresenter();
                // The second column is Auto-sized, so the presenter showing the button's content
                // takes only the width that content needs.
                Grid.SetColumn(presenter, 1);

                var layout = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(20) },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                layout.Children.Add(indicator);
                layout.Children.Add(presenter);

                var frame = new Frame
                {
                    BorderColor = (Color)Resources["TransparentColor"],
                    BackgroundColor = (Color)Resources["TransparentColor"],
                    HasShadow = false,
                    Padding = new Thickness(0),
                    Content = layout
                };

                // The name scope on the frame lets the visual-state setters find the check image
                // by the name "check"; without it their TargetName would not resolve.
                var nameScope = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(frame, nameScope);
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("check", check);

                // The group and state names match the ones RadioButton sets when checked or
                // unchecked, so the check turns fully opaque when checked and invisible otherwise.
                VisualStateManager.SetVisualStateGroups(frame, new VisualStateGroupList
                {
                    new VisualStateGroup
                    {
                        Name = "CheckedStates",
                        States =
                        {
                            new VisualState
                            {
                                Name = "Checked",
                                Setters =
                                {
                                    new Setter { TargetName = "check", Property = VisualElement.OpacityProperty, Value = 1d }
                                }
                            },
                            new VisualState
                            {
                                Name = "Unchecked",
                                Setters =
                                {
                                    new Setter { TargetName = "check", Property = VisualElement.OpacityProperty, Value = 0d }
                                }
                            }
                        }
                    }
                });

                return frame;
            });
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Registered under a constant name, which Setup must use to resolve this same
            // instance.
            containerRegistry.RegisterInstance<INavigationService>(new NavigationService(Container),
                ServiceConstants.NavigationService);
        }

        protected override void OnStart()
        {
            // Handle when your app starts
            PushNotificationManager.SendAppOpen();
            // The app-open event is sent first, then push registration is requested, each time the
            // app starts.
            PushNotificationManager.RegisterForPushNotifications();
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
