/*
 * Turns free-text place input such as a city, state or ZIP code into coordinates through the
 * external geocoding service. GetLatitude and GetLongitude each make their own lookup and return
 * the first result's value. GetMapLocationObject uses the other lookup method to centre a 13-mile
 * map span on the first result. Each lookup method logs exceptions to the console and returns 0 or
 * null instead of rethrowing.
 */
using TalroNor.Interfaces;
using ZalteRio.Interfaces;
using ZalteRio.Models.FindYourSpecialist;
using TalroNor.CORE.Models.GoogleMaps;
using System;
using System.Threading.Tasks;
using System.Linq;
using TalroNor.CORE.Interfaces;
using TalroNor.Helpers;
using System.Data.Common;
using Xamarin.Forms.Maps;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TalroNor.Services
{
    public class GeolocationService : IGeolocationService
    {

        public IExternal _externalService { get; set; }

        /// <summary>
        /// Shared by the lookups: each lookup resets these to 0 at its start and leaves them
        /// holding its last result.
        /// </summary>
        private double Latitude { get; set; }
        private double Longitude { get; set; }
        public GeolocationService(IExternal externalService)
        {
            _externalService = externalService;
            // On Android only, the string returned by ISignatureDependency is written to secure
            // storage under "fingerprint". The write is started but not awaited.
            if (Device.RuntimePlatform == Device.Android)
            {
                string Fingerprint = DependencyService.Get<ISignatureDependency>().GetSHA1();
                SecureStorage.SetAsync("fingerprint", Fingerprint);
            }
        }

        public async Task<double> GetLatitude(string CityStateZIPCode)
        {

            try
            {
                // Reset first so that a null geocode, an empty result list or a thrown exception
                // yields 0 rather than an earlier value.
                Latitude = 0;
                Geocode geocode = await _externalService.GeocodeData(CityStateZIPCode);
                if (geocode != null)
                    if (geocode.results.Count > 0)
                    {
                        Latitude = geocode.results[0].geometry.location.lat;
                    }
            }
                catch (Exception EX) { Console.WriteLine(EX); }

            return Latitude;
        }

        public async Task<double> GetLongitude(string CityStateZIPCode)
        {
            try
            {
                Longitude = 0;
                Geocode geocode = await _externalService.GeocodeData(CityStateZIPCode);
                if (geocode != null)
                    if (geocode.results.Count > 0)
                    {
                        Longitude = geocode.results[0].geometry.location.lng;
                    }

            }
            catch (Exception EX) { Console.WriteLine(EX); }

            return Longitude;
        }

        public async Task<Geocode> GetGeolocationData(string CityStateZIPCode)
        {
            try
            {
                return await _externalService.GeocodeData(CityStateZIPCode);
            }
            catch (Exception EX) { Console.WriteLine(EX); return null; }
        }

        public async Task<MapSpan> GetMapLocationObject(string LocationSearchTerm)
        {
            try
            {
                Latitude = 0;
                Longitude = 0;

                GeoLocationDTO geocode = await _externalService.GetGeoLocationDataAsync(LocationSearchTerm);
                // If any level of this null-conditional chain is missing, location stays null and
                // the span is centred on (0, 0).
                LocationDTO location = geocode?.Results?.FirstOrDefault()?.Geometry?.Location;
                if (location != null)
                {
                    Latitude = location.Latitude;
                    Longitude = location.Longitude;
                }
                // The radius is fixed at 13 miles around the chosen centre.
                MapSpan map = MapSpan.FromCenterAndRadius(
                                                                                new Position(Latitude, Longitude),
                                                                                Distance.FromMiles(13));
                return map;
            }
            catch (Exception EX) { Console.WriteLine(EX); return null; }

        }

    }
}
