/*
 * Declares a XAML-compiled view whose bindable HaveReceived property holds true, false or null.
 */
using TalroNor.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExclusiveChecksView : ContentView
    {
        /// <summary>
        /// Defaults to null and binds one way, so changes flow from the binding source into the
        /// view but not back.
        /// </summary>
        public static readonly BindableProperty HaveReceivedProperty =
            BindableProperty.Create(nameof(HaveReceived), typeof(bool?), typeof(ExclusiveChecksView), default(bool?), BindingMode.OneWay);

        public bool? HaveReceived
        {
            get => (bool?)GetValue(HaveReceivedProperty);
            set => SetValue(HaveReceivedProperty, value);
        }

        public ExclusiveChecksView()
        {
            // Loads the compiled XAML content.
            InitializeComponent();
        }
    }
}
