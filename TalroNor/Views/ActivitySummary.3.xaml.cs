/*
 * Waits for the view model's loaded message, then formats both date pickers, shifts the summary up
 * by the status bar height, keeps the two date grids at half the container width each, and ends
 * the list's refresh.
 */
using TalroNor.Common.Messages;
using TalroNor.Common.Resources;
using TalroNor.Common.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivitySummary : ContentPage
    {
        public ActivitySummary()
        {
            InitializeComponent();

            MessagingCenter.Subscribe<ActivitySummaryViewModel>(this, MessagingServiceConstants.ActivitySummaryLoadedMessage, (sender) =>
            {
                StartDatePckr.Format = Strings.DatePickerFormat;
                EndDatePckr.Format = Strings.DatePickerFormat;

                ActivityPointsSummary.Padding = new Thickness(0, -Helpers.iOSHelper.StatusBarHeight, 0, 0);

                // Splits the width evenly, so a 320-wide container gives each grid 160.
                DatePickerContainerGrd.SizeChanged += (_sender, e) =>
                {
                    StartDateGrd.WidthRequest = (DatePickerContainerGrd.Width / 2.0);
                    EndDateGrd.WidthRequest = (DatePickerContainerGrd.Width / 2.0);
                };

                // Skipped when the list is null.
                ActivitySummaryList?.EndRefresh();
            });
        }
    }
}
