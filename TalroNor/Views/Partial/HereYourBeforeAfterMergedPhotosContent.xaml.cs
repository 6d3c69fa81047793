/*
 * Code-behind for a page that enables the iOS safe area and, on a button tap, runs the bound view
 * model's save command when it allows execution. Any exception is reported to analytics rather
 * than escaping the event handler.
 */
using System;
using TalroNor.Helpers;
using TalroNor.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Partial
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HereYourBeforeAfterMergedPhotosContent : ContentPage
    {
        public HereYourBeforeAfterMergedPhotosContent()
        {
            InitializeComponent();
            // Keeps iOS content clear of the notch and home indicator; other platforms ignore
            // this.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The as cast yields null for any other binding context, so the tap then does
                // nothing.
                var viewModel = BindingContext as HereYourBeforeAfterMergedPhotosViewModel;
                if (viewModel != null && viewModel.SaveMergedPhotoCommand.CanExecute())
                    viewModel.SaveMergedPhotoCommand.Execute();
            }
            catch (Exception ex)
            {
                AnalyticsSender.SendException(ex);
            }
        }
    }
}
