using System.Linq;
using Xamarin.Forms;

namespace TalroNor.Controls
{
    /// <summary>
    /// A check mark beside its children (a caption label). Size is the mark's side, which nothing
    /// here draws.
    /// </summary>
    public class CheckBox : Grid
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay);
        public static readonly BindableProperty SizeProperty = BindableProperty.Create(nameof(Size), typeof(double), typeof(CheckBox), 18d);

        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public double Size { get => (double)GetValue(SizeProperty); set => SetValue(SizeProperty, value); }

        /// <summary>The caption's text.</summary>
        public string Text => Children.OfType<Label>().FirstOrDefault()?.Text;
    }
}
