/*
 * A Xamarin.Forms view exposing two label and count pairs as one-way string bindable properties,
 * plus a SkiaSharp paint handler that fills a surface with a horizontal white-to-resource-colour
 * gradient.
 */
using System.ComponentModel;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [DesignTimeVisible(true)]
    public partial class DividedCountBox : ContentView
    {
        public static readonly BindableProperty TopCountLabelProperty =
            BindableProperty.Create("TopCountLabel", typeof(string), typeof(DividedCountBox), string.Empty,
                BindingMode.OneWay);

        /// <summary>
        /// Unset counts default to "--", while unset labels default to an empty string.
        /// </summary>
        public static readonly BindableProperty TopCountProperty =
            BindableProperty.Create("TopCount", typeof(string), typeof(DividedCountBox), "--",
                BindingMode.OneWay);

        public static readonly BindableProperty BottomCountLabelProperty =
            BindableProperty.Create("BottomCountLabel", typeof(string), typeof(DividedCountBox), string.Empty,
                BindingMode.OneWay);

        public static readonly BindableProperty BottomCountProperty =
            BindableProperty.Create("BottomCount", typeof(string), typeof(DividedCountBox), "--",
                BindingMode.OneWay);

        public string TopCountLabel
        {
            get => (string) GetValue(TopCountLabelProperty);
            set => SetValue(TopCountLabelProperty, value);
        }

        public string TopCount
        {
            get => (string) GetValue(TopCountProperty);
            set => SetValue(TopCountProperty, value);
        }

        public string BottomCountLabel
        {
            get => (string) GetValue(BottomCountLabelProperty);
            set => SetValue(BottomCountLabelProperty, value);
        }

        public string BottomCount
        {
            get => (string) GetValue(BottomCountProperty);
            set => SetValue(BottomCountProperty, value);
        }

        public DividedCountBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Depends on Application.Current.Resources holding a Xamarin.Forms Color under the key
        /// "Nude4", because the value is cast directly to Color.
        /// </summary>
        public void OnSeparatorPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            var info = args.Info;
            var canvas = args.Surface.Canvas;

            canvas.Clear();
            var endColor = (Color) Application.Current.Resources["Nude4"];

            // The resource colour is carried into SkiaSharp by round-tripping it through its hex
            // string.
            SKColor[] colors =
            {
                SKColors.White,
                SKColor.Parse(endColor.ToHex())
            };

            using (var paint = new SKPaint())
            {
                // Sets the x where the gradient reaches the end colour. For a 300-pixel-wide rect
                // starting at 0, MidX is 150, so Android uses 300 and spans the full width. Other
                // platforms use 150, and Clamp holds the end colour across the right half.
                var axisClose = Device.RuntimePlatform == "Android" ? args.Info.Rect.MidX * 2 : args.Info.Rect.MidX;
                paint.Shader = SKShader.CreateLinearGradient(new SKPoint(0, 0), new SKPoint(axisClose, 0), colors, null, SKShaderTileMode.Clamp);
                // Paints the whole surface rect, so the gradient covers everything cleared above.
                canvas.DrawRect(info.Rect, paint);
            }
        }
    }
}
