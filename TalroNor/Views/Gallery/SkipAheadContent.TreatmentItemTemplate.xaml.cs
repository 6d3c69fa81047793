/*
 * Builds the item template for treatment images in code: each item is a 125-unit square that shows
 * its bound image, with a small round badge in the bottom-right corner holding a check icon.
 * Colours and the icon id come from FindResource, which checks the page's resources before the
 * application's. Each item must expose ImageUrl, BackgroundSelected and SelectedImage for the
 * bindings to resolve.
 */
using TalroNor.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Gallery
{
    public partial class SkipAheadContent : ContentPage
    {
        private DataTemplate CreateTreatmentItemTemplate()
        {
            // The factory runs once for each item that is shown, so every item gets its own
            // controls and its bindings resolve against that item's BindingContext.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(1),
                    BackgroundColor = (Color)FindResource("Nude4")
                };
                // One fixed column matches the 125-unit image; the badge is also placed in column
                // 0, so it sits on top of the image instead of beside it.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(125) });

                var imageHolder = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = (Color)FindResource("Nude4"),
                    HeightRequest = 125,
                    WidthRequest = 125
                };
                Grid.SetColumn(imageHolder, 0);

                var image = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 125,
                    WidthRequest = 125,
                    Margin = new Thickness(0)
                };
                image.SetBinding(Image.SourceProperty, "ImageUrl");
                imageHolder.Children.Add(image);
                grid.Children.Add(imageHolder);

                var badge = new Frame
                {
                    CornerRadius = 10,
                    HeightRequest = 18,
                    WidthRequest = 18,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.End,
                    Padding = new Thickness(0),
                    BorderColor = (Color)FindResource("White"),
                    IsClippedToBounds = true,
                    Margin = new Thickness(10)
                };
                // The badge's fill follows the item's BackgroundSelected; a CornerRadius of 10 is
                // at least half the 18-unit size (9), so the frame renders as a circle.
                badge.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundSelected");

                var checkIcon = new SvgImage
                {
                    ResourceId = (string)FindResource("IconCheckCircle"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                // The icon shows only while the item's SelectedImage is true, leaving just the
                // coloured circle otherwise.
                checkIcon.SetBinding(VisualElement.IsVisibleProperty, "SelectedImage");
                badge.Content = checkIcon;
                grid.Children.Add(badge);

                return grid;
            });
        }

        /// <summary>
        /// A key in the page's resources wins over the same key at application level; a key found
        /// in neither makes the application dictionary's indexer throw.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
