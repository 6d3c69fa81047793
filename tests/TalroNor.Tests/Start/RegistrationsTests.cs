using Prism.Navigation;
using Xunit;

namespace TalroNor.Tests.Start
{
    public class RegistrationsTests
    {
        /// <summary>Every page registered for navigation opens (as the root; the frame pages with a
        /// page inside) without the navigation failing or the app crashing.</summary>
        [Fact]
        public void Every_registered_page_opens()
        {
            var phone = Phone.Open();
            try
            {
                foreach (var name in PageNavigationRegistry.Names)
                {
                    var path = name == "HamburguerMenu" ? "/HamburguerMenu/TabNavigator"
                             : name == "CustomNavigationPage" ? "/CustomNavigationPage/Landing" : "/" + name;
                    phone.Ui.Invoke(() => new PageNavigationService().NavigateAsync(path));
                    var screen = phone.Run("show");
                    Assert.DoesNotContain("! navigation", screen);
                    Assert.DoesNotContain("! the app crashed", screen);
                    Assert.Contains("== Page", screen);
                }
            }
            finally { phone.Stop(); }
        }
    }
}
