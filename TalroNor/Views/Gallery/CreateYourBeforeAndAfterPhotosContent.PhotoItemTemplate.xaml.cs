/*
 * Builds the data template for one photo cell: a 125-unit-wide grid holding a centred image bound
 * to ImageUrl, plus a small round badge in its bottom-right corner. The badge colour comes from
 * BackgroundSelected, and its check icon shows only when SelectedImage is true. Colours and the
 * icon id are looked up by key through GetResource.
 */
using TalroNor.Controls;
using Xamarin.Forms;

namespace TalroNor.Views.Gallery
{
    public partial class CreateYourBeforeAndAfterPhotosContent : ContentPage
    {
        private DataTemplate CreatePhotoItemTemplate()
        {
            // The factory lambda runs once for each cell created, so every item gets its own
            // controls rather than shared instances.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    BackgroundColor = GetResource<Color>("Nude4"),
                    Margin = new Thickness(1)
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(125) });

                var photoLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = GetResource<Color>("Nude4"),
                    WidthRequest = 125
                };
                Grid.SetColumn(photoLayout, 0);

                var photo = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 125,
                    WidthRequest = 125,
                    Margin = new Thickness(1)
                };
                photo.SetBinding(Image.SourceProperty, new Binding("ImageUrl"));
                photoLayout.Children.Add(photo);
                grid.Children.Add(photoLayout);

                // The badge shares the grid's single column and is aligned to End on both axes, so
                // it sits over the photo's bottom-right corner; an 18-unit square with corner
                // radius 10 draws as a circle.
                var selectionBadge = new Frame
                {
                    CornerRadius = 10,
                    HeightRequest = 18,
                    WidthRequest = 18,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.End,
                    Padding = new Thickness(0),
                    BorderColor = GetResource<Color>("White"),
                    IsClippedToBounds = true,
                    Margin = new Thickness(10)
                };
                selectionBadge.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundSelected"));

                var checkIcon = new SvgImage
                {
                    ResourceId = GetResource<string>("IconCheckCircle"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                // IsVisible expects a bool, so SelectedImage must resolve to a boolean for the
                // icon to toggle.
                checkIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("SelectedImage"));
                selectionBadge.Content = checkIcon;
                grid.Children.Add(selectionBadge);

                return grid;
            });
        }

        /// <summary>
        /// Page-level keys win over application keys with the same name; a missing key yields
        /// default(T), such as a default Color or a null string, and a value of another type throws
        /// at the cast.
        /// </summary>
        private T GetResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return (T)value;
            return default(T);
        }
    }
}
