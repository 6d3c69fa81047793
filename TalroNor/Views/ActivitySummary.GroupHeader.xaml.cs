/*
 * Builds in code the view cell for a group header: a colored stack holding a thin line, a tappable
 * row and a second thin line. The row shows a date, a name and a chevron image, all bound to
 * properties of the cell's binding context. Colors and font names are looked up by key, first in
 * the page's resources and then in the application's.
 */
using TalroNor.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    public partial class ActivitySummary : ContentPage
    {
        private ViewCell CreateGroupHeaderCell()
        {
            var header = new StackLayout
            {
                BackgroundColor = GetResource<Color>("Nude3")
            };
            Grid.SetRow(header, 0);

            header.Children.Add(new BoxView
            {
                BackgroundColor = GetResource<Color>("White"),
                HeightRequest = 1,
                Opacity = 0.8,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });

            var headerRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 50,
                Padding = new Thickness(15, 0, 15, 0)
            };

            // Only the middle row carries the tap gesture, so taps on the divider lines do
            // nothing. The command is read from the binding context's HeaderTappedCommand
            // property.
            var headerTap = new TapGestureRecognizer();
            headerTap.SetBinding(TapGestureRecognizer.CommandProperty, "HeaderTappedCommand");
            headerRow.GestureRecognizers.Add(headerTap);

            var dateLabel = new Label
            {
                FontFamily = GetResource<string>("SegmaMedium"),
                FontSize = 16,
                TextColor = GetResource<Color>("Brown"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            // Shows a two-digit month, a two-digit day and a four-digit year; each / is replaced
            // by the current culture's date separator.
            dateLabel.SetBinding(Label.TextProperty, new Binding("Date", stringFormat: "{0:MM/dd/yyyy}"));
            headerRow.Children.Add(dateLabel);

            var dateTitle = new Label
            {
                FontFamily = GetResource<string>("SegmaRegular"),
                FontSize = 15,
                TextColor = GetResource<Color>("Brown"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End
            };
            dateTitle.SetBinding(Label.TextProperty, "Name");
            headerRow.Children.Add(dateTitle);

            var chevron = new SvgImage
            {
                Margin = new Thickness(5, 0, 0, 0),
                WidthRequest = 11,
                HeightRequest = 11
            };
            // The image's resource id comes from the bound Chevron property rather than being
            // fixed.
            chevron.SetBinding(SvgImage.ResourceIdProperty, "Chevron");
            headerRow.Children.Add(chevron);

            header.Children.Add(headerRow);

            header.Children.Add(new BoxView
            {
                BackgroundColor = GetResource<Color>("TransparentGray5"),
                HeightRequest = 1,
                Opacity = 0.8,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });

            return new ViewCell { View = header };
        }

        /// <summary>
        /// Page resources win over application resources for the same key. A missing key returns
        /// default(T): null for strings and a default Color struct for colors. A value of the wrong
        /// type throws InvalidCastException.
        /// </summary>
        private T GetResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return (T)value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return (T)value;
            return default(T);
        }
    }
}
