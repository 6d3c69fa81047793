/*
 * Turns a city, state or ZIP search text into a Geocode, or into a MapSpan used to position a map.
 */
using System.Threading.Tasks;
using Xamarin.Forms.Maps;
using ZalteRio.Models.FindYourSpecialist;

namespace TalroNor.Interfaces
{
    public interface IGeolocationService
    {
        Task<Geocode> GetGeolocationData(string CityStateZIPCode);
        Task<MapSpan> GetMapLocationObject(string LocationSearchTerm);
    }
}
