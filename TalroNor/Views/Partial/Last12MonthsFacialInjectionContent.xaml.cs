using System;

namespace TalroNor.Views.Partial {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class Last12MonthsFacialInjectionContent : global::Xamarin.Forms.ContentView {
        
        public Last12MonthsFacialInjectionContent() {
            this.InitializeComponent();
        }
        private void TriggerMoreAboutMeChangedCommand(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                var vm = this.BindingContext as ViewModels.ProfileViewModel;
                if (vm != null && vm.MoreAboutMeChangedCommand.CanExecute())
                {
                    vm.MoreAboutMeChangedCommand.Execute();
                }
            }
            catch (Exception ex)
            {
                Helpers.AnalyticsSender.SendException(ex);
            }


        }
    }
}
