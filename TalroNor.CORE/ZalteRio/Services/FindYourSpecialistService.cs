/*
 * Searches for specialists by issuing one GET through BaseService and deserializing the reply as a
 * Search.
 */
using System;
using System.Threading.Tasks;
using ZalteRio.Base;
using ZalteRio.Commons;
using ZalteRio.Interfaces;
using ZalteRio.Models.FindYourSpecialist;

namespace ZalteRio.Services
{
    public class FindYourSpecialistService : BaseService, IFindYourSpecialist
    {
        public async Task<Search> Search(string latitude, string longitude, string skip, string take, string radius, string specialty, string doctorName, string sortBy, string cityStateOrZip, bool isZipCode)
        {
            // isZipCode picks the URL builder. True treats cityStateOrZip as a zip code and uses
            // SearchZipCode. False treats it as a city, state or address and uses
            // SearchCityStateAddress. Every other argument passes through unchanged as a string.
            if (isZipCode)
            {
                return await GetAsync<Search>(Api.FindYourSpecialist.SearchZipCode(latitude, longitude, skip, take, radius, specialty, doctorName, sortBy, cityStateOrZip));
            }
            else
            {
                return await GetAsync<Search>(Api.FindYourSpecialist.SearchCityStateAddress(latitude, longitude, skip, take, radius, specialty, doctorName, sortBy, cityStateOrZip));
            }
        }
    }
}
