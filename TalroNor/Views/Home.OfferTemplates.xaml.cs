/*
 * Builds the offer item templates for this page: an image tile per offer that sends taps to the
 * page-level select command with the offer itself, and a blank layout.
 */
using TalroNor.CORE.Base;
using TalroNor.ViewModels;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace TalroNor.Views
{
    public partial class Home : ContentPage
    {
        private DataTemplate CreateOfferTileTemplate()
        {
            return new DataTemplate(() =>
            {
                var tile = new CachedImage();
                tile.SetBinding(CachedImage.SourceProperty, "tileBackgroundFilename");
                tile.RetryCount = 5;
                tile.DownsampleToViewSize = true;
                tile.SetDynamicResource(VisualElement.BackgroundColorProperty, "TransparentColor");
                tile.Aspect = Aspect.AspectFit;

                var tap = new TapGestureRecognizer();
                // The tile's own context is the offer, so the command is read from the
                // BindingContext of root instead.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OfferSelectCommand", source: root));
                // "." passes the whole bound offer as the parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                tile.GestureRecognizers.Add(tap);

                return tile;
            });
        }

        private DataTemplate CreateEmptyOfferTemplate()
        {
            // Each use yields an empty StackLayout.
            return new DataTemplate(() => new StackLayout());
        }
    }
}
