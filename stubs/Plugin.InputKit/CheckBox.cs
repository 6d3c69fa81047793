// Stand-in for Plugin.InputKit.Shared.Controls.CheckBox: a Xamarin.Forms check box with a text, drawing nothing of its own.
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    public class CheckBox : Xamarin.Forms.CheckBox
    {
        /// <summary>
        /// Only Check is defined in this stub, while InputKit's CheckType also offers other styles
        /// such as Box, Cross and Star; here the value is only stored in TypeProperty.
        /// </summary>
        public enum CheckType { Check }

        public static GlobalSetting GlobalSetting { get; } = new GlobalSetting();

        public static readonly BindableProperty TypeProperty = BindableProperty.Create(nameof(Type), typeof(CheckType), typeof(CheckBox));
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CheckBox));
        public static readonly BindableProperty TextFontSizeProperty = BindableProperty.Create(nameof(TextFontSize), typeof(double), typeof(CheckBox));
        public static readonly BindableProperty CheckChangedCommandProperty = BindableProperty.Create(nameof(CheckChangedCommand), typeof(ICommand), typeof(CheckBox));

        // Raised, with the command run, whenever IsChecked changes.
        public event EventHandler CheckChanged;

        public CheckBox()
        {
            CheckedChanged += (s, e) =>
            {
                CheckChanged?.Invoke(this, e);
                if (CheckChangedCommand?.CanExecute(null) == true) CheckChangedCommand.Execute(null);
            };
        }

        public CheckType Type { get => (CheckType)GetValue(TypeProperty); set => SetValue(TypeProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public double TextFontSize { get => (double)GetValue(TextFontSizeProperty); set => SetValue(TextFontSizeProperty, value); }
        public ICommand CheckChangedCommand { get => (ICommand)GetValue(CheckChangedCommandProperty); set => SetValue(CheckChangedCommandProperty, value); }
    }

    // Settings for every check box; Size is the box's side, which nothing here draws.
    public class GlobalSetting
    {
        public double Size { get; set; }
    }
}
