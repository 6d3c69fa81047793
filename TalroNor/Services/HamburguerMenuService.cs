/*
 * Produces the fixed side-menu entries in display order: eight primary items followed by ten
 * secondary items. Each entry has a key, a localized title from TextResources and an icon path
 * that may be empty. The two private builders differ only in styling. Primary entries get bold
 * text, size "14", height "41" and a #FFFFFF background; secondary entries get no bold, size "13",
 * height "33" and a #F8F6F2 background.
 */
using MenuItem = TalroNor.CORE.Models.HamburguerMenu.MenuItem;
using TalroNor.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using TalroNor.Resources;

namespace TalroNor.Services
{
    public class HamburguerMenuService : IHamburguerMenuService
    {


        /// <summary>
        /// Wraps an already built list in a completed task, so awaiting it never waits. Keys are
        /// kept exactly as written, mixing page names and lowercase identifiers. PurchaseCertsPage
        /// is the only entry that carries an embedded icon path; the rest pass string.Empty.
        /// </summary>
        public async Task<List<MenuItem>> FillMenu()
        {
            return await Task.FromResult(new List<MenuItem>()
            {
                AddPrimaryMenuItem("Home", TextResources.Home, string.Empty),
                AddPrimaryMenuItem("Offers", TextResources.Offers, string.Empty),
                AddPrimaryMenuItem("Rewards", TextResources.Rewards, string.Empty),
                AddPrimaryMenuItem("Specialist", TextResources.Specialist, string.Empty),
                AddPrimaryMenuItem("GalleryPage", TextResources.Gallery, string.Empty),
                AddPrimaryMenuItem("ProfilePage", TextResources.Profile, string.Empty),
                AddPrimaryMenuItem("PurchaseCertsPage", TextResources.BuyCertificates, "TalroNor.Images.Icons.BuyCerts.cart.svg"),
                AddPrimaryMenuItem("Inbox", TextResources.Inbox, string.Empty),

                AddSecondaryMenuItem("legal", TextResources.Legal, string.Empty),
                AddSecondaryMenuItem("FAQPage", TextResources.Faq, string.Empty),
                AddSecondaryMenuItem("HIWPage", TextResources.HowAspireWorks, string.Empty),
                AddSecondaryMenuItem("contactus", TextResources.ContactUs, string.Empty),
                AddSecondaryMenuItem("TermsAndConditionsPage", TextResources.TermsAndConditions, string.Empty),
                AddSecondaryMenuItem("about", TextResources.AboutFenvenor, string.Empty),
                AddSecondaryMenuItem("contactFenvenor", TextResources.ContactFenvenor, string.Empty),
                AddSecondaryMenuItem("PrescribingPage", TextResources.PrescribingInformationMenu, string.Empty),
                AddSecondaryMenuItem("ISIPage", TextResources.ImportantSafetyInfo, string.Empty),
                AddSecondaryMenuItem("SignOut", TextResources.SignOut, string.Empty),
            });
           
        }


        /// <summary>
        /// Every style value except the font attribute is a string, so height "41", size "14" and
        /// spacing "0.5" reach the menu item as text, not numbers.
        /// </summary>
        private MenuItem AddPrimaryMenuItem(string key, string title, string icon)
        {
            var menuItem = new MenuItem()
            {
                Icon = icon,
                Key = key,
                Title = title,
                ItemTextColor = "#6B7074",
                ItemBackgroundColor = "#FFFFFF",
                ItemFontAttribute = FontAttributes.Bold,
                ItemFontFamily = "SegmaSemiBold",
                ItemFontSize = "14",
                ItemHeight = "41",
                ItemCharacterSpacing = "0.5",
            };

            return menuItem;
        }

        /// <summary>
        /// Sets the same fields as the primary builder with smaller values, height "33", size "13"
        /// and spacing "0.0", and FontAttributes.None in place of bold. As a result, the secondary
        /// rows that follow the primary ones in the list render shorter and unbolded.
        /// </summary>
        private MenuItem AddSecondaryMenuItem(string key, string title, string icon)
        {
            var menuItem = new MenuItem()
            {
                Icon = icon,
                Key = key,
                Title = title,
                ItemBackgroundColor = "#F8F6F2",
                ItemFontAttribute = FontAttributes.None,
                ItemFontFamily = "SegmaMedium",
                ItemFontSize = "13",
                ItemTextColor = "#484A52",
                ItemHeight = "33",
                ItemCharacterSpacing = "0.0",
            };

            return menuItem;
        }

    }
}
