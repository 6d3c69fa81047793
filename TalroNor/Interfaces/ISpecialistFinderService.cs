/*
 * Searches specialists asynchronously by place text, latitude, longitude and range, then narrows
 * the results with synchronous list steps. CreateListToFilter turns the observable collection into
 * a plain list. Each filter or sort takes a list and returns one, so the steps can be chained.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ZalteRio.Models.FindYourSpecialist;

namespace TalroNor.Interfaces
{
    public interface ISpecialistFinderService
    {
        /// <summary>
        /// Latitude and longitude arrive as strings; isZipCode tells the search how to read
        /// CityStateZIPCode.
        /// </summary>
        Task<Search> GetAllSpecialListResults(string CityStateZIPCode, string latitud, string longitud, string range, bool isZipCode);
        List<Result> CreateListToFilter(ObservableCollection<Result> ResultsList);
        List<Result> FilterByOnlyAspireParticipants(List<Result> myList, bool ParticipantsOnlyCheck);
        List<Result> FilterBySpecialty(List<Result> myList, string SpecialtySelectedItem);
        List<Result> SortSpecialListBy(List<Result> myList, string SortClasification);
        List<Result> FilterByPracticeName(List<Result> myList, string PracticeName);
        List<Result> FilterBySpecialistName(List<Result> myList, string SpecialistName);
    }
}
