/*
 * A reusable Xamarin.Forms view that exposes a checked flag and a label text as bindable
 * properties, so page bindings can drive the view's compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckLabelView : ContentView
	{
		/// <summary>
		/// Binds two-way by default, so changes made in the view update the bound source; it starts
		/// false.
		/// </summary>
		public static readonly BindableProperty ItIsCheckedProperty =
			BindableProperty.Create(nameof(ItIsChecked), typeof(bool), typeof(CheckLabelView), false, BindingMode.TwoWay);

		public bool ItIsChecked
		{
			set => SetValue(ItIsCheckedProperty, value);
			get => (bool)GetValue(ItIsCheckedProperty);
		}

		/// <summary>
		/// Starts as an empty string, not null.
		/// </summary>
		public static readonly BindableProperty LabelTextProperty =
			BindableProperty.Create(nameof(LabelText), typeof(string), typeof(CheckLabelView), string.Empty, BindingMode.TwoWay);

		public string LabelText
		{
			get => (string)GetValue(LabelTextProperty);
			set => SetValue(LabelTextProperty, value);
		}

		public CheckLabelView()
		{
			InitializeComponent();
		}
	}
}
