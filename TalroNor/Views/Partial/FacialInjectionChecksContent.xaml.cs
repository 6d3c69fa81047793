/*
 * Forwards each property change it receives to the profile view model's MoreAboutMeChangedCommand,
 * when the binding context is a ProfileViewModel.
 */
using System;
using TalroNor.Helpers;
using TalroNor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Partial
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FacialInjectionChecksContent : ContentView
    {
        public FacialInjectionChecksContent()
        {
            InitializeComponent();
        }

        private void ExclusiveChecksView_PropertyChanged(
            object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Any other binding context, or a command that cannot run, makes the change a
                // no-op.
                if (BindingContext is ProfileViewModel vm && vm.MoreAboutMeChangedCommand.CanExecute())
                    vm.MoreAboutMeChangedCommand.Execute();
            }
            catch (Exception ex)
            {
                // Failures are reported to analytics and not rethrown out of the handler.
                AnalyticsSender.SendException(ex);
            }
        }
    }
}
