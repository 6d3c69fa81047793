/*
 * Finds specialists near a location and narrows the results for display. GetAllSpecialListResults
 * calls the injected IFindYourSpecialist search and keeps the last result, reusing it while the
 * location text and range stay the same. The other methods work on plain lists: CreateListToFilter
 * copies the observable results. Each filter or sort takes a list and returns either a new list
 * or, when its criterion is empty or not recognised, the same list instance, so the calls can be
 * chained.
 */
using TalroNor.Interfaces;
using ZalteRio.Interfaces;
using ZalteRio.Models.FindYourSpecialist;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace TalroNor.Services
{
    public class SpecialistFinderService : ISpecialistFinderService
    {
        public IFindYourSpecialist _findYourSpecialist { get; set; }

        /// <summary>
        /// Location text and range of the last successful search; together they form the cache key
        /// for FinalResults.
        /// </summary>
        private string CityStateZIPCode { get; set; }
        private string Range { get; set; }
        private Search LocationsResults { get; set; }
        private Search FinalResults { get; set; }
        private List<Result> FilteredResults { get; set; }

        public SpecialistFinderService(IFindYourSpecialist findYourSpecialist)
        {
            _findYourSpecialist = findYourSpecialist;
        }

        public async Task<Search> GetAllSpecialListResults(string CityStateZIPCode, string latitud, string longitud, string range, bool isZipCode)
        {
            try
            {
                // Latitude, longitude and isZipCode are not part of the key, so a call with the
                // same location text and range returns the stored result even if the coordinates
                // differ. Example: ("33101","25") runs a search, a second ("33101","25") skips it,
                // and ("33101","50") searches again.
                if (this.CityStateZIPCode != CityStateZIPCode || Range != range)
                {
                    // Key and range are stored only after a successful search, so a failed search
                    // is retried for the same input and no earlier result is returned.
                    FinalResults = null;
                    this.CityStateZIPCode = null;
                    this.Range = null;
                    // Missing coordinates are sent as empty strings; "0", "100" and the empty
                    // arguments are the same for every search.
                    var SpecialistResults = await _findYourSpecialist.Search(latitud ?? "", longitud ?? "", "0", "100", range, "", "", "", CityStateZIPCode, isZipCode);
                    FinalResults = SpecialistResults;
                    this.CityStateZIPCode = CityStateZIPCode;
                    this.Range = range;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            // Null until a search succeeds for the current input.
            return FinalResults;
        }

        public List<Result> CreateListToFilter(ObservableCollection<Result> ResultsList)
        {
            // Copies into a new list in the same order, so the filters below never change the
            // bound collection.
            List<Result> myList = new List<Result>();
            foreach (var element in ResultsList)
            {
                myList.Add(element);
            }
            return myList;
        }

        public List<Result> FilterByOnlyAspireParticipants(List<Result> myList, bool ParticipantsOnlyCheck)
        {
            if (ParticipantsOnlyCheck)
            {
                List<Result> result = new List<Result>();
                foreach (var item in myList)
                {
                    if (item.Aspire)
                    {
                        result.Add(item);
                    }
                }
                return result;
            }
            else
            {
                // Returns the same instance, not a copy, when the check is off.
                return myList;
            }
        }

        public List<Result> FilterBySpecialty(List<Result> myList, string SpecialtySelectedItem)
        {
            if (!string.IsNullOrEmpty(SpecialtySelectedItem))
            {
                List<Result> result = new List<Result>();
                // Labels are matched exactly and case-sensitively, including the spelling
                // Ophtalmology. Each label maps to the code stored in Specialty, and "All
                // Specialities" returns the input list itself.
                switch (SpecialtySelectedItem)
                {
                    case ("All Specialities"):
                        result = myList;
                        break;

                    case ("Dermatology"):
                        result = FillListFilteredBySpecialty("D", myList);
                        break;

                    case ("Plastic Surgeon"):
                        result = FillListFilteredBySpecialty("PS", myList);
                        break;

                    case ("Facial Plastic Surgeon"):
                        result = FillListFilteredBySpecialty("FPS", myList);
                        break;

                    case ("Ophtalmology"):
                        result = FillListFilteredBySpecialty("OPH", myList);
                        break;

                    // Any unknown label falls through to Other, which keeps items whose code is
                    // none of D, PS, FPS or OPH. An item with code "X" is kept; one with "PS" is
                    // not.
                    default:
                    case ("Other"):
                        foreach (var item in myList)
                        {
                            if (item.Specialty != "D" &&
                                item.Specialty != "PS" &&
                                item.Specialty != "FPS" &&
                                item.Specialty != "OPH")
                            {
                                result.Add(item);
                            }
                        }
                        break;
                }
                return result;
            }
            else
            {
                return myList;
            }
        }

        List<Result> FillListFilteredBySpecialty(string filterValue, List<Result> myList)
        {
            List<Result> resultList = new List<Result>();
            foreach (var item in myList)
            {
                // Exact, case-sensitive comparison with the code, so "d" would not match "D".
                if (item.Specialty.Equals(filterValue))
                {
                    resultList.Add(item);
                }
            }
            return resultList;
        }

        public List<Result> SortSpecialListBy(List<Result> myList, string SortClasification)
        {
            // OrderBy is stable, so items with equal keys keep their earlier order. "Practice"
            // sorts by the Specialty code, not by PracticeName, and any other value returns the
            // input unsorted.
            if (SortClasification == "Distance")
            {
                return myList.OrderBy(item => item.Distance).ToList();
            }
            else if (SortClasification == "Practice")
            {
                return myList.OrderBy(item => item.Specialty).ToList();
            }
            else
            {
                return myList;
            }
        }

        public List<Result> FilterByPracticeName(List<Result> myList, string PracticeName)
        {
            List<Result> result = new List<Result>();
            if (PracticeName != null && !PracticeName.Equals(""))
            {
                foreach (var item in myList)
                {
                    // Case-insensitive substring match: "smile" becomes "SMILE", which is found at
                    // index 7 of "BRIGHT SMILE CLINIC", so that practice is kept.
                    if (item.PracticeName.ToUpper().IndexOf(PracticeName.ToUpper())>=0)
                    {
                        result.Add(item);
                    }
                }
                return result;
            }
            else
            {
                return myList;
            }
        }

        public List<Result> FilterBySpecialistName(List<Result> myList, string SpecialistName)
        {
            List<Result> result = new List<Result>();
            if (SpecialistName != null && !SpecialistName.Equals(""))
            {
                foreach (var item in myList)
                {
                    // Only the first name in Specialists is searched, with the same
                    // case-insensitive substring rule as FilterByPracticeName.
                    if (item.Specialists[0].ToUpper().IndexOf(SpecialistName.ToUpper()) >= 0)
                    {
                        result.Add(item);
                    }
                }
                return result;
            }
            else
            {
                return myList;
            }
        }
    }
}
