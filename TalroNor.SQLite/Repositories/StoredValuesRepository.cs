/*
 * Stores StoredValueDTO values in the ValidationKeys table. It inherits all add, find, update and
 * delete behaviour and only chooses the default or a given database path.
 */
using TalroNor.Common.DTOs;
using TalroNor.Common.Enums;
using TalroNor.Common.Repositories;
using TalroNor.Common.Services.Utils;
using TalroNor.SQLite.Tables;

namespace TalroNor.SQLite.Repositories
{
    public class StoredValuesRepository : Repository<ValidationKeys, StoredValueDTO>, IStoredValuesRepository
    {
        public StoredValuesRepository(IAppLoggerService appLoggerService) : base(appLoggerService) { }

        public StoredValuesRepository(IAppLoggerService appLoggerService, string dbPath)
            : base(appLoggerService, dbPath) { }

    }


}
