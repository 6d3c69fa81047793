/*
 * Shows a popup page holding one two-button message view. The ok and cancel texts and actions pass
 * unchanged to NormalGenericPopupTwoButtons, which the constructor adds to
 * MainPopupContainerStckLy.
 */
using TalroNor.Views.Popups.Generic;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Popups
{
    public partial class GenericMessagePopupTwoButtons : PopupPage
    {
        public GenericMessagePopupTwoButtons(string title, string message, string okText, string cancelText, string imageSource,
                                   Action okAction, Action cancelAction)
        {
            // Creates MainPopupContainerStckLy from the XAML, so it has to come before the Add
            // below. Back-button handling stays at the PopupPage default.
            InitializeComponent();

            var NormalPopup = new NormalGenericPopupTwoButtons(title,
                                                     message,
                                                     okText,
                                                     cancelText,
                                                     imageSource,
                                                     okAction,
                                                     cancelAction);

            MainPopupContainerStckLy.Children.Add(NormalPopup);
        }
    }
}
