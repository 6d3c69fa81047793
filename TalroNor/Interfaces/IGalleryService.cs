/*
 * Asynchronously lists treatment dates as strings, and loads one TreatmentActivityResponse for a
 * given date and paxId.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TalroNor.CORE.Models.MyRewards.Activity_Summary;

namespace TalroNor.Interfaces
{
    public interface IGalleryService
    {
        Task<List<string>> FillTreatmentDates();
        Task<TreatmentActivityResponse> GetTreatmentFromHref(string treatmentDate, string paxId);
    }
}
