/*
 * Wraps the base service's GET and POST for buying certificates. The calls list the available
 * amounts, start a purchase of chosen certificates for a member, cancel one by its token, and ask
 * how many of a category the member may buy.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TalroNor.CORE.Interfaces;
using TalroNor.CORE.Models.PurchaseCerts;
using ZalteRio.Base;
using ZalteRio.Commons;

namespace TalroNor.CORE.Services.PurchaseCerts
{
    /// <summary>
    /// The certificate purchase calls; the token InitializePurchase returns opens the web checkout
    /// and is what CancelPurchase takes.
    /// </summary>
    public class PurchaseCertsService : BaseService, IPurchaseCertsServices
    {
        public async Task<AvailableCertificatesAmounts[]> GetAvailableCertificates() =>
            await GetAsync<AvailableCertificatesAmounts[]>(Api.PurchaseCerts.AvailableAmounts());

        public async Task<string> InitializePurchase(List<CertsToBuy> certsToBuy, string paxID) =>
            await PostAsync<string>(Api.PurchaseCerts.InitPurchase(paxID), certsToBuy);

        /// <summary>
        /// Posts no body. The token travels in the URL.
        /// </summary>
        public async Task<string> CancelPurchase(string purchaseToken) =>
            await PostAsync<string>(Api.PurchaseCerts.CancelPurchaseCerts(purchaseToken));

        public async Task<int> CertQuantityAvailable(string paxid, string categoryid) =>
            await GetAsync<int>(Api.PurchaseCerts.CertQuantity(paxid, categoryid));
    }
}
