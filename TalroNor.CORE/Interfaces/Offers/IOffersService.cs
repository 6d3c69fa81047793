/*
 * Declares paged offer listing, per-offer tab titles and tab content, and active top offers. The
 * top offers are reachable both through the read-only ActiveTopItems property and through
 * GetActiveTopItems, and LoadActiveTopItems returns no value.
 */
using TalroNor.CORE.Models.EarnPoints;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;

namespace TalroNor.CORE.Interfaces.Offers
{
    public interface IOffersService : INotifyPropertyChanged
    {
        ICollection<OffersList> ActiveTopItems { get; }
        Task<ObservableCollection<OffersList>> OffersList(string status, int page, int size, string sort);
        Task<IList<string>> OfferSelectedTabs(int promoId);
        Task<string> OfferSelectedTabContentFor(int promoId, string tabTitle);
        Task LoadActiveTopItems();
        Task<ICollection<OffersList>> GetActiveTopItems();
    }
}
