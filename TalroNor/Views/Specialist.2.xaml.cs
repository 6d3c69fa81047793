/*
 * Builds the specialist page from its XAML markup, keeps references to its named layout elements,
 * and supplies a row template for a list of names. The named-element lookups depend on the visual
 * tree that the XAML load creates, so the load has to run before them. The row template gets its
 * icon, font and colour from FindResource. FindResource checks the page's own resources before the
 * application-wide ones, so a page entry overrides an application entry with the same key.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    public partial class Specialist : global::TalroNor.CustomRenders.DarkModeRender 
    {
        /// <summary>
        /// Loads the XAML tree first, then looks up each named element in it and stores it in the
        /// matching field, so code that uses these fields must run after this method.
        /// </summary>
        private void __InitComponentRuntime()
        {
            #line hidden
            #line 1 "Views\\Specialist.xaml"
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::TalroNor.Views.Specialist));

            #line default
            #line hidden
            #line 9 "Views\\Specialist.xaml"
            SpecialistView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::TalroNor.CustomRenders.DarkModeRender>(this, "SpecialistView");
            #line 12 "Views\\Specialist.xaml"
            MainContainerStckLy = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "MainContainerStckLy");
            #line 18 "Views\\Specialist.xaml"
            ListName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "ListName");
            #line 38 "Views\\Specialist.xaml"
            SpecialistsListView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "SpecialistsListView");
            #line 78 "Views\\Specialist.xaml"
            SearchSpecialistGrd = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "SearchSpecialistGrd");
            #line 140 "Views\\Specialist.xaml"
            AdvSeachButtonStckLy = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "AdvSeachButtonStckLy");
            #line 182 "Views\\Specialist.xaml"
            AdvSearchContainer = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "AdvSearchContainer");
            #line default
        }

        private DataTemplate CreateNameItemTemplate()
        {
            // The factory lambda runs once for each cell the list creates, so every row gets its
            // own grid, icon and label instead of sharing views.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    HeightRequest = 45d,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Both columns are sized to their content, so the label starts right after the
                // icon column, whose width is the icon's 25 plus 10 padding on each side.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var icon = new global::TalroNor.Controls.SvgImage();
                Grid.SetColumn(icon, 0);
                // The cast requires the resource under this key to be a string and fails if it
                // holds another type.
                icon.ResourceId = (string)FindResource("IconPersonOutline");
                icon.SetValue(Layout.PaddingProperty, new Thickness(10d, 0d));
                icon.VerticalOptions = LayoutOptions.CenterAndExpand;
                icon.HorizontalOptions = LayoutOptions.CenterAndExpand;
                icon.WidthRequest = 25d;
                icon.HeightRequest = 25d;
                grid.Children.Add(icon);

                var nameLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontFamily = (string)FindResource("SegmaRegular"),
                    TextColor = (Color)FindResource("Slate"),
                    FontSize = 15d
                };
                Grid.SetColumn(nameLabel, 1);
                // The "." path binds the label text to the row's whole item, not to a property of
                // that item.
                nameLabel.SetBinding(Label.TextProperty, ".");
                grid.Children.Add(nameLabel);

                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// Checks the page's resources first and uses the application resources only as a fallback;
        /// the application indexer throws if the key is missing there too.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
