/*
 * Holds a member's reward certificate figures for binding: counts, total and soon-to-expire
 * amounts, and a display-ready certificate list. LoadCounters runs three fetches at once, and
 * LoadItems fills the list. Every fetch queries _myRewards with the profile's PaxId and stores its
 * results through the base class's SetProperty. Both LoadTotalCount and LoadItems write
 * TotalCount, so whichever finishes last sets it. Each load catches and logs its own exceptions.
 */
using TalroNor.CORE.Interfaces;
using TalroNor.CORE.Interfaces.Rewards;
using TalroNor.Common.DTOs;
using TalroNor.Common.Services.Utils;
using ZalteRio.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace TalroNor.CORE.Services.Rewards
{
    public class RewardsCertificatesService : BindableService, IRewardsCertificatesService
    {
        private readonly IMyRewards _myRewards;
        private readonly IMyProfileService _myProfileService;
        private readonly IAppLoggerService _appLoggerService;

        private int? _totalCount;
        private int? _expiringCount;
        private double _totalAmount;
        private double _expiringAmount;
        private int? _availableCount;
        /// <summary>
        /// Created once in the constructor and refilled in place by LoadItems, so bindings to
        /// AvailableCertificates keep the same collection instance.
        /// </summary>
        private ObservableCollection<CertificateDTO> _availableCertificates;

        public int? TotalCount => _totalCount;
        public int? ExpiringCount => _expiringCount;
        public double TotalAmount => _totalAmount;
        public double ExpiringAmount => _expiringAmount;
        public int? AvailableCount => _availableCount;

        public ObservableCollection<CertificateDTO> AvailableCertificates => _availableCertificates;

        public RewardsCertificatesService(IAppLoggerService appLoggerService, IMyRewards myRewards, IMyProfileService myProfileService)
        {
            _appLoggerService = appLoggerService;
            _myRewards = myRewards;
            _myProfileService = myProfileService;

            _availableCertificates = new ObservableCollection<CertificateDTO>();
        }

        public async Task LoadCounters()
        {
            // Each of the three loads handles its own exceptions, so one failing fetch does not
            // stop the others from storing their results.
            await Task.WhenAll(LoadTotalCount(), LoadToExpireCount(), LoadAmounts());
        }

        public async Task LoadItems()
        {
            try
            {
                var data = await _myRewards.Certificates(_myProfileService.PaxId);
                var availableCertificates = data?.items;

                // This overwrites any value LoadTotalCount stored, using the reply's totalItems
                // instead of a separate count call.
                SetProperty(ref _totalCount, data.totalItems, nameof(TotalCount));

                _availableCertificates.Clear();

                // All works as a loop here: the predicate returns true for every item, so it never
                // stops early and every item is added.
                availableCertificates.All(item =>
                {
                    // A null code stays null. An unreadable date becomes an empty string while the
                    // rest of the certificate is still added.
                    _availableCertificates.Add(new CertificateDTO()
                    {
                        Id = item.id,
                        Code = item.code?.ToUpper(),
                        CategoryCode = item.categoryCode,
                        Description = item.description,
                        IssuedDate = StringDateFormatConverter(item.issuedDate),
                        ActivationDate = StringDateFormatConverter(item.activationDate),
                        ExpirationDate = StringDateFormatConverter(item.expirationDate),
                        Amount = item.amount,
                        Status = item.status
                    });

                    return true;
                });
            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
            }
        }

        private async Task LoadTotalCount()
        {
            try
            {
                var totalCount = await _myRewards.CertificatesCount(_myProfileService.PaxId);
                SetProperty(ref _totalCount, totalCount, nameof(TotalCount));
            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
            }

        }

        private async Task LoadToExpireCount()
        {
            try
            {
                var expireCount = await _myRewards.CertificatesToExpire(_myProfileService.PaxId);
                SetProperty(ref _expiringCount, expireCount, nameof(ExpiringCount));
            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
            }
        }

        public async Task LoadAmounts()
        {
            try
            {

                // Fetches the same certificate list that LoadItems uses and derives both amounts
                // from it.
                var data = await _myRewards.Certificates(_myProfileService.PaxId);
                var items = data?.items;

                // When the reply has no item list, both amounts keep their previous values.
                if (items != null)
                {

                    double _totAmount = data.items.Sum(i => (double)i.amount);
                    // The cutoff is today's midnight plus 30 days, and already-past expirations
                    // count too. For example, an expiration exactly 30 days ahead parses to that
                    // day's midnight, equals the cutoff and counts, while one 31 days ahead does
                    // not. A null or empty date is skipped.
                    double _expAmount = data.items.Where(certs =>
                    {
                        if ((certs.expirationDate ?? "") != "")
                        {
                            // A date not in exactly yyyy-MM-dd form throws. The catch logs it, and
                            // neither amount changes because both SetProperty calls come after the
                            // sums.
                            DateTime parsedDateTime = DateTime.ParseExact(certs.expirationDate, "yyyy-MM-dd", CultureInfo.InvariantCulture);

                            var dateNow = DateTime.Now;
                            dateNow = dateNow.Date;
                            return parsedDateTime <= dateNow.AddDays(30);
                        }

                        return false;

                    }).Select(certs => certs.amount).Sum(i => (double)i);

                    // An empty item list stores 0 for both amounts.
                    SetProperty(ref _totalAmount, _totAmount, nameof(TotalAmount));
                    SetProperty(ref _expiringAmount, _expAmount, nameof(ExpiringAmount));
                }
            }
            catch (Exception ex)
            {
                _appLoggerService.AddError(ex);
            }

        }

        /// <summary>
        /// Formats a date string as full month name, two-digit day and four-digit year. Both the
        /// parsing and the month names follow the current culture. Text that fails to parse is
        /// written to the console and yields an empty string.
        /// </summary>
        private string StringDateFormatConverter(string dateTarget)
        {
            try
            {
                var date = Convert.ToDateTime(dateTarget);
                return date.ToString("MMMM dd, yyyy");
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e);
                return string.Empty;
            }
        }


    }
}
