using Xamarin.Forms;

namespace TalroNor.Controls
{
    /// <summary>
    /// A row with one indicator per item of the carousel set as BindingContext, each made from
    /// ItemTemplate.
    /// </summary>
    public class OffersCarouselIndicators : StackLayout
    {
        public OffersCarouselIndicators()
        {
            Orientation = StackOrientation.Horizontal;
            this.SetBinding(BindableLayout.ItemsSourceProperty, nameof(ItemsView.ItemsSource));
        }

        public DataTemplate ItemTemplate
        {
            get => BindableLayout.GetItemTemplate(this);
            set => BindableLayout.SetItemTemplate(this, value);
        }
    }
}
