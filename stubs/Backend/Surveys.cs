// Surveys ("tests") on the loyalty server: the surveys open to a participant and the history by
// result status, a survey with a new or open attempt, an attempt with its answers, the submitted
// attempt (checked against the questions' required answers; completing it awards the survey's
// points as a bonus and moves it to the history) and joining a survey group, which opens that
// group's surveys. Definitions are seeded in data/surveys.json; a survey with a "group" is open
// only to the group's members. A survey's result status is that of its last attempt.
using System.Text.Json;

namespace TalroNor.Backend;

public record SurveyChoice(int Id, string Text, bool Selected, bool UserSelected, string UserResponse);
public record SurveyQuestion(int Id, string QuestionTypeCode, string Text, int RequiredAnswers, int MaxAnswers, List<SurveyChoice> Answers);
public record SurveySection(int Id, string Name, bool ShowName, List<SurveyQuestion> Questions);
public record SurveyTest(int Id, string Name, string Description, DateTime FromDate, DateTime ThruDate, int Points, string Group, List<SurveySection> Sections);

/// <summary>A participant's attempt at a survey: IN_PROGRESS until submitted (COMPLETE); Answers maps
/// each chosen answer to its typed response ("" for a choice).</summary>
public class SurveyAttempt
{
    public int Id { get; set; }
    public int SurveyId { get; set; }
    public string Status { get; set; } = "IN_PROGRESS";
    public DateTime TakenDate { get; set; }
    public DateTime? CompletionDate { get; set; }
    public Dictionary<int, string> Answers { get; set; } = new();
}

public partial class Participant
{
    public List<SurveyAttempt> SurveyAttempts { get; set; } = new();
    public List<string> SurveyGroups { get; set; } = new();
}

public partial class Store
{
    public int LastAttemptId { get; set; } = 900000;
}

