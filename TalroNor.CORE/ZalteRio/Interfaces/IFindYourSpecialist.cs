/*
 * Declares one search whose coordinates, paging, radius and filters all pass as strings; only
 * isZipCode is a bool.
 */
using ZalteRio.Models.FindYourSpecialist;
using System.Threading.Tasks;

namespace ZalteRio.Interfaces
{
    public interface IFindYourSpecialist
    {
        Task<Search> Search(string latitude, string longitude, string skip, string take, string radius, string specialty, string doctorName, string sortBy, string cityStateOrZip, bool isZipCode);
    }
}
