/*
 * Builds one tab per ItemsSource entry, each a vertical pair of a title label and a bar, whose
 * text colour, font size and bar colour stay bound to this control's properties. Tapping a title
 * writes its index into SelectedItemIndex. The index has no change callback, so ValidateTabStyle
 * must run before the bar moves. Tabs are rebuilt only when ItemsSource is replaced, not when
 * items inside the list change.
 */
using System.Collections;
using Xamarin.Forms;

namespace TalroNor.Controls.Tabbar
{
    /// <summary>
    /// A row of tabs, one per ItemsSource title; tapping a tab sets SelectedItemIndex, and
    /// ValidateTabStyle shows the bar under the selected tab.
    /// </summary>
    public class TabBarAbsolute : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(TabBarAbsolute),
            propertyChanged: (b, o, n) => ((TabBarAbsolute)b).CreateTabs());
        /// <summary>
        /// Default 0 selects the first tab; an index outside the tabs shows no bar at all. Two-way,
        /// so a tap reaches the bound value.
        /// </summary>
        public static readonly BindableProperty SelectedItemIndexProperty = BindableProperty.Create(nameof(SelectedItemIndex), typeof(int), typeof(TabBarAbsolute), 0, BindingMode.TwoWay);
        public static readonly BindableProperty BarColorProperty = BindableProperty.Create(nameof(BarColor), typeof(Color), typeof(TabBarAbsolute), Color.Default);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TabBarAbsolute), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(TabBarAbsolute), 14d);

        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int SelectedItemIndex { get => (int)GetValue(SelectedItemIndexProperty); set => SetValue(SelectedItemIndexProperty, value); }
        public Color BarColor { get => (Color)GetValue(BarColorProperty); set => SetValue(BarColorProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }

        public TabBarAbsolute()
        {
            // Horizontal with no spacing, so the tab columns sit edge to edge.
            Orientation = StackOrientation.Horizontal;
            Spacing = 0;
        }

        private void CreateTabs()
        {
            Children.Clear();
            // A null ItemsSource yields no tabs.
            for (var i = 0; i < (ItemsSource?.Count ?? 0); i++)
            {
                // A per-pass copy, so each tap command captures its own index rather than the
                // loop's final value.
                var index = i;
                // A null item gives a null title; any other item shows its ToString.
                var title = new Label { Text = ItemsSource[i]?.ToString(), HorizontalTextAlignment = TextAlignment.Center, Padding = 10 };
                title.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
                title.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
                title.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => SelectedItemIndex = index) });
                // Three units high; only its visibility changes with selection.
                var bar = new BoxView { HeightRequest = 3 };
                bar.SetBinding(BoxView.ColorProperty, new Binding(nameof(BarColor), source: this));
                // FillAndExpand lets the tabs share the row's width.
                Children.Add(new StackLayout { Spacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand, Children = { title, bar } });
            }
            // Applies the current index at once, so a fresh set of tabs starts with the right bar
            // showing.
            ValidateTabStyle();
        }

        /// <summary>
        /// Relies on each child being a StackLayout with the bar second, as CreateTabs builds it;
        /// e.g. with three tabs and index 1, only the middle bar shows.
        /// </summary>
        public void ValidateTabStyle()
        {
            for (var i = 0; i < Children.Count; i++)
                ((StackLayout)Children[i]).Children[1].IsVisible = i == SelectedItemIndex;
        }
    }
}