public static partial class Server
{
    static void MapSurveys(WebApplication app, Store store)
    {
        List<SurveyTest> All() => store.Seed("surveys.json").Deserialize<List<SurveyTest>>(Web);
        bool Open(Participant p, SurveyTest s) => (s.Group == null || p.SurveyGroups.Contains(s.Group)) && s.FromDate <= DateTime.Now && DateTime.Now <= s.ThruDate;
        const string tests = "/api/rest/participants/{paxId}/tests";

        // The open surveys not completed; or, with testResultStatusTypeCode, those whose result has that status (ALL: any).
        app.MapGet(tests, (HttpRequest r, string paxId, string testResultStatusTypeCode) => Own(r, store, paxId, p =>
            Results.Json(All().Select(s => (s, a: p.SurveyAttempts.LastOrDefault(a => a.SurveyId == s.Id))).Select(t => (t.s, t.a, result: t.a?.Status))
                .Where(t => testResultStatusTypeCode == null ? t.result != "COMPLETE" && Open(p, t.s) : t.result != null && (testResultStatusTypeCode == "ALL" || t.result == testResultStatusTypeCode))
                .Select(t => new
                {
                    t.s.Id, attemptId = t.a?.Id ?? 0, t.s.Name, t.s.Description, t.s.FromDate, t.s.ThruDate, t.a?.TakenDate, t.a?.CompletionDate, testResultStatusTypeCode = t.result
                }))));

        app.MapGet(tests + "/{surveyId:int}", (HttpRequest r, string paxId, int surveyId) => Own(r, store, paxId, p =>
        {
            var s = All().FirstOrDefault(x => x.Id == surveyId && Open(p, x));
            if (s == null) return Errors(404, ("surveyId", "NOT_FOUND", "This survey is not open to you."));
            if (p.SurveyAttempts.Any(x => x.SurveyId == s.Id && x.Status == "COMPLETE")) return Errors(409, ("surveyId", "ALREADY_COMPLETED", "You have already completed this survey."));
            var a = p.SurveyAttempts.FirstOrDefault(x => x.SurveyId == s.Id && x.Status == "IN_PROGRESS");
            if (a == null)
            {
                p.SurveyAttempts.Add(a = new SurveyAttempt { Id = ++store.LastAttemptId, SurveyId = s.Id, TakenDate = DateTime.Now });
                store.Save();
            }
            return Results.Json(Test(s, a));
        }));

        app.MapGet(tests + "/{surveyId:int}/attempts/{attemptId:int}", (HttpRequest r, string paxId, int surveyId, int attemptId) => Own(r, store, paxId, p =>
        {
            var a = p.SurveyAttempts.FirstOrDefault(x => x.Id == attemptId && x.SurveyId == surveyId);
            return a == null ? Errors(404, ("attemptId", "NOT_FOUND", "There is no such attempt.")) : Results.Json(Test(All().First(x => x.Id == surveyId), a));
        }));

        // The answered attempt: an empty reply when recorded, else the error array.
        app.MapPut(tests + "/{surveyId:int}/attempts/{attemptId:int}", (HttpRequest r, string paxId, int surveyId, int attemptId, SurveyTest body) => Own(r, store, paxId, p =>
        {
            var a = p.SurveyAttempts.FirstOrDefault(x => x.Id == attemptId && x.SurveyId == surveyId);
            if (a == null) return Errors(404, ("attemptId", "NOT_FOUND", "There is no such attempt."));
            if (a.Status == "COMPLETE") return Errors(409, ("attemptId", "ALREADY_COMPLETED", "You have already completed this survey."));
            var s = All().First(x => x.Id == surveyId);
            var sent = (body?.Sections ?? new()).SelectMany(x => x.Questions ?? new()).ToList();
            var answers = new Dictionary<int, string>();
            var errors = new List<(string, string, string)>();
            foreach (var q in s.Sections.SelectMany(x => x.Questions))
            {
                // A blank free text is no answer (the app sends " " for one left empty).
                var chosen = sent.Where(x => x.Id == q.Id).SelectMany(x => x.Answers ?? new())
                    .Where(c => c.UserSelected && (q.QuestionTypeCode != "USER_RESPONSE" || !string.IsNullOrWhiteSpace(c.UserResponse))).ToList();
                if (chosen.Any(c => q.Answers.All(d => d.Id != c.Id)))
                    errors.Add(($"question{q.Id}", "UNKNOWN_ANSWER", "This answer is not one of the question's."));
                else if (chosen.Count < q.RequiredAnswers)
                    errors.Add(($"question{q.Id}", "ANSWER_REQUIRED", $"Please answer: {q.Text}"));
                else if (q.MaxAnswers > 0 && chosen.Count > q.MaxAnswers || q.QuestionTypeCode != "MULTIPLE_CHOICE" && chosen.Count > 1)
                    errors.Add(($"question{q.Id}", "TOO_MANY_ANSWERS", $"Too many answers: {q.Text}"));
                foreach (var c in chosen) answers[c.Id] = q.QuestionTypeCode == "USER_RESPONSE" ? c.UserResponse.Trim() : "";
            }
            if (errors.Count > 0) return Errors(400, errors.ToArray());
            (a.Answers, a.Status, a.CompletionDate) = (answers, "COMPLETE", DateTime.Now);
            p.Bonuses.Add(new Bonus { Date = DateTime.Today, Description = "Survey completed: " + s.Name, Amount = s.Points });
            return Results.Ok();
        }));

        // Joins the group and answers the id of its survey of that name.
        app.MapPost("/api/rest/participants/{paxId}/add-group", (HttpRequest r, string paxId, string groupName, string surveyName) => Own(r, store, paxId, p =>
        {
            var s = All().FirstOrDefault(x => x.Group != null && x.Group == groupName && string.Equals(x.Name, surveyName, StringComparison.OrdinalIgnoreCase));
            if (s == null) return Errors(404, ("groupName", "NOT_FOUND", "There is no such survey group."));
            if (!p.SurveyGroups.Contains(s.Group)) p.SurveyGroups.Add(s.Group);
            return Results.Json(s.Id);
        }));
    }

    /// <summary>The survey as the app reads it (TestDTO), the attempt's answers marked.</summary>
    static object Test(SurveyTest s, SurveyAttempt a) => new
    {
        s.Id, attemptId = a.Id, s.Name, s.Description, s.FromDate, s.ThruDate, testResultStatusTypeCode = a.Status, takenDate = a.TakenDate, a.CompletionDate,
        sections = s.Sections.Select(x => new
        {
            x.Id, x.Name, x.ShowName,
            questions = x.Questions.Select(q => q with { Answers = q.Answers.Select(c => a.Answers.TryGetValue(c.Id, out var text)
                ? c with { Selected = true, UserSelected = true, UserResponse = text } : c).ToList() })
        })
    };
}
