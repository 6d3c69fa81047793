/*
 * Code-behind for a resource dictionary whose XAML markup is compiled at build time.
 */
using TalroNor.Controls;
using TalroNor.CustomRenders;
using FFImageLoading.Forms;
using PanCardView.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProfileHeaderPageBottomTabBar : ResourceDictionary
	{
		public ProfileHeaderPageBottomTabBar()
		{
			// Loads the compiled XAML, which fills this dictionary with its resources.
			InitializeComponent();
		}
	}
}
