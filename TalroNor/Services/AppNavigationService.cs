/*
 * Wraps Prism's INavigationService in helpers that take the caller's own navigation service, and
 * adds post-login routing driven by a stored deep link. The NavigateTo overloads funnel into the
 * one with object values, which turns a non-empty dictionary into NavigationParameters. GoBack and
 * NavigateTo print failures to the console instead of throwing, while GoToJoinNow lets exceptions
 * reach the caller. NavigateFromLogin reads the deep link from the injected notifications service
 * and falls back to the Home tab when the link is empty or cannot be followed.
 */
using TalroNor.Interfaces;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalroNor.Common.Services.Notifications;

namespace TalroNor.Services
{

    public class AppNavigationService : IAppNavigationService
    {
        private readonly IAppNotificationsService _appNotificationService;

        public AppNavigationService(IAppNotificationsService appNotificationsService)
        {
            _appNotificationService = appNotificationsService;
        }
        /// <summary>
        /// Errors from GoBackAsync are caught and only their message is printed, so the caller
        /// never sees a failed back navigation.
        /// </summary>
        public async Task GoBack(INavigationService NavigationService)
        {
            try
            {
                await NavigationService.GoBackAsync();
            }
            catch (Exception e)
            {
                Console.WriteLine("Error->{0}", e.Message);
            }
        }

        public async Task NavigateTo(INavigationService NavigationService, string path, bool useModalNavigation = false)
        {
            // The empty dictionary makes the final overload navigate with null parameters.
            await NavigateTo(NavigationService, path, new Dictionary<string, object>(), useModalNavigation);
        }

        public async Task NavigateTo(INavigationService NavigationService, string path, Dictionary<string, string> parameters, bool useModalNavigation = false)
        {
            // Copies each string value into an object-valued dictionary; All visits every key
            // because the lambda always returns true. parameters must be non-null, since this copy
            // runs outside any try block.
            Dictionary<string, object> parsedParameters = new Dictionary<string, object>();
            parameters.Keys.All(key =>
            {
                parsedParameters.Add(key, parameters[key]);
                return true;
            });

            await NavigateTo(NavigationService, path, parsedParameters, useModalNavigation);
        }

        public async Task NavigateTo(INavigationService NavigationService, string path, Dictionary<string, object> parameters, bool useModalNavigation = false)
        {
            try
            {
                // A null or an empty dictionary both navigate with null parameters; otherwise
                // every pair is copied into NavigationParameters.
                if (parameters != null && parameters.Count > 0)
                {
                    NavigationParameters navParameters = new NavigationParameters();
                    foreach (KeyValuePair<string, object> item in parameters)
                    {
                        navParameters.Add(item.Key, item.Value);
                    }
                    await NavigationService.NavigateAsync(path, navParameters, useModalNavigation);
                }
                else
                {
                    await NavigationService.NavigateAsync(path, null, useModalNavigation);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error->{0}", e.Message);
            }
        }

        public Dictionary<string, object> NavigationParamenters()
        {
            // Returns a fresh empty dictionary on each call, for a caller to fill and pass to
            // NavigateTo.
            return new Dictionary<string, object>();
        }

        public async Task GoToJoinNow(INavigationService NavigationService)
        {
            // The leading slash makes this an absolute Prism path that replaces the navigation
            // stack; there is no try here, so failures reach the caller.
            await NavigationService.NavigateAsync("/JoinNow");
        }

        public async Task NavigateFromLogin(INavigationService navigationService)
        {
            // Absolute path to the tabbed root; the tab name appended after it becomes the
            // selectedTab query value.
            string baseDeeplinkNavigation = "/HamburguerMenu/TabNavigator?selectedTab=";
            try
            {
                // An empty result routes to the Home tab. A null result or a missing "destination"
                // key throws and ends in the catch, which also routes to Home.
                var deepLinkInformation = await _appNotificationService.ReadDeeplinkNotification();
                if (deepLinkInformation.Count == 0)
                {
                    await navigationService.NavigateAsync(baseDeeplinkNavigation + "Home");
                    return;
                }
                    
                    
                switch ((string)deepLinkInformation["destination"])
                {
                    case "Offers":
                        // The "parameters" entry must be a Dictionary<string, object> or null.
                        // Without parameters the Offers tab opens; otherwise every pair is copied
                        // and OfferDetails opens modally.
                        var parameters = ((Dictionary<string, object>)deepLinkInformation["parameters"]);
                        if (parameters == null || parameters.Count == 0)
                        {
                            await navigationService.NavigateAsync(baseDeeplinkNavigation + "Offers");
                            return;
                        }

                        NavigationParameters offerParameters = new NavigationParameters();
                        foreach (KeyValuePair<string, object> item in parameters)
                        {
                            offerParameters.Add(item.Key, item.Value);
                        }
                        await navigationService.NavigateAsync("OfferDetails", offerParameters, true);


                        break;
                    case "Specialist":
                        await navigationService.NavigateAsync(baseDeeplinkNavigation + "Specialist");
                        break;
                    case "AvailableCetificates":
                        
                        await navigationService.NavigateAsync("AvailableCetificates", null, true);
                        break;
                    case "ActivitySummary":

                        // ActivitySummary and PurchaseCertsPage both open Home with a "deeplink"
                        // parameter naming the target, rather than navigating to that page
                        // directly.
                        NavigationParameters activitySummaryDeeplink = new NavigationParameters();
                        activitySummaryDeeplink.Add("deeplink", "ActivitySummary");

                        await navigationService.NavigateAsync("Home", activitySummaryDeeplink);
                        break;
                    case "ProfilePage":

                        // A relative path, so the page is pushed onto the current stack instead of
                        // resetting it.
                        await navigationService.NavigateAsync("ProfilePage");
                        break;
                    case "PurchaseCertsPage":
                        NavigationParameters certParameters = new NavigationParameters();
                        certParameters.Add("deeplink", "PurchaseCertsPage");
                        await navigationService.NavigateAsync("Home", certParameters);
                        break;
                    default:
                        await navigationService.NavigateAsync(baseDeeplinkNavigation + "Home");
                        break;
                }
            }
            catch (Exception e)
            {
                // Any failure while reading or following the deep link, including bad casts and
                // missing keys, prints the exception and opens the Home tab; an exception from
                // that navigation itself is not caught.
                Console.WriteLine(e);
                await navigationService.NavigateAsync(baseDeeplinkNavigation + "Home");
                return;
            }
           
        }
    }
}
