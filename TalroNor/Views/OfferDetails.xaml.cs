using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    /// <summary>An offer's name and dates, its tabs and the selected tab's content.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferDetails : ContentPage
    {
        public OfferDetails()
        {
            InitializeComponent();
        }

        /// <summary>Moves the bar under the tab selected.</summary>
        private void Tabs_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(tabs.SelectedItemIndex))
                tabs.ValidateTabStyle();
        }
    }
}
