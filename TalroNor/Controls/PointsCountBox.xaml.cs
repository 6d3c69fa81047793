/*
 * Code-behind for a Xamarin.Forms view whose layout is declared in XAML and compiled at build
 * time.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [DesignTimeVisible(true)]
    public partial class PointsCountBox : ContentView
    {
        public PointsCountBox()
        {
            // Builds the XAML-declared children; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
