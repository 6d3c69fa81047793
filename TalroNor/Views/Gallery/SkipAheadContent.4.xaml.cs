/*
 * Builds in code a fixed-size square image cell with a corner selection badge, for use as a data
 * template. The colors and icon are looked up by key, first in the page's resources and then in
 * the application's. The image source, badge color and check-mark visibility are bound to
 * properties of each item's binding context.
 */
using TalroNor.Controls;
using TalroNor.CORE.Utility;
using TalroNor.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Gallery
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SkipAheadContent : ContentPage
    {
        public SkipAheadContent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If the page has no Resources or lacks the key, the application-wide dictionary is used,
        /// and its indexer throws when the key is missing there too.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        private DataTemplate CreateImageItemTemplate()
        {
            // The factory runs once for each item view created, so every item gets its own
            // controls and repeats the resource lookups.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(1),
                    BackgroundColor = (Color)FindStaticResource("Nude4")
                };
                // The single 125-unit column matches the 125x125 holder and image, keeping each
                // cell a fixed square.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(125) });

                var imageHolder = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = (Color)FindStaticResource("Nude4"),
                    HeightRequest = 125,
                    WidthRequest = 125
                };
                Grid.SetColumn(imageHolder, 0);

                // AspectFill covers the whole 125x125 area and crops images whose shape differs.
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

                // Added to the grid after the image holder, the badge is drawn on top of it in the
                // bottom-right corner, 10 units in from the edges.
                var selectionBadge = new Frame
                {
                    CornerRadius = 10,
                    HeightRequest = 18,
                    WidthRequest = 18,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.End,
                    Padding = new Thickness(0),
                    BorderColor = (Color)FindStaticResource("White"),
                    IsClippedToBounds = true,
                    Margin = new Thickness(10)
                };
                selectionBadge.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundSelected");

                var checkIcon = new SvgImage
                {
                    ResourceId = (string)FindStaticResource("IconCheckCircle"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                // The badge color and the check mark come from separate properties, so the item
                // must keep both in step to show its selection.
                checkIcon.SetBinding(VisualElement.IsVisibleProperty, "SelectedImage");
                selectionBadge.Content = checkIcon;
                grid.Children.Add(selectionBadge);

                return grid;
            });
        }
    }
}
