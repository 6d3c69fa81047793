using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using Prism.Ioc;
using Prism.Navigation;
using TalroNor.Backend;
using TalroNor.CORE.Models.Surveys;
using TalroNor.ViewModels.Surveys;
using Xamarin.Essentials;
using Xunit;

namespace TalroNor.Tests.Surveys
{
    // Job 20: take a survey (each question type), the success popup, the history read-only, the
    // survey-group link; the answer rules of the app and the server's checks of a submission.
    public class SurveyTests
    {
        private static Participant New()
        {
            var store = Phone.Server;
            var p = new Participant { PaxId = ++store.LastId, Email = $"survey{store.LastId}@example.com", Password = "Welcome#2024", LastLogin = DateTime.Now };
            lock (store) store.Participants.Add(p);
            return p;
        }

        private static string After(string screen, string line) => screen.Split('\n').SkipWhile(l => l != line).Skip(1).FirstOrDefault();

        [Fact]
        public void A_group_link_signs_in_adds_its_survey_and_a_survey_answered_moves_to_the_history_with_its_points()
        {
            var p = New();
            var phone = Phone.Open();
            try
            {
                phone.Run("link https://www.loyalty.example/survey?groupName=clinic-evening&surveyName=Clinic%20evening%20feedback");
                phone.Run("type Email Address " + p.Email);
                phone.Run("type Password Welcome#2024");
                Assert.Contains("Label: Clinic evening feedback", phone.Run("tap Submit"));
                foreach (var step in new[] { "tap CloseViewCommand", "tap ToggleMenuCommand", "select Rewards", "tap Activity Summary", "tap Learn more" })
                    phone.Run(step);
                var open = phone.Run("tap Take a Survey");
                Assert.Contains("Label: Clinic evening feedback", open);
                Assert.Contains("Label: Skin care habits", open);

                phone.Run("tap Your treatment experience");
                foreach (var step in new[] { "toggle Neutral", "toggle Satisfied", "toggle True", "toggle From a friend" })
                {
                    phone.Run(step);
                    Assert.Contains("! Submit is disabled", phone.Run("tap Submit"));
                }
                phone.Run("toggle Skin care tips");
                phone.Run("toggle New offers");
                var answered = phone.Run("type Your comments Friendly staff");
                Assert.Contains("RadioButton Neutral: off", answered);
                Assert.Contains("RadioButton Satisfied: on", answered);
                Assert.Contains("You've earned 25 points!", phone.Run("tap Submit"));
                var today = DateTime.Today.ToString("MM/dd/yyyy");
                Assert.Contains($"Group: {today} | Bonus Points Earned", phone.Run("tap OK"));

                phone.Run("pick StartDatePckr 2020-01-01");
                phone.Run("pick EndDatePckr 2020-06-01");
                phone.Run("tap Learn more");
                Assert.DoesNotContain("Your treatment experience", phone.Run("tap Take a Survey"));
                var history = phone.Run("tap View survey history");
                Assert.Equal("Label: " + today, After(history, "Label: 25 Points Earned"));
                var review = phone.Run("tap View answers");
                Assert.Contains("Label: Survey History", review);
                Assert.Contains("CheckBox New offers: on", review);
                Assert.Contains("Entry Your comments: Friendly staff", review);
                Assert.DoesNotContain("Button: Submit", review);
                Assert.Contains("! Neutral is disabled", phone.Run("toggle Neutral"));
                Assert.Equal(25, p.Bonuses.Sum(b => b.Amount));
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void A_required_free_text_left_empty_is_refused_by_the_server_and_the_app_says_so()
        {
            var p = New();
            var phone = Phone.Open();
            try
            {
                SecureStorage.SetAsync("authToken", Phone.Server.NewToken(p)).Wait();
                SecureStorage.SetAsync("paxId", p.PaxId.ToString()).Wait();
                phone.Ui.Invoke(() => phone.App.Container.Resolve<INavigationService>().NavigateAsync("SurveyPage", new NavigationParameters { { "surveyId", 8 } }));
                phone.Ui.WaitIdle();
                phone.Run("toggle Every day");
                phone.Run("toggle Cleanser");
                Assert.Contains("Submit is disabled", phone.Run("tap Submit"));
                phone.Run("toggle Serum");
                Assert.Contains("An error occurred", phone.Run("tap Submit"));
                Assert.Empty(p.Bonuses);
            }
            finally { phone.Stop(); }
        }

        [Fact]
        public void The_app_counts_one_choice_for_single_types_each_box_for_multiple_choice_and_typed_text()
        {
            QuestionDTO Q(int id, string type, int required) => new QuestionDTO
            {
                Id = id, QuestionTypeCode = type, RequiredAnswers = required,
                Answers = new List<AnswerDTO> { new AnswerDTO { Id = id * 10 + 1 }, new AnswerDTO { Id = id * 10 + 2 } }
            };
            var vm = new SurveyViewModel(null, null, null, null);
            var questions = new List<QuestionDTO> { Q(1, "SCALE", 1), Q(2, "MULTIPLE_CHOICE", 2), Q(3, "USER_RESPONSE", 1) };
            vm.SurveyData = new TestDTO { Sections = new List<SectionDTO> { new SectionDTO { Questions = questions } } };
            vm.UpdateAnswer(1, 11, true);
            vm.UpdateAnswer(1, 12, true);
            Assert.Equal(new[] { false, true }, questions[0].Answers.Select(a => a.UserSelected));
            vm.UpdateAnswer(2, 21, true);
            Assert.False(vm.SubmitCommand.CanExecute());
            vm.UpdateAnswer(2, 22, true);
            Assert.True(vm.SubmitCommand.CanExecute());
            vm.UpdateAnswer(2, 22, false);
            Assert.False(vm.SubmitCommand.CanExecute());
            vm.UpdateAnswer(2, 22, true);
            vm.UpdateAnswer(3, 31, "");
            Assert.False(questions[2].Answers[0].UserSelected);
            Assert.True(vm.SubmitCommand.CanExecute());
            vm.IsSurveyEnabled = false;
            Assert.False(vm.SubmitCommand.CanExecute());
        }

        [Fact]
        public void The_server_checks_each_answer_completes_once_and_opens_group_surveys_to_members()
        {
            var app = Server.Build("http://127.0.0.1:0", null, out var store);
            app.StartAsync().Wait();
            var p = new Participant { PaxId = 2600001 };
            store.Participants.Add(p);
            var web = new HttpClient { BaseAddress = new Uri(app.Urls.First()) };
            web.DefaultRequestHeaders.Add("Auth-Token", store.NewToken(p));
            var tests = $"/api/rest/participants/{p.PaxId}/tests";
            (HttpStatusCode, string) Send(HttpMethod method, string path, object body = null)
            {
                var r = web.SendAsync(new HttpRequestMessage(method, path) { Content = body == null ? null : new StringContent(body.ToString(), Encoding.UTF8, "application/json") }).Result;
                return (r.StatusCode, r.Content.ReadAsStringAsync().Result);
            }
            int[] Ids(string path) => JsonNode.Parse(Send(HttpMethod.Get, path).Item2).AsArray().Select(t => (int)t["id"]).ToArray();

            Assert.Equal(new[] { 7, 8 }, Ids(tests));
            Assert.Equal(HttpStatusCode.NotFound, Send(HttpMethod.Get, tests + "/9").Item1);
            var test = JsonNode.Parse(Send(HttpMethod.Get, tests + "/8").Item2);
            var attempt = tests + "/8/attempts/" + test["attemptId"];
            Assert.Equal((int)test["attemptId"], (int)JsonNode.Parse(Send(HttpMethod.Get, tests + "/8").Item2)["attemptId"]);
            JsonObject Body(params (int q, int a, string text)[] chosen) => new JsonObject
            {
                ["Id"] = 8, ["Sections"] = new JsonArray(new JsonObject { ["Questions"] = new JsonArray(chosen.Select(c => (JsonNode)new JsonObject
                { ["Id"] = c.q, ["Answers"] = new JsonArray(new JsonObject { ["Id"] = c.a, ["UserSelected"] = true, ["UserResponse"] = c.text }) }).ToArray()) })
            };
            string[] Codes(JsonObject body) => JsonNode.Parse(Send(HttpMethod.Put, attempt, body).Item2).AsArray().Select(e => $"{e["field"]}:{e["code"]}").ToArray();

            Assert.Equal(new[] { "question812:ANSWER_REQUIRED", "question813:ANSWER_REQUIRED" }, Codes(Body((811, 8111, null), (812, 8121, null), (813, 8131, " "))));
            Assert.Equal(new[] { "question811:TOO_MANY_ANSWERS", "question812:UNKNOWN_ANSWER" },
                Codes(Body((811, 8111, null), (811, 8112, null), (812, 8111, null), (813, 8131, "Cleanser"))));
            Assert.Equal((HttpStatusCode.OK, ""), Send(HttpMethod.Put, attempt, Body((811, 8112, null), (812, 8121, null), (812, 8123, null), (813, 8131, " Serum "))));
            Assert.Equal(HttpStatusCode.Conflict, Send(HttpMethod.Put, attempt, Body()).Item1);
            Assert.Equal(HttpStatusCode.Conflict, Send(HttpMethod.Get, tests + "/8").Item1);
            var done = JsonNode.Parse(Send(HttpMethod.Get, attempt).Item2);
            Assert.Equal("COMPLETE", (string)done["testResultStatusTypeCode"]);
            Assert.Equal("Serum", (string)done["sections"][0]["questions"][2]["answers"][0]["userResponse"]);
            Assert.Equal(new[] { false, true }, done["sections"][0]["questions"][0]["answers"].AsArray().Take(2).Select(a => (bool)a["userSelected"]));
            Assert.Equal(new[] { 8 }, Ids(tests + "?testResultStatusTypeCode=COMPLETE"));
            Assert.Equal(25, p.Bonuses.Single().Amount);

            Assert.Equal(HttpStatusCode.NotFound, Send(HttpMethod.Post, $"/api/rest/participants/{p.PaxId}/add-group?groupName=clinic-evening&surveyName=Skin care habits").Item1);
            Assert.Equal("9", Send(HttpMethod.Post, $"/api/rest/participants/{p.PaxId}/add-group?groupName=clinic-evening&surveyName=clinic evening feedback").Item2);
            Assert.Equal(new[] { 7, 9 }, Ids(tests));
            Assert.Equal(HttpStatusCode.Forbidden, Send(HttpMethod.Get, $"/api/rest/participants/{p.PaxId + 1}/tests").Item1);
        }
    }
}
