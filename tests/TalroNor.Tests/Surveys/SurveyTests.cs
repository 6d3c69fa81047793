/*
 * Exercises surveys both through the running app and directly on the survey view model. One test
 * follows a survey-group link through sign-in and answers each question type. It earns 25 points
 * and then finds the survey only in the read-only history. Another test leaves a required
 * free-text answer empty, so the server refuses the submission and no points are added. The last
 * test calls UpdateAnswer and SubmitCommand.CanExecute with no screen, to pin down how the app
 * counts answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Navigation;
using TalroNor.CORE.Models.Surveys;
using TalroNor.ViewModels.Surveys;
using Xunit;
using static TalroNor.Tests.Steps;

namespace TalroNor.Tests.Surveys
{
    // Take a survey (each question type), the success popup, the history read-only, the
    // survey-group link; the answer rules of the app and a submission the server refuses.
    public class SurveyTests
    {
        /// <summary>
        /// Returns the line right after the first exact match of the given line, or null when that
        /// line is missing or last.
        /// </summary>
        private static string After(string screen, string line) => screen.Split('\n').SkipWhile(l => l != line).Skip(1).FirstOrDefault();

        [Fact]
        public void A_group_link_signs_in_adds_its_survey_and_a_survey_answered_moves_to_the_history_with_its_points()
        {
            var p = Member();
            var phone = Phone.Open();
            try
            {
                // After signing in on Login, the survey named in the link's groupName and
                // surveyName is shown.
                Assert.Contains("Label: Clinic evening feedback", SignInAs(phone, p, "link https://www.loyalty.example/survey?groupName=clinic-evening&surveyName=Clinic%20evening%20feedback"));
                Run(phone, "tap CloseViewCommand", "tap ToggleMenuCommand", "select Rewards", "tap Activity Summary", "tap Learn more");
                var open = phone.Run("tap Take a Survey");
                Assert.Contains("Label: Clinic evening feedback", open);
                Assert.Contains("Label: Skin care habits", open);

                var answered = Run(phone, "tap Your treatment experience", "toggle Neutral", "toggle Satisfied", "toggle True", "toggle From a friend",
                    "toggle Skin care tips", "toggle New offers", "type Your comments Friendly staff");
                // Neutral turns off when Satisfied is toggled, because a single-choice question
                // keeps one selection.
                Assert.Contains("RadioButton Neutral: off", answered);
                Assert.Contains("RadioButton Satisfied: on", answered);
                Assert.Contains("You've earned 25 points!", phone.Run("tap Submit"));
                var today = DateTime.Today.ToString("MM/dd/yyyy");
                // The points appear in the activity summary, grouped under today's date in
                // MM/dd/yyyy form.
                Assert.Contains($"Group: {today} | Bonus Points Earned", phone.Run("tap OK"));

                phone.Run("pick StartDatePckr 2020-01-01");
                phone.Run("pick EndDatePckr 2020-06-01");
                phone.Run("tap Learn more");
                // The answered survey is no longer offered under Take a Survey.
                Assert.DoesNotContain("Your treatment experience", phone.Run("tap Take a Survey"));
                var history = phone.Run("tap View survey history");
                // In the history, the date line directly follows the points line.
                Assert.Equal("Label: " + today, After(history, "Label: 25 Points Earned"));
                var review = phone.Run("tap View answers");
                Assert.Contains("Label: Survey History", review);
                Assert.Contains("CheckBox New offers: on", review);
                Assert.Contains("Entry Your comments: Friendly staff", review);
                Assert.DoesNotContain("Button: Submit", review);
                // The review keeps the saved answers but disables changes and shows no Submit.
                Assert.Contains("! Neutral is disabled", phone.Run("toggle Neutral"));
                // The 25 points are checked on the server's participant record, not only on
                // screen.
                Assert.Equal(25, p.Bonuses.Sum(b => b.Amount));
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void A_required_free_text_left_empty_is_refused_by_the_server_and_the_app_says_so()
        {
            var p = Member();
            // Opens survey 8 directly, skipping the survey list.
            var phone = OpenAt(p, "SurveyPage", new NavigationParameters { { "surveyId", 8 } });
            try
            {
                phone.Run("toggle Every day");
                phone.Run("toggle Cleanser");
                // With one box ticked, Submit stays disabled; a second box enables it while the
                // free text stays empty.
                Assert.Contains("Submit is disabled", phone.Run("tap Submit"));
                phone.Run("toggle Serum");
                Assert.Contains("An error occurred", phone.Run("tap Submit"));
                // The refused submission adds no bonus.
                Assert.Empty(p.Bonuses);
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void The_app_counts_one_choice_for_single_types_each_box_for_multiple_choice_and_typed_text()
        {
            // Each question gets two answers with ids id*10+1 and id*10+2, for example 21 and 22
            // for question 2.
            QuestionDTO Q(int id, string type, int required) => new QuestionDTO
            {
                Id = id, QuestionTypeCode = type, RequiredAnswers = required,
                Answers = new List<AnswerDTO> { new AnswerDTO { Id = id * 10 + 1 }, new AnswerDTO { Id = id * 10 + 2 } }
            };
            // The view model is built with null services, since these checks touch only its answer
            // state and command.
            var vm = new SurveyViewModel(null, null, null, null);
            var questions = new List<QuestionDTO> { Q(1, "SCALE", 1), Q(2, "MULTIPLE_CHOICE", 2), Q(3, "USER_RESPONSE", 1) };
            vm.SurveyData = new TestDTO { Sections = new List<SectionDTO> { new SectionDTO { Questions = questions } } };
            vm.UpdateAnswer(1, 11, true);
            vm.UpdateAnswer(1, 12, true);
            // On a SCALE question, selecting 12 after 11 clears 11.
            Assert.Equal(new[] { false, true }, questions[0].Answers.Select(a => a.UserSelected));
            vm.UpdateAnswer(2, 21, true);
            Assert.False(vm.SubmitCommand.CanExecute());
            vm.UpdateAnswer(2, 22, true);
            // Two ticked boxes meet RequiredAnswers 2 for the multiple-choice question; unticking
            // one drops it below the count again.
            Assert.True(vm.SubmitCommand.CanExecute());
            vm.UpdateAnswer(2, 22, false);
            Assert.False(vm.SubmitCommand.CanExecute());
            vm.UpdateAnswer(2, 22, true);
            vm.UpdateAnswer(3, 31, "");
            // An empty typed answer leaves the text answer unselected, yet Submit stays enabled,
            // as it already was before any text was typed, so the free-text question does not hold
            // Submit back.
            Assert.False(questions[2].Answers[0].UserSelected);
            Assert.True(vm.SubmitCommand.CanExecute());
            vm.IsSurveyEnabled = false;
            // A disabled survey blocks Submit even when every count is met.
            Assert.False(vm.SubmitCommand.CanExecute());
        }
    }
}
