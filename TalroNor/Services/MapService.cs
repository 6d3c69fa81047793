/*
 * Turns a list of specialist search results into map pins and centers the map on a region looked
 * up from the search text, and opens an external navigation app toward the favorited provider
 * stored in SQLite. Both methods catch every exception. DisplayInMap only logs it, and
 * FavoriteMapHCPSelection reports it to analytics and returns whatever Success last held.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using TalroNor.Helpers;
using TalroNor.Interfaces;
using TalroNorSQLite;
using ZalteRio.Models.FindYourSpecialist;
using Plugin.ExternalMaps;
using Plugin.ExternalMaps.Abstractions;
using Xamarin.Forms.Maps;

namespace TalroNor.Services
{
    public class MapService : IMapService
    {
        /// <summary>
        /// DisplayInMap works on its parameters of the same names, not on these properties.
        /// </summary>
        protected IGeolocationService _geoLocationService { get; private set; }
        public ObservableCollection<Pin> Locations { get; set; }
        public Map MyMap { get; private set; }
        public ObservableCollection<Result> FilteredSpecialistList { get; set; }
        /// <summary>
        /// Holds the result of the last navigation attempt, so a failed call returns the previous
        /// value.
        /// </summary>
        public bool Success { get; set; }

        public MapService (IGeolocationService geolocationService)
        {
            _geoLocationService = geolocationService;
            FilteredSpecialistList = new ObservableCollection<Result>();
        }

        public async Task DisplayInMap(ObservableCollection<Pin> Locations, Map MyMap, ObservableCollection<Result> FilteredSpecialistList, string cityStateSearchTerm = null, string zipCodeSearchTerm = null)
        {
            try
            {
                MyMap.Pins.Clear();
                // Locations is only cleared here, while pins are added to MyMap.Pins alone.
                Locations.Clear();

                foreach (var specialist in FilteredSpecialistList)
                {
                    // Position takes latitude first, then longitude.
                    var location = new Position(specialist.Latitude, specialist.Longitude); // Latitude, Longitude
                    var pin = new Pin
                    {
                        Type = PinType.Place,
                        Position = location,
                        Label = specialist.PracticeName,
                        Address = specialist.Address
                    };
                    MyMap.Pins.Add(pin);
                }
                // City/state wins when non-empty. For example, "Austin, TX" with zip "78701" gives
                // "Austin, TX", and an empty city/state gives the zip, possibly null.
                var preferredSearch = !string.IsNullOrEmpty(cityStateSearchTerm) ? cityStateSearchTerm : zipCodeSearchTerm;

				// If this lookup throws, the pins added above stay on the map but the region is
				// not moved.
				var mapObj = await _geoLocationService.GetMapLocationObject(preferredSearch);
                MyMap.MoveToRegion(mapObj);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Takes the favorited HCP's vital information from SQLite, and passes it to the map navigation.
        /// </summary>
        public async Task<bool> FavoriteMapHCPSelection()
        {
            try
            {
                var hcp = SelectFrom.GetFavoriteHCP();
                var address = hcp?.Address;
                var latitude = Convert.ToDouble(hcp?.Latitude);
                var longitude = Convert.ToDouble(hcp?.Longitude);
                Success = await CrossExternalMaps.Current.NavigateTo(address, latitude, longitude, NavigationType.Default);
            }
            catch (Exception ex) { AnalyticsSender.SendException(ex); }
            return Success;
        }
    }
}
