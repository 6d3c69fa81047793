/*
 * Repository contract for inbox messages; it adds nothing to IRepository.
 */
using TalroNor.Common.DTOs;

namespace TalroNor.Common.Repositories
{
    public interface IInboxMessagesRepository : IRepository<InboxMessageDTO>
    {
    }
}
