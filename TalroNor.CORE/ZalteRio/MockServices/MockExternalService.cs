/*
 * Implements IExternal with two methods that each return null in place of a task, whatever address
 * they are given.
 */
using ZalteRio.Interfaces;
using System.Threading.Tasks;

namespace ZalteRio.MockServices
{
    public class MockExternalService : IExternal
    {
        public Task<Models.FindYourSpecialist.Geocode> GeocodeData(string address)
        {
            return null;
        }
        public Task<TalroNor.CORE.Models.GoogleMaps.GeoLocationDTO> GetGeoLocationDataAsync(string address)
        {
            return null;
        }
    }
}
