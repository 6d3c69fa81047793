/*
 * Repository contract for stored values; it adds nothing to IRepository.
 */
using TalroNor.Common.DTOs;

namespace TalroNor.Common.Repositories
{
    public interface IStoredValuesRepository : IRepository<StoredValueDTO>
    {
    }
}
