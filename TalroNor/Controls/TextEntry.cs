/*
 * Composes a caption label, an Entry and an error label into one vertical stack, and ties each of
 * them to this view's bindable properties, so a page binds to TextEntry alone. Text travels both
 * ways: typing in the inner entry reaches whatever is bound to Text, and setting Text fills the
 * entry. The error label shows ErrorMessage, and its visibility follows the inverse of IsValid.
 */
using Xamarin.Forms;

namespace TalroNor.Controls
{
    /// <summary>
    /// A captioned entry: the caption, the entry (its placeholder is the caption too) and, while
    /// IsValid is false, ErrorMessage below it.
    /// </summary>
    public class TextEntry : ContentView
    {
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(TextEntry));
        /// <summary>
        /// Two-way by default, so a page binding to Text receives what the user types without
        /// declaring the mode.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TextEntry), null, BindingMode.TwoWay);
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(TextEntry), Keyboard.Default);
        /// <summary>
        /// Starts true, so no error shows until validation sets it false.
        /// </summary>
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(TextEntry), true);
        public static readonly BindableProperty ErrorMessageProperty = BindableProperty.Create(nameof(ErrorMessage), typeof(string), typeof(TextEntry));
        public static readonly BindableProperty ReturnTypeProperty = BindableProperty.Create(nameof(ReturnType), typeof(ReturnType), typeof(TextEntry), ReturnType.Default);
        /// <summary>
        /// The int.MaxValue default sets no practical length limit.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(TextEntry), int.MaxValue);
        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(TextEntry), false);

        public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }
        public bool IsValid { get => (bool)GetValue(IsValidProperty); set => SetValue(IsValidProperty, value); }
        public string ErrorMessage { get => (string)GetValue(ErrorMessageProperty); set => SetValue(ErrorMessageProperty, value); }
        public ReturnType ReturnType { get => (ReturnType)GetValue(ReturnTypeProperty); set => SetValue(ReturnTypeProperty, value); }
        public int MaxLength { get => (int)GetValue(MaxLengthProperty); set => SetValue(MaxLengthProperty, value); }
        public bool IsPassword { get => (bool)GetValue(IsPasswordProperty); set => SetValue(IsPasswordProperty, value); }

        public TextEntry()
        {
            // Fully qualified because this class's own Label property hides the Xamarin.Forms type
            // name.
            var caption = new Xamarin.Forms.Label();
            var entry = new Entry();
            var error = new Xamarin.Forms.Label();
            // Bindings with this as source work whatever BindingContext the page gives this view.
            caption.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding(nameof(Label), source: this));
            entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(Label), source: this));
            // Entry.Text is two-way by default, so keystrokes are written back to Text.
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), source: this));
            entry.SetBinding(InputView.KeyboardProperty, new Binding(nameof(Keyboard), source: this));
            entry.SetBinding(Entry.ReturnTypeProperty, new Binding(nameof(ReturnType), source: this));
            entry.SetBinding(InputView.MaxLengthProperty, new Binding(nameof(MaxLength), source: this));
            entry.SetBinding(Entry.IsPasswordProperty, new Binding(nameof(IsPassword), source: this));
            error.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding(nameof(ErrorMessage), source: this));
            // The converter turns IsValid true into hidden and false into visible.
            error.SetBinding(IsVisibleProperty, new Binding(nameof(IsValid), source: this, converter: new Converters.InverseBoolConverter()));
            // The style is looked up by key at runtime, so it follows the ErrorLabel resource if
            // that resource is replaced.
            error.SetDynamicResource(StyleProperty, "ErrorLabel");
            // Zero spacing keeps the caption, entry and error tightly stacked.
            Content = new StackLayout { Spacing = 0, Children = { caption, entry, error } };
        }
    }
}
