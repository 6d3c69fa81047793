/*
 * Xamarin.Forms header view that takes a title, title alignment, profile flag and menu-toggle
 * command as bindable properties and forwards each change to a MainTitleHeaderViewModel. When one
 * of these properties is set, its change notification reaches OnPropertyChanged, which copies the
 * new value onto the view model, but only while that view model is the binding context. Values set
 * before the view model becomes the binding context are not copied until they change again.
 */
using TalroNor.Controls;
using TalroNor.ViewModels.Controls;
using Prism.Mvvm;
using SkiaSharp.Views.Forms;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace TalroNor.Views.Partial
{
    public partial class MainTitleHeader : ContentView
    {
        public MainTitleHeader()
        {
            InitializeComponent();


        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// Defaults to an empty string and binds two-way unless a binding says otherwise.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(MainTitleHeader), string.Empty, BindingMode.TwoWay);



        public TextAlignment TitleAlignment
        {
            get => (TextAlignment)GetValue(TitleAlignmentProperty);
            set => SetValue(TitleAlignmentProperty, value);
        }

        /// <summary>
        /// Defaults to centered text.
        /// </summary>
        public static readonly BindableProperty TitleAlignmentProperty =
            BindableProperty.Create(nameof(TitleAlignment), typeof(TextAlignment), typeof(MainTitleHeader), TextAlignment.Center, BindingMode.TwoWay);

        public bool ShowProfile
        {
            get => (bool)GetValue(ShowProfileProperty);
            set => SetValue(ShowProfileProperty, value);
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        public static readonly BindableProperty ShowProfileProperty =
            BindableProperty.Create(nameof(ShowProfile), typeof(bool), typeof(MainTitleHeader), false, BindingMode.TwoWay);


        public ICommand ToggleMenuCommand
        {
            get => (ICommand)GetValue(ToggleMenuCommandProperty);
            set => SetValue(ToggleMenuCommandProperty, value);
        }

        /// <summary>
        /// Defaults to null, so the view model receives a command only once one is assigned.
        /// </summary>
        public static readonly BindableProperty ToggleMenuCommandProperty =
            BindableProperty.Create(nameof(ToggleMenuCommand), typeof(ICommand), typeof(MainTitleHeader), null, BindingMode.TwoWay);




        /// <summary>
        /// Only defers to the base class; switching the context does not push the current property
        /// values onto the new view model.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }

        /// <summary>
        /// Runs for every property change on the view, so the name checks pick out the four header
        /// properties and ignore the rest; the base call still runs for all of them.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (BindingContext != null && BindingContext is MainTitleHeaderViewModel vm)
            {
                if (propertyName == nameof(Title))
                    vm.Title = Title;

                if (propertyName == nameof(TitleAlignment))
                    vm.TitleAlignment = TitleAlignment;

                if (propertyName == nameof(ShowProfile))
                    vm.ShowProfile = ShowProfile;

                if (propertyName == nameof(ToggleMenuCommand))
                    vm.ToggleMenuCommand = ToggleMenuCommand;
            }

            base.OnPropertyChanged(propertyName);
        }
    }
}
