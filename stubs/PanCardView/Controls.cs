// Stand-in for PanCardView.Controls (CircleFrame, IndicatorItemView): views that only draw.
using Xamarin.Forms;

namespace PanCardView.Controls
{
    // A round frame: Size is its width and height, and half of it the corner radius.
    public class CircleFrame : Frame
    {
        public static readonly BindableProperty SizeProperty = BindableProperty.Create(nameof(Size), typeof(double), typeof(CircleFrame), -1d,
            propertyChanged: (b, o, n) =>
            {
                var frame = (CircleFrame)b;
                frame.WidthRequest = frame.HeightRequest = (double)n;
                frame.CornerRadius = (float)((double)n / 2);
            });

        public double Size { get => (double)GetValue(SizeProperty); set => SetValue(SizeProperty, value); }
    }

    // One dot of a carousel's indicator.
    public class IndicatorItemView : View
    {
    }
}
