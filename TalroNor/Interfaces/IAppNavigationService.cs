/*
 * Navigation helpers take the caller's Prism INavigationService as an argument instead of holding
 * one, so one implementation can serve any view model.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Navigation;

namespace TalroNor.Interfaces
{
    public interface IAppNavigationService
    {
        Task GoBack(INavigationService NavigationService);

        Task NavigateTo(INavigationService NavigationService, string path, bool useModalNavigation = false);

        /// <summary>
        /// The two parameter overloads differ only in value type: strings or arbitrary objects.
        /// </summary>
        Task NavigateTo(INavigationService NavigationService, string path, Dictionary<string, string> parameters, bool useModalNavigation = false);

        Task NavigateTo(INavigationService NavigationService, string path, Dictionary<string, object> parameters, bool useModalNavigation = false);

        /// <summary>
        /// Returns the same dictionary type that the object overload accepts.
        /// </summary>
        Dictionary<string, object> NavigationParamenters();

        Task GoToJoinNow(INavigationService NavigationService);

        Task NavigateFromLogin(INavigationService navigationService);
    }
}
