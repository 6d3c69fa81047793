/*
 * Loads the member's activity headers for the past year and keeps only the treatment entries,
 * exposing them as Header objects and as MM/dd/yyyy strings. FillTreatmentDates refills the
 * Headers and TreatmentDates lists, which persist on the instance between calls.
 * GetTreatmentFromHref converts a chosen date back to the item format, fetches the headers again
 * and follows the first matching entry's first link to load its treatment details.
 */
using TalroNor.Interfaces;
using TalroNor.Models;
using ZalteRio.Interfaces;
using TalroNor.CORE.Models.MyRewards.Activity_Summary;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalroNor.CORE.Interfaces;
using System.Linq;

namespace TalroNor.Services
{
    public class GalleryService : IGalleryService
    {
        private readonly IMyRewards _myRewards;
        private readonly IMyProfileService _myProfileService;

        /// <summary>
        /// Last header response. It is replaced on every FillTreatmentDates call, and a newly
        /// constructed response takes its place when the fetch throws.
        /// </summary>
        ActivityHeadersResponse ActivitySummary;

        public List<Header> Headers { get; }

        private List<string> TreatmentDates { get; set; }

        public GalleryService(IMyRewards myRewards, IMyProfileService myProfileService)
        {
            _myRewards = myRewards;
            _myProfileService = myProfileService;
            TreatmentDates = new List<string>();
            Headers = new List<Header>();
        }

        public async Task<List<string>> FillTreatmentDates()
        {
            var FromDate = DateTime.Now;
            FromDate = FromDate.AddYears(-1);
            string FirstDate = FromDate.ToString("yyyy-MM-dd");

            var ToDate = DateTime.Now;
            string LastDate = ToDate.ToString("yyyy-MM-dd");

            string PaxId = _myProfileService.PaxId;
            try
            {
                try
                {
                    ActivitySummary = await _myRewards.ActivityHeaders(PaxId, FirstDate, LastDate);
                }
                catch (Exception EX)
                {
                    Console.WriteLine(EX);
                    ActivitySummary = new ActivityHeadersResponse();
                }

                // When no items are reported, Headers and TreatmentDates keep their earlier
                // contents and a fresh empty list is returned.
                if (ActivitySummary.TotalItems > 0)
                {
                    Headers.Clear();
                    TreatmentDates.Clear();

                    foreach (HeaderItem item in ActivitySummary.Items)
                    {
                        // Assumes item.Date starts as yyyy-MM-dd. Characters 5–9 give MM-dd, which
                        // becomes MM/dd, so the stored date reads MM/dd/yyyy.
                        string Year = item.Date.Substring(0, 4);
                        string day_month = item.Date.Substring(5, 5).Replace("-", "/");
                        string date = $"{day_month}/{Year}";

                        if (item.Type.Equals("TREATMENT"))
                        {
                            // Only the first link of each treatment item becomes its details link,
                            // and every header starts unselected.
                            Headers.Add(new Header() { Date = date, DetailsLink = item.Links[0].href, Selected = false, CategoryName = item.Type });
                            TreatmentDates.Add(date);
                        }
                    }

                    return TreatmentDates;
                }
                else return new List<string>();

            }
            catch (Exception EX)
            {
                throw EX;
            }

        }

        public async Task<TreatmentActivityResponse> GetTreatment(string linkSelected)
        {
            return await _myRewards.TreatmentActivity(linkSelected);
        }

        public async Task<TreatmentActivityResponse> GetTreatmentFromHref(string treatmentDate, string paxId)
        {
            var activityHeadersRequest = await _myRewards.ActivityHeaders(paxId, fromDate: DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd"), toDate: DateTime.Now.ToString("yyyy-MM-dd"));

            // Reverses the format FillTreatmentDates produces. Characters 6–9 are the year and the
            // first five are MM/dd, so MM/dd/yyyy becomes yyyy-MM-dd to match item.Date.
            treatmentDate = $"{treatmentDate.Substring(6, 4)}-{treatmentDate.Substring(0, 5).Replace("/", "-")}";

            // Header[0] below throws when no treatment item has that date.
            var Header = activityHeadersRequest.Items.Where(item => item.Date.Equals(treatmentDate) && item.Type.Equals("TREATMENT")).ToList();

            return await GetTreatment(Header[0].Links[0].href);
        }
    }
}
