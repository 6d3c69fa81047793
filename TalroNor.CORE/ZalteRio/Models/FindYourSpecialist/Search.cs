/*
 * Holds the results of a specialist search: a total count, a list of Result entries and a set of
 * filter flags. Each Result carries practice contact and address data, coordinates and distance,
 * product flags each paired with a dollar figure, and display switches. FormattedPhone is the only
 * property with logic: it builds a formatted string from Phone on every read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;

namespace ZalteRio.Models.FindYourSpecialist
{
    public class Search
    {
        /// <summary>
        /// TotalCount is stored, not counted from Results, so it may differ from Results.Count.
        /// </summary>
        public int TotalCount { get; set; }
        public List<Result> Results { get; set; }
        public FilteringOptions FilteringOptions { get; set; }

        public static implicit operator ObservableCollection<object>(Search v)
        {
            return null;
        }
    }

    public class Result
    {
        public int Id { get; set; }
        public int SpecialistsHeight { get; set; }
        public string PracticeName { get; set; }
        public object FirstName { get; set; }
        public object LastName { get; set; }
        public string Address { get; set; }
        public string AddressOptional { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
        public string Specialty { get; set; }
        public object SpecialtyDescription { get; set; }
        public object SpecialtyGroup { get; set; }
        /// <summary>
        /// Distance is a stored value and is not computed from Latitude and Longitude.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Distance { get; set; }
        public bool Aspire { get; set; }
        public bool GAIN { get; set; }
        public bool Multi { get; set; }
        public bool Lyft { get; set; }
        public bool Silk { get; set; }
        public List<string> Specialists { get; set; }
        public List<BrandLogo> BrandLogos { get; set; }
        public string PracticeURL { get; set; }
        public bool IsMultiple { get; set; }
        public bool IsSingle { get; set; }
        public bool ShowMultiple { get; set; }
        public bool Favorited { get; set; }
        public bool Dysport { get; set; }
        public bool Sculptraaes { get; set; }
        public bool RestyLane { get; set; }
        public bool Refyne { get; set; }
        public bool Defyne { get; set; }
        /// <summary>
        /// Each per-product dollar figure sits next to its product flag.
        /// </summary>
        public double DysportDollars { get; set; }
        public double SculptraaesDollars { get; set; }
        public double RestSilkL10mlDollars { get; set; }
        public double RestLyftDollars { get; set; }
        public double RestyLaneDollars { get; set; }
        public double RefyneDollars { get; set; }
        public double DefyneDollars { get; set; }
        /// <summary>
        /// TotalDollars is stored on its own and is not summed from the per-product dollar fields.
        /// </summary>
        public double TotalDollars { get; set; }
        public string Email { get; set; }
        public bool Kysse { get; set; }
        public double KysseDollars { get; set; }
        public bool Contour { get; set; }
        public double ContourDollars { get; set; }
        public bool IsEmailAvailable { get; set; }
        public bool IsWebAvailable { get; set; }
        public bool ProductsOfferedVisible { get; set; }
        /// <summary>
        /// This property is read-only and recomputed from Phone on each get. Both Regex objects are
        /// built anew on every read.
        /// </summary>
        public string FormattedPhone
        {
            get
            {
                // A null, empty or whitespace-only Phone is returned unchanged.
                if (!string.IsNullOrWhiteSpace(Phone))
                {
                    // This first strips every non-digit, so "(555) 123.4567" becomes "5551234567".
                    Regex regex = new Regex(@"[^0-9]");
                    // This then rewrites each run of ten digits as "(ddd) ddd-dddd", so
                    // "5551234567" becomes "(555) 123-4567". With fewer than ten digits nothing
                    // matches and the bare digits come back. With eleven, "15551234567" gives
                    // "(155) 512-34567", because the match starts at the first digit.
                    Regex cut = new Regex(@"(\d{3})(\d{3})(\d{4})");
                    var number = regex.Replace(Phone, "");
                    number = cut.Replace(number, "($1) $2-$3");

                    return number;
                }

                return Phone;
            }
        }
    }

    /// <summary>
    /// Five product filter switches. Result has more product flags than appear here.
    /// </summary>
    public class FilteringOptions
    {
        public bool CarriesDysport { get; set; }
        public bool CarriesSculptraaes { get; set; }
        public bool CarriesRestylane { get; set; }
        public bool CarriesRestsilkTenMil { get; set; }
        public bool CarriesRestlyft { get; set; }
    }

    /// <summary>
    /// Pairs a brand image resource name with a visibility flag. Result holds a list of these in
    /// BrandLogos.
    /// </summary>
    public class BrandLogo
    {
        public bool IsBrandVisible { get; set; }
        public string BrandImageResource { get; set; }
    }
}
