using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpecialistStripe : ContentView
    {
        #region binding properties

        public static readonly BindableProperty OnTapProperty =
            BindableProperty.Create(
                nameof(OnTap),
                typeof(ICommand),
                typeof(SpecialistStripe),
                null,
                BindingMode.TwoWay);

        public ICommand OnTap
        {
            get { return (ICommand)GetValue(OnTapProperty); }
            set { SetValue(OnTapProperty, value); }
        }

        /// <summary>
        /// Shown as the label text; null leaves the label empty.
        /// </summary>
        public static readonly BindableProperty HCPPracticeNameProperty =
            BindableProperty.Create(
                nameof(HCPPracticeName),
                typeof(string),
                typeof(SpecialistStripe),
                null,
                BindingMode.TwoWay);

        public string HCPPracticeName
        {
            get { return (string)GetValue(HCPPracticeNameProperty); }
            set { SetValue(HCPPracticeNameProperty, value); }
        }

        #endregion

        #region constructors

        public SpecialistStripe()
        {
            InitializeComponent();

            // Setting the content's context to the control itself lets the label's {Binding HCPPracticeName}
            // resolve here. The control keeps its inherited context, so bindings a parent sets on
            // this control's properties resolve against the parent's view model.
            Content.BindingContext = this;
        }
        #endregion
    }
}
