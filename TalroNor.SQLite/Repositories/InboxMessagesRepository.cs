/*
 * Binds the generic repository to the PushwooshInbox table and InboxMessageDTO behind
 * IInboxMessagesRepository; both constructors only forward the logger and an optional database
 * path to the base class.
 */
using TalroNor.Common.DTOs;
using TalroNor.Common.Repositories;
using TalroNor.Common.Services.Utils;
using TalroNor.SQLite.Tables;

namespace TalroNor.SQLite.Repositories
{
	public class InboxMessagesRepository : Repository<PushwooshInbox, InboxMessageDTO>,
                                           IInboxMessagesRepository
	{
		public InboxMessagesRepository(IAppLoggerService appLoggerService) : base(appLoggerService)
		{}

		public InboxMessagesRepository(IAppLoggerService appLoggerService, string dbPath) : base(appLoggerService, dbPath)
		{ }
    }
}
