/*
 * Code-behind for a ContentView whose markup is compiled from XAML; the constructor does nothing
 * except load that markup.
 */
using TalroNor.Controls;
using TalroNor.TriggerActions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BottomTabBar : ContentView
	{
		#region Constructors

		public BottomTabBar()
		{
            // Without this call, none of the children declared in the XAML are built.
            InitializeComponent();
		}

		#endregion
    }
}
