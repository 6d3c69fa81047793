using System;
using TalroNor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    /// <summary>The Rewards tab: points and certificate counters, redeeming points through the
    /// picker, and the way to the certificates, the activity summary and buying certificates.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Rewards : ContentPage
    {
        public Rewards()
        {
            InitializeComponent();
        }

        private void rewardsPickerPoints_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (BindingContext is HomeRewardsViewModel vm && vm.PickerPropertyChangedCommand.CanExecute())
                vm.PickerPropertyChangedCommand.Execute();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is HomeRewardsViewModel vm)
            {
                vm.WhichView = "Rewards";
                // After a load the picker shows the balance, its last option.
                vm.OnPointsLoaded += (s, e) => rewardsPickerPoints.SelectedIndex = rewardsPickerPoints.Items.Count - 1;
            }
        }
    }
}
