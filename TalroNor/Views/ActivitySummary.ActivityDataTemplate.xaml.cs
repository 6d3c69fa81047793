/*
 * Builds the activity list's row template, where each cell stacks a right-aligned practice-name
 * label above a detail control, both bound by property name to the row's ActivityData item. Fonts
 * and colours come from a lookup that tries the page's resources before the application's.
 */
using TalroNor.Controls;
using TalroNor.CORE.Commons;
using TalroNor.Models;
using TalroNor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    public partial class ActivitySummary : ContentPage
    {
        private DataTemplate CreateActivityDataTemplate()
        {
            // The factory runs once per created cell, so each row gets its own label and detail
            // control.
            return new DataTemplate(() =>
            {
                var practiceNameLabel = new Label();
                practiceNameLabel.SetBinding(Label.TextProperty, nameof(ActivityData.PracticeName));
                practiceNameLabel.FontFamily = (string)FindStaticResource("SegmaRegular");
                practiceNameLabel.FontSize = 13;
                practiceNameLabel.TextColor = (Color)FindStaticResource("Slate");
                practiceNameLabel.Margin = new Thickness(15, 5, 15, 5);
                practiceNameLabel.VerticalTextAlignment = TextAlignment.Center;
                practiceNameLabel.HorizontalTextAlignment = TextAlignment.End;
                practiceNameLabel.HorizontalOptions = LayoutOptions.End;

                var layout = new StackLayout();
                layout.Children.Add(practiceNameLabel);

                var detailControl = new ActivitySummaryDetailControl();
                // The detail control receives DetailsData from the binding context of the row it
                // sits in.
                detailControl.SetBinding(ActivitySummaryDetailControl.DetailsDataProperty, nameof(ActivityData.DetailsData));
                layout.Children.Add(detailControl);

                return new ViewCell { View = layout };
            });
        }

        /// <summary>
        /// On a shared key, the page's value wins. Returns null when neither dictionary holds the
        /// key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
