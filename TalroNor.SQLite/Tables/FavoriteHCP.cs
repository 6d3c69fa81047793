/*
 * Defines the row for the saved favorite record. Insert.SaveFavoriteHCP clears the table before
 * writing, and SelectFrom.GetFavoriteHCP reads back the first row, so the table is used as a
 * single-record store. Nearly every scalar value, including flag-like fields such as IsMultiple or
 * Favorited and the Dollars amounts, is stored as a string exactly as given. The two list
 * properties are marked as text blobs, and BrandLogo is only the element type of one of those
 * lists, not a table of its own.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;

namespace TalroNor.SQLite.Tables
{
    public class FavoriteHCP
    {
        /// <summary>
        /// Id is unique but is not the primary key, so the table has no primary key; a second
        /// insert with the same Id conflicts on this constraint.
        /// </summary>
        [Unique]
        public int Id { get; set; }

        public int SpecialistsHeight { get; set; }

        public string PracticeName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Address { get; set; }
        public string AddressOptional { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }

        public string Specialty { get; set; }
        public string SpecialtyDescription { get; set; }
        public string SpecialtyGroup { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Distance { get; set; }

        public string Aspire { get; set; }
        public string GAIN { get; set; }
        public string Multi { get; set; }
        public string Lyft { get; set; }
        public string Silk { get; set; }

        /// <summary>
        /// Marked to be serialized as text into the column SpecialistsBlobbed instead of being
        /// stored as a related table.
        /// </summary>
        [TextBlob("SpecialistsBlobbed")]
        public List<string> Specialists { get; set; }

        /// <summary>
        /// Marked to be serialized as text into the column BrandLogosBlobbed, so each BrandLogo
        /// exists only inside that text.
        /// </summary>
        [TextBlob("BrandLogosBlobbed")]
        public List<BrandLogo> BrandLogos { get; set; }
        
        public string PracticeURL { get; set; }
        public string IsMultiple { get; set; }
        public string IsSingle { get; set; }
        public string ShowMultiple { get; set; }
        public string Favorited { get; set; }

        public string Dysport { get; set; }
        public string Sculptraaes { get; set; }
        public string RestyLane { get; set; }
        public string Refyne { get; set; }
        public string Defyne { get; set; }
        public string DysportDollars { get; set; }
        public string SculptraaesDollars { get; set; }
        public string RestSilkL10mlDollars { get; set; }
        public string RestLyftDollars { get; set; }
        public string RestyLaneDollars { get; set; }
        public string RefyneDollars { get; set; }
        public string DefyneDollars { get; set; }
        public string TotalDollars { get; set; }

        public string Email { get; set; }
        public string Kysse { get; set; }
        public string KysseDollars { get; set; }
        public string Contour { get; set; }
        public string ContourDollars { get; set; }
        public string IsEmailAvailable { get; set; }
        public string IsWebAvailable { get; set; }
        public string ProductsOfferedVisible { get; set; }
    }

    /// <summary>
    /// Element type of FavoriteHCP.BrandLogos; it lives only inside the serialized text and has no
    /// table of its own.
    /// </summary>
    public class BrandLogo
    {
        public string IsBrandVisible { get; set; }
        public string BrandImageResource { get; set; }
    }


}
