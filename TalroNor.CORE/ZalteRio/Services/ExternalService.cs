/*
 * Implements IExternal with two geocoding calls that post to the URL
 * Api.FindYourSpecialist.GeocodingGoogleMaps returns for an address; they differ only in reading
 * the reply as Geocode or as GeoLocationDTO.
 */
using TalroNor.CORE.Models.GoogleMaps;
using ZalteRio.Base;
using ZalteRio.Commons;
using ZalteRio.Interfaces;
using ZalteRio.Models.FindYourSpecialist;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;

namespace ZalteRio.Services
{
    public class ExternalService : ExternalBaseService, IExternal
    {
        public async Task<Geocode> GeocodeData(string address)
        {
            return await PostAsync<Geocode>(Api.FindYourSpecialist.GeocodingGoogleMaps(address));
        }

        public async Task<GeoLocationDTO> GetGeoLocationDataAsync(string address)
        {
            return await PostAsync<GeoLocationDTO>(Api.FindYourSpecialist.GeocodingGoogleMaps(address));
        }
    }
}
