/*
 * Builds a card whose image and three labels take the constructor's arguments; a null, empty or
 * whitespace argument leaves that element as the XAML markup defines it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HIWCard : ContentView
	{
		public HIWCard(string imageSource, string orderNumber, string headerText, string bodyText)
		{
			// Creates the named elements from the XAML, so it must run before the assignments
			// below.
			InitializeComponent();

			if (!string.IsNullOrWhiteSpace(imageSource))
				MainImage.Source = imageSource;

			if (!string.IsNullOrWhiteSpace(orderNumber))
				OrderLabel.Text = orderNumber;

			if (!string.IsNullOrWhiteSpace(headerText))
				HeaderLabel.Text = headerText;

			if (!string.IsNullOrWhiteSpace(bodyText))
				BodyLabel.Text = bodyText;
		}
	}
}
