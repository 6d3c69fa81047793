/*
 * Builds a popup page that places one message view, picked by size, inside
 * MainPopupContainerStckLy from the XAML. The caller's title, message, button text, image and
 * action go straight to that view. The page itself only decides whether the back button is
 * swallowed and, when there is no button text, closes itself after two seconds.
 */
using TalroNor.CORE.Enums;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenericMessagePopup : PopupPage
    {
        /// <summary>
        /// Returned from OnBackButtonPressed. True keeps the popup open when back is pressed, and
        /// false lets the back press close it.
        /// </summary>
        private bool isBackAllowed { get; set; }

        /// <summary>
        /// Always uses the normal layout and never closes itself, even when the button text is
        /// empty.
        /// </summary>
        public GenericMessagePopup(string title, string message, string buttonText, string imageSource,
                                   Action action, bool isPersistableOnBackButtonPressed)
        {
            // Must run first, since it creates MainPopupContainerStckLy from the XAML.
            InitializeComponent();

            var NormalPopup = new NormalGenericPopup(title,
                                                     message,
                                                     buttonText,
                                                     imageSource,
                                                     action);

            MainPopupContainerStckLy.Children.Add(NormalPopup);

            isBackAllowed = isPersistableOnBackButtonPressed;
        }

        public GenericMessagePopup(string title, string message, string buttonText, string imageSource,
                                   PopupMessageSize size, Action action, bool isPersistableOnBackButtonPressed)
        {
            InitializeComponent();

            // A size other than NORMAL or THIN adds no view, which leaves the page empty.
            if (size == PopupMessageSize.NORMAL)
            {
                var NormalPopup = new NormalGenericPopup(title,
                                                         message,
                                                         buttonText,
                                                         imageSource,
                                                         action);

                MainPopupContainerStckLy.Children.Add(NormalPopup);
            }
            else if (size == PopupMessageSize.THIN)
            {
                var SmallPopup = new SmallGenericPopupView(title,
                                                        message,
                                                        buttonText,
                                                        imageSource,
                                                        action);

                MainPopupContainerStckLy.Children.Add(SmallPopup);
            }
            // With no button to tap, a background task waits 2000 ms and then pops whichever popup
            // is on top of the PopupNavigation stack at that moment.
            if (string.IsNullOrEmpty(buttonText))
            {
                Task.Run(async () =>
                {
                    await Task.Delay(2000);
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();


                });
            }
            isBackAllowed = isPersistableOnBackButtonPressed;
        }

        protected override bool OnBackButtonPressed()
        {
            return isBackAllowed;
            
        }

    }
}
