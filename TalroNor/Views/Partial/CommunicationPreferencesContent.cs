/*
 * Forwards each switch toggle in this Xamarin.Forms view to the bound ProfileViewModel's
 * ComPrefChangedCommand, but only when that command can execute, and sends any exception to
 * analytics.
 */
using System;
using TalroNor.Helpers;
using TalroNor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Partial
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommunicationPreferencesContent : ContentView
    {
        public CommunicationPreferencesContent ()
        {
            InitializeComponent ();
        }

        private void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            try
            {
                // A null or different binding context makes the toggle a no-op.
                if (this.BindingContext is ProfileViewModel viewModel)
                {
                    if (viewModel.ComPrefChangedCommand.CanExecute())
                    {
                        viewModel.ComPrefChangedCommand.Execute();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown.
                AnalyticsSender.SendException(ex);
            }
        }
    }
}
