/*
 * Mirrors a geocoding reply: a status string and a list of results. Each result has address parts,
 * a formatted address, a place id and geometry. Geometry holds one point and a viewport.
 */
using System.Collections.Generic;

namespace ZalteRio.Models.FindYourSpecialist
{
    public class Geocode
    {
        public List<ResultGeocode> results { get; set; }
        /// <summary>
        /// status is a raw string that callers compare themselves. results may be empty or null
        /// whatever its value.
        /// </summary>
        public string status { get; set; }
    }

    public class AddressComponent
    {
        public string long_name { get; set; }
        public string short_name { get; set; }
        public List<string> types { get; set; }
    }

    public class Location
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    /// <summary>
    /// Northeast and Southwest have identical lat and lng members but are distinct types. A corner
    /// of one kind cannot be assigned to the other.
    /// </summary>
    public class Northeast
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Southwest
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    /// <summary>
    /// The viewport is given by its two corners, northeast and southwest.
    /// </summary>
    public class Viewport
    {
        public Northeast northeast { get; set; }
        public Southwest southwest { get; set; }
    }

    public class Geometry
    {
        public Location location { get; set; }
        public string location_type { get; set; }
        public Viewport viewport { get; set; }
    }

    /// <summary>
    /// The property names use snake_case, unlike the PascalCase members of Search.cs in the same
    /// namespace.
    /// </summary>
    public class ResultGeocode
    {
        public List<AddressComponent> address_components { get; set; }
        public string formatted_address { get; set; }
        public Geometry geometry { get; set; }
        public string place_id { get; set; }
        public List<string> postcode_localities { get; set; }
        public List<string> types { get; set; }
    }
}
