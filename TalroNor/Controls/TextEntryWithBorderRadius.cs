/*
 * Wraps a single Entry in a Frame with 8-unit corners, and re-raises the entry's TextChanged with
 * this control as sender. Both inner views take this control as their BindingContext, so their
 * path bindings read its own properties. Because that context is set explicitly, the page's
 * BindingContext does not replace it.
 */
using System;
using Xamarin.Forms;

namespace TalroNor.Controls
{
    /// <summary>
    /// A text field in a rounded border: the Label is the field's placeholder, the border turns to
    /// BorderColor (e.g. on an error), and TextChanged reports the typing.
    /// </summary>
    public class TextEntryWithBorderRadius : ContentView
    {
        public static readonly BindableProperty LabelProperty =
            BindableProperty.Create(nameof(Label), typeof(string), typeof(TextEntryWithBorderRadius));
        /// <summary>
        /// Two-way by default, so both the inner entry and an outer binding can write it.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(TextEntryWithBorderRadius), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty IsPasswordProperty =
            BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(TextEntryWithBorderRadius), false);
        public static readonly BindableProperty KeyboardProperty =
            BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(TextEntryWithBorderRadius), Keyboard.Default);
        public static readonly BindableProperty ReturnTypeProperty =
            BindableProperty.Create(nameof(ReturnType), typeof(ReturnType), typeof(TextEntryWithBorderRadius), ReturnType.Default);
        /// <summary>
        /// Gray until the page sets another colour.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(TextEntryWithBorderRadius), Color.Gray);

        /// <summary>
        /// Carries the entry's own event args, so both the old and the new text come through.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;

        public TextEntryWithBorderRadius()
        {
            // With this as BindingContext, the bindings below can use bare property names.
            var entry = new Entry { BindingContext = this };
            entry.SetBinding(Entry.PlaceholderProperty, nameof(Label));
            // Explicitly two-way, so text typed in the entry is written into Text.
            entry.SetBinding(Entry.TextProperty, nameof(Text), BindingMode.TwoWay);
            entry.SetBinding(Entry.IsPasswordProperty, nameof(IsPassword));
            entry.SetBinding(InputView.KeyboardProperty, nameof(Keyboard));
            entry.SetBinding(Entry.ReturnTypeProperty, nameof(ReturnType));
            // Raised only when there is a subscriber.
            entry.TextChanged += (s, e) => TextChanged?.Invoke(this, e);
            // No shadow and ten units of side padding; its BindingContext is set too, so the
            // border binding resolves against this control.
            var frame = new Frame { Content = entry, CornerRadius = 8, HasShadow = false, Padding = new Thickness(10, 0), BindingContext = this };
            frame.SetBinding(Frame.BorderColorProperty, nameof(BorderColor));
            Content = frame;
        }

        public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public bool IsPassword { get => (bool)GetValue(IsPasswordProperty); set => SetValue(IsPasswordProperty, value); }
        public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }
        public ReturnType ReturnType { get => (ReturnType)GetValue(ReturnTypeProperty); set => SetValue(ReturnTypeProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
    }
}
