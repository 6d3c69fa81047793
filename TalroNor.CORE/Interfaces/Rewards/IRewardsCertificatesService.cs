/*
 * Exposes certificate counts, amounts and the list of available certificates, with LoadCounters
 * and LoadItems as separate loads.
 */
using TalroNor.Common.DTOs;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;

namespace TalroNor.CORE.Interfaces.Rewards
{
    public interface IRewardsCertificatesService : INotifyPropertyChanged
    {
        /// <summary>
        /// Counts are nullable ints while amounts are plain doubles, so only the counts can report
        /// no value.
        /// </summary>
        int? TotalCount { get; }
        int? ExpiringCount { get; }
        double TotalAmount { get; }
        double ExpiringAmount { get; }
        int? AvailableCount { get; }
        ObservableCollection<CertificateDTO> AvailableCertificates { get; }
        Task LoadCounters();
        Task LoadItems();
    }
}
