/*
 * Code-behind for a Xamarin.Forms page whose constructor loads the layout compiled from its XAML
 * markup.
 */
using SkiaSharp.Views.Forms;
using SkiaSharp;
using TalroNor.Controls.Tabbar;
using TalroNor.ViewModels;
using TalroNor.ViewModels.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvailableCetificates : ContentPage
    {
        public AvailableCetificates()
        {
            // Builds the controls declared in the XAML; named elements stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
