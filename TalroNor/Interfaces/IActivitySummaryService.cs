/*
 * Fetches dynamic data from two links, and turns such data, for a category and date, into
 * ActivityDetail lists.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TalroNor.Models;

namespace TalroNor.Interfaces
{
    public interface IActivitySummaryService
    {
        List<ActivityDetail> ProcessResponse(dynamic data, string categoryType, string activityDate);
        Task<dynamic> serviceCallAsync(string detailsLink, string categoryLink);
    }
}
