/*
 * Builds a stack of a caption, an inner date picker and an error label in code. Each child is
 * bound to this control's own bindable properties, so setting Label, CurrentDate, Format,
 * ErrorMessage or IsValid updates the children. The picker's DateSelected is passed on as
 * OnDateChanged with this control as the sender. The inner Date binding is two-way by default, so
 * a picked date flows back into CurrentDate and from there to the page's binding.
 */
using System;
using Xamarin.Forms;

namespace TalroNor.Controls
{
    /// <summary>
    /// A captioned date picker: the caption, the picker (named after the caption) and, while
    /// IsValid is false, ErrorMessage below it. OnDateChanged is raised when the picked date changes.
    /// </summary>
    public class DatePickerEntry : ContentView
    {
        /// <summary>
        /// Setting Label also sets the picker's StyleId, which identifies that picker.
        /// </summary>
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(DatePickerEntry),
            propertyChanged: (b, o, n) => ((DatePickerEntry)b)._picker.StyleId = (string)n);
        public static readonly BindableProperty ErrorMessageProperty = BindableProperty.Create(nameof(ErrorMessage), typeof(string), typeof(DatePickerEntry));
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(DatePickerEntry), true);
        /// <summary>
        /// DateTime.Today is read once, when the static field is created. The default is therefore
        /// the day the type was first used, not the day an instance is made.
        /// </summary>
        public static readonly BindableProperty CurrentDateProperty = BindableProperty.Create(nameof(CurrentDate), typeof(DateTime), typeof(DatePickerEntry), DateTime.Today, BindingMode.TwoWay);
        public static readonly BindableProperty FormatProperty = BindableProperty.Create(nameof(Format), typeof(string), typeof(DatePickerEntry), "d");

        public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        public string ErrorMessage { get => (string)GetValue(ErrorMessageProperty); set => SetValue(ErrorMessageProperty, value); }
        public bool IsValid { get => (bool)GetValue(IsValidProperty); set => SetValue(IsValidProperty, value); }
        public DateTime CurrentDate { get => (DateTime)GetValue(CurrentDateProperty); set => SetValue(CurrentDateProperty, value); }
        public string Format { get => (string)GetValue(FormatProperty); set => SetValue(FormatProperty, value); }

        public event EventHandler<DateChangedEventArgs> OnDateChanged;

        /// <summary>
        /// Field initializers run before the constructor body, so the picker already exists when
        /// the Label callback reaches it.
        /// </summary>
        private readonly Xamarin.Forms.DatePicker _picker = new Xamarin.Forms.DatePicker();

        public DatePickerEntry()
        {
            var caption = new Xamarin.Forms.Label();
            var error = new Xamarin.Forms.Label();
            caption.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding(nameof(Label), source: this));
            _picker.SetBinding(Xamarin.Forms.DatePicker.DateProperty, new Binding(nameof(CurrentDate), source: this));
            _picker.SetBinding(Xamarin.Forms.DatePicker.FormatProperty, new Binding(nameof(Format), source: this));
            // Passes the picker's event arguments on unchanged, with this control as the sender.
            _picker.DateSelected += (s, e) => OnDateChanged?.Invoke(this, e);
            error.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding(nameof(ErrorMessage), source: this));
            // The inverse converter shows the error only while IsValid is false.
            error.SetBinding(IsVisibleProperty, new Binding(nameof(IsValid), source: this, converter: new Converters.InverseBoolConverter()));
            // A dynamic resource, so the ErrorLabel style is looked up in the app's resources and
            // follows later changes to it.
            error.SetDynamicResource(StyleProperty, "ErrorLabel");
            Content = new StackLayout { Spacing = 0, Children = { caption, _picker, error } };
        }
    }
}
