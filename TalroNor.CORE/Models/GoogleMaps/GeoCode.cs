/*
 * Maps a Google Maps Geocoding API response, with each property bound by JsonProperty to the API's
 * snake_case key. GeoLocationDTO holds the status and the results. Each ResultDTO carries address
 * components, formatted address, geometry, place id, postcode localities and types.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Collections.Generic;

namespace TalroNor.CORE.Models.GoogleMaps
{
    /// <summary>
    /// Derives from BindableBase, yet its auto-properties raise no change notifications when set.
    /// </summary>
    public class GeoLocationDTO : BindableBase
    {
        [JsonProperty("results")]
        public List<ResultDTO> Results { get; set; }

        /// <summary>
        /// The API's status text, such as OK or ZERO_RESULTS.
        /// </summary>
        [JsonProperty("status")]
        public string Status { get; set; }
    }

    public class ResultDTO
    {
        [JsonProperty("address_components")]
        public List<AddressComponentDTO> AddressComponents { get; set; }

        [JsonProperty("formatted_address")]
        public string FormattedAddress { get; set; }

        [JsonProperty("geometry")]
        public GeometryDTO Geometry { get; set; }

        [JsonProperty("place_id")]
        public string PlaceId { get; set; }

        [JsonProperty("postcode_localities")]
        public List<string> PostcodeLocalities { get; set; }

        [JsonProperty("types")]
        public List<string> Types { get; set; }
    }

    public class AddressComponentDTO
    {
        [JsonProperty("long_name")]
        public string LongName { get; set; }

        [JsonProperty("short_name")]
        public string ShortName { get; set; }

        [JsonProperty("types")]
        public List<string> Types { get; set; }
    }

    /// <summary>
    /// location_type is kept as a raw string, and Bounds stays null when its key is absent.
    /// </summary>
    public class GeometryDTO
    {
        [JsonProperty("bounds")]
        public BoundsDTO Bounds { get; set; }

        [JsonProperty("location")]
        public LocationDTO Location { get; set; }

        [JsonProperty("location_type")]
        public string LocationType { get; set; }

        [JsonProperty("viewport")]
        public ViewportDTO Viewport { get; set; }
    }

    /// <summary>
    /// BoundsDTO and ViewportDTO share one shape: northeast and southwest corners as LocationDTO.
    /// </summary>
    public class BoundsDTO
    {
        [JsonProperty("northeast")]
        public LocationDTO Northeast { get; set; }

        [JsonProperty("southwest")]
        public LocationDTO Southwest { get; set; }
    }

    public class LocationDTO
    {
        /// <summary>
        /// lat and lng are read as double degrees.
        /// </summary>
        [JsonProperty("lat")]
        public double Latitude { get; set; }

        [JsonProperty("lng")]
        public double Longitude { get; set; }
    }

    public class ViewportDTO
    {
        [JsonProperty("northeast")]
        public LocationDTO Northeast { get; set; }

        [JsonProperty("southwest")]
        public LocationDTO Southwest { get; set; }
    }


}
