/*
 * Builds the cell template for a list of specialists, where each row is a grid with a person icon
 * in the first column and a label showing the item in the second. Styling values are looked up on
 * the page first, then on the application.
 */
using TalroNor.Controls;
using TalroNor.CustomRenders;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
	public partial class Specialist : DarkModeRender
	{
		private DataTemplate CreateSpecialistItemTemplate ()
		{
			// The factory runs once for each cell created, so every row gets its own grid, icon
			// and label.
			return new DataTemplate (() =>
			{
				var grid = new Grid
				{
					HeightRequest = 45d,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

				var icon = new SvgImage
				{
					ResourceId = (string)FindResource ("IconPersonOutline"),
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					WidthRequest = 25d,
					HeightRequest = 25d
				};
				icon.SetValue (Xamarin.Forms.Layout.PaddingProperty, new Thickness (10d, 0d));
				Grid.SetColumn (icon, 0);
				grid.Children.Add (icon);

				var name = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Start,
					FontFamily = (string)FindResource ("SegmaMedium"),
					TextColor = (Color)FindResource ("Slate"),
					FontSize = 12d
				};
				Grid.SetColumn (name, 1);
				// The path "." binds the label to the whole list item rather than to one of its
				// properties.
				name.SetBinding (Label.TextProperty, ".");
				grid.Children.Add (name);

				return new ViewCell { View = grid };
			});
		}

		private object FindResource (string key)
		{
			// A page-level entry hides an application-level one with the same key; a key found in
			// neither dictionary fails at the indexer.
			if (Resources != null && Resources.TryGetValue (key, out var value))
				return value;
			return Application.Current.Resources[key];
		}
	}
}
