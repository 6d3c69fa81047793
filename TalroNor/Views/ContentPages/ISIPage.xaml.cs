/*
 * Builds the page's rich-text content from its view model when other code invokes the static
 * action, and blocks the hardware back button. Loading waits for that call rather than running at
 * construction.
 */
using TalroNor.Helpers;
using TalroNor.ViewModels.ContentPages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.ContentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ISIPage : ContentPage
    {
        /// <summary>
        /// Each constructor overwrites this, so it reaches only the most recently created page.
        /// </summary>
        public static Action OnResponseRetrievedAction { get; set; }
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ISIPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            OnResponseRetrievedAction = new Action(LoadIsi);
        }

        private void LoadIsi()
        {
            
            // A null context skips loading; a context of another type makes the cast throw.
            var vm = (ISIViewModel)BindingContext;
            if(vm != null)
            {
                foreach (var isi in vm.Content)
                {
                    // Children are appended without clearing, so each invocation adds another
                    // copy.
                    ISIMainContainer.Children.Add(ContentfulHelper.DocumentToRichTextConverter(isi.Content.Content));
                }
            }
        }

        #endregion

        #region Overridable Members
        protected override bool OnBackButtonPressed()
        {
            // True marks the press as handled, so no back navigation happens.
            return true;
        }

        #endregion
    }
}
