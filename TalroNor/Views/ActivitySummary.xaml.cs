/*
 * Shows grouped activity summaries and keeps the page in place. The constructor sets the list's
 * header and item templates. When an ActivitySummaryViewModel becomes the binding context, the
 * page subscribes to its details-loaded event and scrolls the list to the loaded group.
 */
using TalroNor.Models;
using TalroNor.Resources;
using TalroNor.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivitySummary : ContentPage
    {
        ActivitySummaryViewModel vm;
        public ActivitySummary()
        {
            InitializeComponent();
            ActivitySummaryList.GroupHeaderTemplate = new DataTemplate(CreateGroupHeaderCell);
            ActivitySummaryList.ItemTemplate = CreateActivityDataTemplate();
#pragma warning disable CS0618 // Type or member is obsolete
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
#pragma warning restore CS0618 // Type or member is obsolete
            
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A BindingContext of another type makes this cast throw, while null passes through
            // and is skipped below.
            vm = (ActivitySummaryViewModel)BindingContext;

            if (vm != null)
            {
                // Removing before adding keeps a single subscription when the same view model is
                // assigned again.
                vm.OnActivityDetailsLoaded -= OnActivityDetailsLoaded;
                vm.OnActivityDetailsLoaded += OnActivityDetailsLoaded;
            }
        }

        void OnActivityDetailsLoaded(ActivityGroup item)
        {
            // Null or empty groups are skipped because item[0] needs at least one element.
            if (item != null && item.Count > 0)
                ActivitySummaryList?.ScrollTo(item[0], item, ScrollToPosition.End, true);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page is not popped.
            return true;
        }
    }
}
