/*
 * Builds, in code, the visual for one gallery item in a data template and looks up static
 * resources for it. LoadDataTemplate creates a 125-unit grid cell holding a square image and a
 * small round selection badge, each bound to properties of the item. Colors and the badge icon
 * come from FindResource, which searches the elements it is passed, then parentValues, then the
 * application's resources. Each call returns a new element tree.
 */
using System.Collections.Generic;
using System.Linq;
using TalroNor.Controls;
using Xamarin.Forms;

namespace TalroNor.Views.Gallery
{
    public partial class CreateYourBeforeAndAfterPhotosContent : ContentPage
    {
        private sealed partial class cu
        {
            internal object LoadDataTemplate()
            {
                var grid = new Grid();
                NameScope.SetNameScope(grid, new Xamarin.Forms.Internals.NameScope());
                grid.BackgroundColor = (Color)FindResource("Nude4", grid);
                grid.Margin = new Thickness(1);
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(125) });

                var imageContainer = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(imageContainer, 0);
                // FindResource gets the element itself first and its ancestors after, so a key
                // defined on the nearest element wins over the same key on the grid.
                imageContainer.BackgroundColor = (Color)FindResource("Nude4", imageContainer, grid);
                imageContainer.WidthRequest = 125d;

                var image = new Image();
                image.SetBinding(Image.SourceProperty, new Binding("ImageUrl"));
                image.HorizontalOptions = LayoutOptions.Center;
                image.VerticalOptions = LayoutOptions.Start;
                image.Aspect = Aspect.AspectFill;
                image.HeightRequest = 125d;
                image.WidthRequest = 125d;
                image.Margin = new Thickness(1);
                imageContainer.Children.Add(image);
                grid.Children.Add(imageContainer);

                // The frame gets no Grid.SetColumn call, so it shares column 0 with the image. End
                // alignment and being added after the image put it in the bottom-right corner, on
                // top of the picture.
                var selectionFrame = new Frame
                {
                    CornerRadius = 10f,
                    HeightRequest = 18d,
                    WidthRequest = 18d,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.End,
                    Padding = new Thickness(0)
                };
                selectionFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundSelected"));
                selectionFrame.BorderColor = (Color)FindResource("White", selectionFrame, grid);
                selectionFrame.IsClippedToBounds = true;
                selectionFrame.Margin = new Thickness(10);

                var checkIcon = new SvgImage();
                checkIcon.ResourceId = (string)FindResource("IconCheckCircle", checkIcon, selectionFrame, grid);
                checkIcon.VerticalOptions = LayoutOptions.Center;
                checkIcon.HorizontalOptions = LayoutOptions.Center;
                // The frame's fill follows BackgroundSelected, and the check icon shows only when
                // SelectedImage is true, so both change when the item's selection changes.
                checkIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("SelectedImage"));
                selectionFrame.Content = checkIcon;
                grid.Children.Add(selectionFrame);
                return grid;
            }

            private object FindResource(string key, params object[] elements)
            {
                // The passed elements are searched before parentValues, and a null parentValues
                // counts as empty.
                foreach (var element in elements.Concat(parentValues ?? new object[0]))
                {
                    if (element is VisualElement visualElement && visualElement.Resources != null && visualElement.Resources.TryGetValue(key, out var value))
                        return value;
                }

                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                    return applicationValue;

                // This is reached when no element, parent value or application dictionary holds
                // the key, which includes when Application.Current is null.
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
