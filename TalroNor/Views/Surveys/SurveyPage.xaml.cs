/*
 * Code-behind for the survey page that forwards each answer selection from its answer controls to
 * the bound SurveyViewModel.
 */
using TalroNor.Resources;
using TalroNor.ViewModels.Surveys;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views.Surveys
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyPage : ContentPage
    {
        public SurveyPage()
        {
            InitializeComponent();
        }

        void SurveyAnswerControl_OnAnswerSelected(int questionId, int answerId, object answerValue)
        {
            // If the binding context is null or any other type, the selection is silently dropped.
            if (this.BindingContext is SurveyViewModel model)
            {
                model.UpdateAnswer(questionId, answerId, answerValue);
            }
        }
    }
}
