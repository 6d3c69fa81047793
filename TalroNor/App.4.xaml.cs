/*
 * Builds a radio button's control template in code: a borderless, shadowless Frame holds a
 * two-column Grid, with an indicator of two stacked ellipses on the left and a ContentPresenter
 * for the button's own content on the right. A Checked/Unchecked visual state group on the frame
 * shows or hides the inner bullet through its opacity. The group finds the bullet through a name
 * scope attached to the frame. Colors and brushes come from the application's resource dictionary
 * by key.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Shapes;

namespace TalroNor
{
    public partial class App
    {        
        private sealed partial class RadioButtonTemplate
        {
            internal object LoadDataTemplate()
            {
                var frame = new Frame
                {
                    BorderColor = FindResource<Color>("TransparentColor"),
                    BackgroundColor = FindResource<Color>("TransparentColor"),
                    HasShadow = false,
                    Padding = new Thickness(0)
                };

                // Setters find their TargetName through this scope, so it sits on the frame, which
                // also carries the visual state groups.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(frame, nameScope);

                // Checked sets the bullet's opacity to 1 and Unchecked sets it to 0, hiding the
                // bullet while the ring stays visible.
                var checkedState = new VisualState { Name = "Checked" };
                checkedState.Setters.Add(new Setter
                {
                    TargetName = "bullet",
                    Property = VisualElement.OpacityProperty,
                    Value = 1d
                });

                var uncheckedState = new VisualState { Name = "Unchecked" };
                uncheckedState.Setters.Add(new Setter
                {
                    TargetName = "bullet",
                    Property = VisualElement.OpacityProperty,
                    Value = 0d
                });

                var checkedStates = new VisualStateGroup { Name = "CheckedStates" };
                checkedStates.States.Add(checkedState);
                checkedStates.States.Add(uncheckedState);

                var groups = new VisualStateGroupList();
                groups.Add(checkedStates);
                VisualStateManager.SetVisualStateGroups(frame, groups);

                // The 18-unit ring sits under the 10-unit bullet, because the ring is added to the
                // indicator first and later Grid children draw on top.
                var ring = new Ellipse
                {
                    Stroke = FindResource<Brush>("InactiveGrayBrush"),
                    Fill = FindResource<Brush>("TransparentBrush"),
                    WidthRequest = 18,
                    HeightRequest = 18,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };

                var bullet = new Ellipse
                {
                    StyleId = "bullet",
                    Stroke = FindResource<Brush>("InactiveGrayBrush"),
                    Fill = FindResource<Brush>("PrimaryBlueBrush"),
                    WidthRequest = 10,
                    HeightRequest = 10,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // This registers the bullet under the same "bullet" name the setters target, so
                // the state changes can reach it.
                nameScope.RegisterName("bullet", bullet);

                var indicator = new Grid
                {
                    WidthRequest = 20,
                    HeightRequest = 20,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(indicator, 0);
                indicator.Children.Add(ring);
                indicator.Children.Add(bullet);

                var presenter = new ContentPresenter();
                Grid.SetColumn(presenter, 1);

                // Column 0 is fixed at 20 to fit the 20x20 indicator, and column 1 sizes to the
                // presented content.
                var layout = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = new GridLength(20) },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                layout.Children.Add(indicator);
                layout.Children.Add(presenter);

                frame.Content = layout;
                return frame;
            }

            /// <summary>
            /// The value is cast straight to T, so a value of another type makes the cast throw.
            /// </summary>
            static T FindResource<T>(string key)
            {
                return (T)Application.Current.Resources[key];
            }
        }
    }
}
