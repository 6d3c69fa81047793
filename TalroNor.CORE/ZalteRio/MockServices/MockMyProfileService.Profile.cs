/*
 * Adds the remaining IMyProfileService members to the mock. Only PaxId holds any state.
 */
using System.Threading.Tasks;
using TalroNor.CORE.Models.MyProfile;
using ZalteRio.Models.MyProfile;

namespace ZalteRio.MockServices
{
    /// <summary>
    /// The IMyProfileService members that MockMyProfileService.cs lacks; like its other unfilled
    /// calls they return null.
    /// </summary>
    public partial class MockMyProfileService
    {
        public string PaxId { get; set; }

        /// <summary>
        /// Marked async without an await, so it clears PaxId and returns an already completed task.
        /// </summary>
        public async Task ClearData() => PaxId = null;

        public Task<ConsumerVerifyProfileDTO> GetConsumerVerifyInfo() => null;

        public Task<object> SetConsumerVerifyInfo(ConsumerVerifyProfileDTO data) => null;

        public Task<PageDTO> SearchAttributeByName(long paxId, string attributeName) => null;

        public Task<AttributeDTO> CreateAttribute(long paxId, AttributeDTO data) => null;

        public Task<AttributeDTO> UpdateAttribute(long paxId, AttributeDTO data) => null;

        public Task<object> DeleteMyAccount() => null;
    }
}
