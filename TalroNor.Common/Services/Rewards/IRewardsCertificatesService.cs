/*
 * Declares a change-notifying source of certificate counts and an observable AvailableCertificates
 * collection; LoadData is its only asynchronous member.
 */
using TalroNor.Common.DTOs;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;

namespace TalroNor.Common.Services.Rewards
{
    public interface IRewardsCertificatesService
        : INotifyPropertyChanged
    {
        int TotalCount { get; }
        int ExpirintCount { get; }
        int AvailableCount { get; }
        ObservableCollection<CertificateDTO> AvailableCertificates { get; }
        Task LoadData();
    }
}
