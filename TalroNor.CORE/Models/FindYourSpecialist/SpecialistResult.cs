/*
 * One practice in a specialist search: favorite flag, id, name, phone, specialist names, address
 * parts, coordinates and a Distance value.
 */
using System.Collections.Generic;

namespace TalroNor.CORE.Models.FindYourSpecialist
{
    public class SpecialistResult
    {
        public bool Favorited { get; set; }
        public int Id { get; set; }
        public string PracticeName { get; set; }
        public string Phone { get; set; }
        public List<string> Specialists { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Distance { get; set; }
    }

}
