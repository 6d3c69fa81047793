/*
 * Turns a bound how-it-works entry into a card view or a section view and installs it as this
 * control's content. Setting EntryItem triggers RenderView, which picks a renderer by the entry's
 * Type. Sections also get a button action built from NavigationService, which is read only at that
 * moment, so it should be assigned before EntryItem.
 */
using System.Collections.Generic;
using TalroNor.CORE.Models.Contentful;
using TalroNor.Helpers;
using Prism.Navigation;
using Xamarin.Forms;

namespace TalroNor.Controls
{
    public class HIWViewControl : ContentView
    {
        public HIWViewControl()
        {
        }

        public HowItWorksDTO EntryItem
        {
            get => (HowItWorksDTO)this.GetValue(EntryItemProperty);
            set => this.SetValue(EntryItemProperty, value);
        }

        public INavigationService NavigationService
        {
            get => (INavigationService)this.GetValue(NavigationServiceProperty);
            set => this.SetValue(NavigationServiceProperty, value);
        }

        public static readonly BindableProperty EntryItemProperty = BindableProperty.Create(nameof(EntryItem), typeof(HowItWorksDTO), typeof(HIWViewControl), propertyChanged: RenderView);

        public static readonly BindableProperty NavigationServiceProperty = BindableProperty
            .Create(nameof(NavigationService), typeof(INavigationService), typeof(HIWViewControl));

        private static void RenderView(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = bindable as HIWViewControl;
            if (control?.EntryItem != null)
            {
                // An unrecognised Type leaves this empty view as the content, replacing whatever
                // was shown before.
                ContentView content = new ContentView();
                switch (control.EntryItem.Type)
                {
                    case "card":
                        content = RenderCard(control.EntryItem);
                        break;
                    case "section":
                        content = RenderSection(control.EntryItem, control.NavigationService);
                        break;
                }

                control.Content = content;
            }
        }

        private static ContentView RenderCard(HowItWorksDTO entry)
        {
            string image = string.Empty;

            string mobileImage = entry?.MobileImage?.File?.Url;
            if (mobileImage != null)
            {
                image = "https:" + mobileImage;
            }
            else
            {
                string desktopImage = entry?.Image?.File?.Url;
                if (desktopImage != null)
                {
                    image = "https:" + desktopImage;
                }
            }

            Dictionary<string, string> card = ContentfulHelper.DocumentToStringConverter(entry.Body.Content);
            // A missing DocumentBody key gives an empty body rather than an exception from the
            // indexer.
            string documentBody = card.ContainsKey("DocumentBody") ? card["DocumentBody"] : string.Empty;
            var hiwCard = new HIWCard(image, entry.Order.ToString(), entry.Header, documentBody);
            return hiwCard;
        }

        private static ContentView RenderSection(HowItWorksDTO entry, INavigationService navigationService)
        {
            Dictionary<string, string> section = ContentfulHelper.DocumentToStringConverter(entry.Body.Content);
            string documentBody = section.ContainsKey("DocumentBody") ? section["DocumentBody"] : string.Empty;
            // ToUpper on a null ButtonText stays null, which HIWSection treats as a hidden button.
            var hiwSection = new HIWSection(entry.Header, documentBody, entry.ButtonText?.ToUpper(), GetButtonAction(entry.MobileButtonLink, navigationService));
            return hiwSection;
        }

        private static System.Action GetButtonAction(string path, INavigationService navigationService)
        {
            System.Action result = null;
            // Only this exact string gives an action. Any other link, including null, returns
            // null, so HIWSection attaches no click handler.
            if (path == "FIND YOUR SPECIALIST")
            {
                // The async lambda becomes a fire-and-forget Action. It first pops the current
                // page, then navigates to the tab navigator with the Specialist tab selected.
                result = async () =>
                {
                    await navigationService.GoBackAsync();
                    await navigationService.NavigateAsync("/HamburguerMenu/TabNavigator?selectedTab=Specialist");
                };
            }

            return result;
        }
    }
}
