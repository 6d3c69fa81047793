/*
 * Declares survey calls keyed by a string pax id and int ids: fetching by survey or by attempt,
 * listing current and past items, submitting, and adding a participant to a group.
 */
using TalroNor.CORE.Models.Surveys;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalroNor.CORE.Interfaces.Surveys
{
    public interface ISurveyService
    {
        Task<TestDTO> GetBySurveyId(string paxId, int surveyId);
        Task<TestDTO> GetByAttemptId(string paxId, int surveyId, int attemptId);
        Task<List<TestItemDTO>> GetAll(string paxId);
        Task<List<TestItemDTO>> GetHistory(string paxId);
        Task<dynamic> SubmitSurvey(string paxId, TestDTO data);
        Task<int> AddUserToSurveyGroup(string paxId, string groupName, string surveyName);
    }
}
