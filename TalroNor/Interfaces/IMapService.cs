/*
 * DisplayInMap takes the pin collection, the map and the filtered specialist results, plus
 * optional city-state and ZIP terms that default to null. The other call returns a bool
 * asynchronously.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms.Maps;
using ZalteRio.Models.FindYourSpecialist;

namespace TalroNor.Interfaces
{
    public interface IMapService
    {
        Task DisplayInMap(ObservableCollection<Pin> Locations, Map MyMap, ObservableCollection<Result> FilteredSpecialistList, string cityStateSearchTerm = null, string zipCodeSearchTerm = null);
        Task<bool> FavoriteMapHCPSelection();
    }
}
