/*
 * Setting Question rebuilds the stack: first a question label styled by the SurveyQuestion
 * resource, then one view per answer, with the view type chosen by QuestionTypeCode. Each handler
 * closes over its loop's question and answer, so it reports its own ids without looking anything
 * up later. IsSurveyEnabled is copied into the view's IsEnabled.
 */
using TalroNor.CORE.Models.Surveys;
using Xamarin.Forms;
using InputKitCheckBox = Plugin.InputKit.Shared.Controls.CheckBox;

namespace TalroNor.Controls
{
    /// <summary>
    /// One survey question and its answers: a radio button per answer for the single-choice types
    /// (SCALE, TRUE_FALSE, MULTIPLE_ONE), a check box per answer for MULTIPLE_CHOICE and an entry
    /// per answer for USER_RESPONSE. Each choice is reported through OnAnswerSelected with the
    /// value SurveyViewModel.UpdateAnswer expects (a bool, or the typed text).
    /// </summary>
    public class SurveyAnswerControl : StackLayout
    {
        /// <summary>
        /// The value is a bool from check boxes and radio buttons, or the whole current string from
        /// entries.
        /// </summary>
        public delegate void AnswerSelectedHandler(int questionId, int answerId, object answerValue);

        /// <summary>
        /// Each change of value runs CreateAnswers; a null question leaves the stack empty.
        /// </summary>
        public static readonly BindableProperty QuestionProperty = BindableProperty.Create(nameof(Question), typeof(QuestionDTO), typeof(SurveyAnswerControl),
            propertyChanged: (b, o, n) => ((SurveyAnswerControl)b).CreateAnswers());
        /// <summary>
        /// Defaults to true, and every change is copied straight into IsEnabled of this view.
        /// </summary>
        public static readonly BindableProperty IsSurveyEnabledProperty = BindableProperty.Create(nameof(IsSurveyEnabled), typeof(bool), typeof(SurveyAnswerControl), true,
            propertyChanged: (b, o, n) => ((View)b).IsEnabled = (bool)n);

        public QuestionDTO Question { get => (QuestionDTO)GetValue(QuestionProperty); set => SetValue(QuestionProperty, value); }
        public bool IsSurveyEnabled { get => (bool)GetValue(IsSurveyEnabledProperty); set => SetValue(IsSurveyEnabledProperty, value); }

        public event AnswerSelectedHandler OnAnswerSelected;

        private void CreateAnswers()
        {
            // Old views go first, so a new question never shows beside the previous one's answers.
            Children.Clear();
            var question = Question;
            if (question == null) return;
            var text = new Label { Text = question.Text };
            text.SetDynamicResource(StyleProperty, "SurveyQuestion");
            Children.Add(text);
            // A null answer list counts as empty, which leaves just the question label.
            foreach (var answer in question.Answers ?? new System.Collections.Generic.List<AnswerDTO>())
            {
                // Any other code, including an unknown or null one, falls through to radio
                // buttons.
                switch (question.QuestionTypeCode)
                {
                    case "MULTIPLE_CHOICE":
                        var check = new InputKitCheckBox { Text = answer.Text, IsChecked = answer.Selected };
                        // Reports both checking (true) and unchecking (false), so several answers
                        // can be on at once.
                        check.CheckedChanged += (s, e) => OnAnswerSelected?.Invoke(question.Id, answer.Id, e.Value);
                        Children.Add(check);
                        break;
                    case "USER_RESPONSE":
                        // An answer with no text takes the question text as its placeholder; the
                        // entry starts with any earlier UserResponse.
                        var entry = new Entry { Placeholder = string.IsNullOrEmpty(answer.Text) ? question.Text : answer.Text, Text = answer.UserResponse };
                        // Every keystroke reports the full text, and null becomes an empty string.
                        entry.TextChanged += (s, e) => OnAnswerSelected?.Invoke(question.Id, answer.Id, e.NewTextValue ?? string.Empty);
                        Children.Add(entry);
                        break;
                    default:
                        // The group name, e.g. question7 for question 7, makes one question's
                        // radios exclusive while keeping them apart from other questions' radios.
                        var radio = new RadioButton { Content = answer.Text, GroupName = "question" + question.Id, IsChecked = answer.Selected };
                        // Only the newly checked radio reports, with true; the one being unchecked
                        // stays silent.
                        radio.CheckedChanged += (s, e) => { if (e.Value) OnAnswerSelected?.Invoke(question.Id, answer.Id, true); };
                        Children.Add(radio);
                        break;
                }
            }
        }
    }
}
