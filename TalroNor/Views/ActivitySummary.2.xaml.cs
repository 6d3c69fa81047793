/*
 * Adds state to a XAML-compiled content page: a summary view model, an integer calendar visibility
 * value starting at zero, and a touch tracker.
 */
using TalroNor.Controls;
using TalroNor.CORE.Commons;
using TalroNor.CORE.Messages;
using TalroNor.Models;
using TalroNor.Resources;
using Prism.Events;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivitySummary : ContentPage
    {    
        InfoSummaryViewModel _viewModel;

        int calendarVisibility = 0;
        /// <summary>
        /// Being a public field, any code holding the page can read or replace this tracker
        /// directly.
        /// </summary>
        public TouchTracking Touch;      
        
    }
}
