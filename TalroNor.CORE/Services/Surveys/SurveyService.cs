/*
 * Survey calls over the base service. They fetch a test by survey or by attempt, list the member's
 * available surveys and the completed ones, submit answers with PUT, and add the member to a
 * survey group.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TalroNor.CORE.Commons;
using TalroNor.CORE.Interfaces.Surveys;
using TalroNor.CORE.Models.Surveys;
using ZalteRio.Base;
using ZalteRio.Commons;

namespace TalroNor.CORE.Services.Surveys
{
    public class SurveyService : BaseService, ISurveyService
    {
        public async Task<TestDTO> GetBySurveyId(string paxId, int surveyId) =>
            await GetAsync<TestDTO>(Api.Surveys.GetBySurveyId(paxId, surveyId));

        public async Task<TestDTO> GetByAttemptId(string paxId, int surveyId, int attemptId) =>
            await GetAsync<TestDTO>(Api.Surveys.GetByAttemptId(paxId, surveyId, attemptId));

        /// <summary>
        /// The available surveys come from the earn-points widget endpoint, not from a Surveys
        /// path.
        /// </summary>
        public async Task<List<TestItemDTO>> GetAll(string paxId) =>
            await GetAsync<List<TestItemDTO>>(Api.EarnPoints.TakeASurveyWidget(paxId));

        /// <summary>
        /// History is the list filtered by the complete status.
        /// </summary>
        public async Task<List<TestItemDTO>> GetHistory(string paxId) =>
            await GetAsync<List<TestItemDTO>>(Api.Surveys.GetByResultStatus(paxId, SurveyStatusValues.Complete));

        /// <summary>
        /// Sends the answered attempt; an empty answer (null) means it was recorded, an error array
        /// comes back as it is.
        /// </summary>
        public async Task<dynamic> SubmitSurvey(string paxId, TestDTO data) =>
            await PutAsync<object>(Api.Surveys.SubmitSurvey(paxId, data.Id, data.AttemptId), data);

        /// <summary>
        /// Posts no body. Group and survey names travel in the URL, and the server's integer answer
        /// is returned.
        /// </summary>
        public async Task<int> AddUserToSurveyGroup(string paxId, string groupName, string surveyName) =>
            await PostAsync<int>(Api.Surveys.AddUserToSurveyGroup(paxId, groupName, surveyName));
    }
}
