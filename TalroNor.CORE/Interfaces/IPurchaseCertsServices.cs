/*
 * Declares certificate purchase calls: listing available amounts, starting a purchase for a pax
 * id, cancelling by purchase token, and counting the certificates left in a category.
 */
using TalroNor.CORE.Models.PurchaseCerts;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalroNor.CORE.Interfaces
{
    public interface IPurchaseCertsServices
    {
        Task<AvailableCertificatesAmounts[]> GetAvailableCertificates();
        Task<string> InitializePurchase(List<CertsToBuy> certsToBuy, string paxID);
        Task<string> CancelPurchase(string purchaseToken);
        Task<int> CertQuantityAvailable(string paxid, string categoryid);
    }
}
