using System;
using Xamarin.Forms;

namespace TalroNor.Controls
{
    /// <summary>
    /// A date picker with a border colour for the platform renderers to draw. MinDate and MaxDate
    /// set the picker's range; a bound that would cross the other one is ignored.
    /// </summary>
    public class DatePicker : Xamarin.Forms.DatePicker
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(DatePicker), Color.Default);
        public static readonly BindableProperty MinDateProperty = BindableProperty.Create(nameof(MinDate), typeof(DateTime), typeof(DatePicker), new DateTime(1900, 1, 1),
            propertyChanged: (b, o, n) => { var p = (DatePicker)b; if ((DateTime)n <= p.MaximumDate) p.MinimumDate = (DateTime)n; });
        public static readonly BindableProperty MaxDateProperty = BindableProperty.Create(nameof(MaxDate), typeof(DateTime), typeof(DatePicker), new DateTime(2100, 12, 31),
            propertyChanged: (b, o, n) => { var p = (DatePicker)b; if ((DateTime)n >= p.MinimumDate) p.MaximumDate = (DateTime)n; });

        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public DateTime MinDate { get => (DateTime)GetValue(MinDateProperty); set => SetValue(MinDateProperty, value); }
        public DateTime MaxDate { get => (DateTime)GetValue(MaxDateProperty); set => SetValue(MaxDateProperty, value); }
    }
}
