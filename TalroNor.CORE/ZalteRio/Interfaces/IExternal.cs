/*
 * Declares address geocoding; both methods take the same address string and differ only in their
 * result type.
 */
using TalroNor.CORE.Models.GoogleMaps;
using ZalteRio.Models.FindYourSpecialist;
using System.Threading.Tasks;

namespace ZalteRio.Interfaces
{
    public interface IExternal
    {
        [System.Obsolete("GeocodeData is deprecated, please use GetGeoLocationDataAsync instead.")]
        Task<Geocode> GeocodeData(string address);

        Task<GeoLocationDTO> GetGeoLocationDataAsync(string address);
    }
}
